/*
 * Holds one event-log record that EventLogService fills and serializes with Newtonsoft JSON, so
 * each public property name becomes a field of the uploaded body. Detail carries the machine
 * information dictionary, and UserData may be null.
 */
using System;
using System.Collections.Generic;
using System.Security.Principal;
using System.Xml.Serialization;
using FenviDor;
using Newtonsoft.Json;
using ICSharpCode.Core;


namespace FenviDor.Services.EventLog
{
	public class InternalEventLogItem
	{
		public EnumEventSeverityType SeverityType { get; set; }

		public string ErrorCode { get; set; }

		public string ApplicationId { get; set; }

		public EnumClientType ClientType { get; set; }

		public string ClientId { get; set; }

		public UserInfo UserData { get; set; }

		public string ErrorStack { get; set; }

		public Dictionary<string, object> Detail { get; set; }

		public string ClientVersion { get; set; }

		public string OssAttachmentId { get; set; }
	}
}
