/*
 * Gathers a control part's enable condition, sound, safety, before and after notifications, and
 * keyboard and focus options into one serializable block. Default supplies a starting
 * configuration. It builds a new object graph on every call, so a caller can edit the result
 * without affecting any other caller.
 */
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Common.NotificationSettings;
using FenviDor.Components.Common.Sound;
using System.Runtime.Serialization;

namespace FenviDor.Components.Parts.ControlSettingsNew
{
	[DataContract(Name = "ControlSettings", Namespace = "http://schemas.acme.example/fs/model/1")]
	public class ControlSettingsDto
	{
		[DataMember(Name = "EnableControlSettings", EmitDefaultValue = false)]
		public EnableControlSettingsDto EnableControlSettings { get; set; }

		[DataMember(Name = "SoundSettings", EmitDefaultValue = false)]
		public SoundSettingsDto SoundSettings { get; set; }

		[DataMember(Name = "SafetySettings", EmitDefaultValue = false)]
		public SafetySettingsDto SafetySettings { get; set; }

		[DataMember(Name = "WrittenBeforeAction", EmitDefaultValue = false)]
		public NotificationSettingsDto WrittenBeforeAction { get; set; }

		[DataMember(Name = "WrittenAfterAction", EmitDefaultValue = false)]
		public NotificationSettingsDto WrittenAfterAction { get; set; }

		[DataMember(Name = "UseKeyboard", EmitDefaultValue = false)]
		public bool UseKeyboard { get; set; }

		[DataMember(Name = "KeyId", EmitDefaultValue = false)]
		public int KeyId { get; set; }

		[DataMember(Name = "IsFocuseAlawysInvalid", EmitDefaultValue = false)]
		public bool IsFocuseAlawysInvalid { get; set; }

		[DataMember(Name = "IsFocuseConditionInvalid", EmitDefaultValue = false)]
		public bool IsFocuseConditionInvalid { get; set; }

		/// <summary>
		/// Sets the enable condition to EffectiveTypeDto.Always, a WaitingTime of 100 and empty
		/// notification objects. KeyId, UseKeyboard and both focus flags keep their type defaults.
		/// On serialization, the false values set here are omitted just like unset ones.
		/// WaitingTime 100 and the two empty notification objects are written, because they are not
		/// defaults.
		/// </summary>
		public static ControlSettingsDto Default() {
			var controlSettings = new ControlSettingsDto()
			{
				EnableControlSettings = new EnableControlSettingsDto()
				{
					ConditionControl = new ConditionControlDto()
					{
						EffectiveType=EffectiveTypeDto.Always
					}
				},
				SafetySettings = new SafetySettingsDto()
				{
					IsRecordOperation = false,
					WaitingTime = 100,
				},
				SoundSettings = new SoundSettingsDto()
				{
					UseSound = false,
				},
				WrittenBeforeAction = new NotificationSettingsDto()
				{
				},
				WrittenAfterAction = new NotificationSettingsDto()
				{
				},
			};

			return controlSettings;
		}
	}
}
