/*
 * Holds the safety checks for a control operation: minimum press time, confirmation, waiting time,
 * operation recording, minimum interval and localized texts.
 */
using FenviDor.Components.Common.LocalizedLanguage;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.ControlSettingsNew
{
	[DataContract(Name = "SafetySettings", Namespace = "http://schemas.acme.example/fs/model/1")]
	public class SafetySettingsDto
	{
		/// <summary>
		/// The times are unsigned, so they cannot be negative. Each initializer equals the type
		/// default, so an omitted element and a new object both hold 0 or false, and a 0 time is
		/// never written.
		/// </summary>
		[DataMember(Name = "MinPressTime", EmitDefaultValue = false)]
		public uint MinPressTime { get; set; } = 0;

		[DataMember(Name = "IsConfirmBeforeOperation", EmitDefaultValue = false)]
		public bool IsConfirmBeforeOperation { get; set; } = false;

		[DataMember(Name = "WaitingTime", EmitDefaultValue = false)]
		public uint WaitingTime { get; set; } = 0;

		[DataMember(Name = "IsRecordOperation", EmitDefaultValue = false)]
		public bool IsRecordOperation { get; set; } = false;

		[DataMember(Name = "MinInterval", EmitDefaultValue = false)]
		public uint MinInterval { get; set; } = 0;

		[DataMember(Name = "LocalizedTexts", EmitDefaultValue = false)]
		public LocalizedTextsDto LocalizedTexts { get; set; }
	}
}
