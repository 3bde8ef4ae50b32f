using System;
using System.Collections.Generic;

namespace FenviDor.Services
{
    /// <summary>
    /// One client event-log entry; nothing here enforces required fields, so any property may be
    /// null.
    /// </summary>
    public class InternalEventLogItem
    {
        /// <summary>
        /// 严重程度
        /// </summary>
        public EnumEventSeverityType SeverityType { get; set; }

        /// <summary>
        /// 错误代码
        /// </summary>
        public string ErrorCode { get; set; }

        /// <summary>
        ///  应用Id
        /// </summary>
        public string ApplicationId { get; set; }

        /// <summary>
        /// 客户端类型
        /// </summary>
        public EnumClientType ClientType { get; set; }

        /// <summary>
        /// 客户端Id
        /// </summary>
        public string ClientId { get; set; }

        /// <summary>
        /// 用户信息
        /// </summary>
        public UserInfo UserData { get; set; }

        /// <summary>
        /// 错误堆栈
        /// </summary>
        public string ErrorStack { get; set; }

        /// <summary>
        ///  详细信息（Key/Value）
        /// </summary>
        public Dictionary<string, object> Detail { get; set; }

        /// <summary>
        /// 客户端版本
        /// </summary>
        public string ClientVersion { get; set; }

        /// <summary>
        /// 附件Id
        /// </summary>
        public string OssAttachmentId { get; set; }
    }

    /// <summary>
    /// 客户端类型
    /// </summary>
    public enum EnumClientType
    {
        /// <summary>
        /// Web端
        /// </summary>
        Web,

        /// <summary>
        /// 客户端
        /// </summary>
        Client,

        /// <summary>
        /// APP端
        /// </summary>
        App
    }

    /// <summary>
    /// 内部日志（客户端）的严重级别
    /// </summary>
    public enum EnumEventSeverityType
    {
        /// <summary>
        /// 警告
        /// </summary>
        Warning,

        /// <summary>
        /// 异常错误
        /// </summary>
        Exception,

        /// <summary>
        /// 严重错误
        /// </summary>
        Critical
    }
}
