/*
 * Lists the actions a time piece can be set to perform: sound the buzzer for a duration, play a
 * sound, run a macro, write a bit or a word value to an address, or open a popup window. Each
 * action is a Use flag paired with its data, and the two are stored separately.
 */
using FenviDor.Models.HMI;
using System;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.HelpToolsPart
{
	[DataContract(Name = "TimePieceFunctionInfo", Namespace = "http://schemas.acme.example/fs/model/1")]
	public class TimePieceFunctionInfoDto
	{
		[DataMember(Name = "UseBuzzer", EmitDefaultValue = false)]
		public bool UseBuzzer { get; set; } = false;

		[DataMember(Name = "BuzzerDuration", EmitDefaultValue = false)]
		public double BuzzerDuration { get; set; }

		[DataMember(Name = "UseSound", EmitDefaultValue = false)]
		public bool UseSound { get; set; } = false;

		/// <summary>
		/// Guid.Empty is the default Guid, so it is never written, and a reader gets Guid.Empty
		/// back when the element is missing. The same holds for TriggerMacroGuid and
		/// PopupWindowGuid.
		/// </summary>
		[DataMember(Name = "SoundGuid", EmitDefaultValue = false)]
		public Guid SoundGuid { get; set; } = Guid.Empty;

		[DataMember(Name = "UseTriggerMacro", EmitDefaultValue = false)]
		public bool UseTriggerMacro { get; set; } = false;

		[DataMember(Name = "TriggerMacroGuid", EmitDefaultValue = false)]
		public Guid TriggerMacroGuid { get; set; } = Guid.Empty;

		[DataMember(Name = "UseNotifyBit", EmitDefaultValue = false)]
		public bool UseNotifyBit { get; set; } = false;

		[DataMember(Name = "NotifyBitAddress", EmitDefaultValue = false)]
		public AddressInfoDto NotifyBitAddress { get; set; }

		[DataMember(Name = "BitValue", EmitDefaultValue = false)]
		public BitValueDto BitValue { get; set; }

		[DataMember(Name = "UseNotifyWord", EmitDefaultValue = false)]
		public bool UseNotifyWord { get; set; } = false;

		[DataMember(Name = "NotifyWordAddress", EmitDefaultValue = false)]
		public AddressInfoDto NotifyWordAddress { get; set; }

		/// <summary>
		/// WordValue is a double, so it can carry fractions, and a value of 0.0 is not written.
		/// </summary>
		[DataMember(Name = "WordValue", EmitDefaultValue = false)]
		public double WordValue { get; set; }

		[DataMember(Name = "UsePopupWindow", EmitDefaultValue = false)]
		public bool UsePopupWindow { get; set; } = false;

		[DataMember(Name = "PopupWindowGuid", EmitDefaultValue = false)]
		public Guid PopupWindowGuid { get; set; } = Guid.Empty;
	}
}
