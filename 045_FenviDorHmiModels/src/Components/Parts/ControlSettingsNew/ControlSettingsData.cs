/*
 * Holds a control's settings as a CSLA business object. It has five child setting objects (enable
 * condition, sound, safety, and the notifications written before and after an action) plus
 * keyboard and focus values. The constructor fills every property from a ControlSettingsDto, and
 * SaveTo builds a new DTO from the current values. The two mappings mirror each other, so a
 * property added to one must be added to the other. Other code reads the object through
 * IControlSettingsData.
 */
using Csla;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Common.NotificationSettings;
using FenviDor.Hmi.Components.Common.Sound;
using FenviDor.Hmi.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.NotificationSettings;
using FenviDor.Hmi.Models.Components.Common.Sound;
using FenviDor.Components.Parts.ControlSettingsNew;
using System;

namespace FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew
{
    [Serializable]
    public class ControlSettingsData : ReversableBusinessBase<ControlSettingsData>, IControlSettingsData
    {
		#region Properties
			#region EnableControlSettings
			/// <summary>
			/// Registered as a child relationship, so CSLA treats the object as a child whose edit,
			/// dirty and validity state take part in this parent's.
			/// </summary>
			public static readonly PropertyInfo<EnableControlSettingsData> EnableControlSettingsProperty = RegisterProperty<EnableControlSettingsData>(c => c.EnableControlSettings, RelationshipTypes.Child);
			/// <summary>
			/// [NotNull] only states the contract for analysis tools and does not stop a null
			/// assignment, yet SaveTo and the checker dereference this child.
			/// </summary>
			[NotNull]
			public EnableControlSettingsData EnableControlSettings
			{
				get { return GetProperty(EnableControlSettingsProperty); }
				set { SetProperty(EnableControlSettingsProperty, value); }
			}
			#endregion

			#region SoundSettings
			/// <summary>
			/// Read by the checker only through UseSound and Audio; when UseSound is false the
			/// audio is not validated and cannot be resolved by location.
			/// </summary>
			public static readonly PropertyInfo<SoundSettingsData> SoundSettingsProperty = RegisterProperty<SoundSettingsData>(c => c.SoundSettings, RelationshipTypes.Child);
			[NotNull]
			public SoundSettingsData SoundSettings
			{
				get { return GetProperty(SoundSettingsProperty); }
				set { SetProperty(SoundSettingsProperty, value); }
			}
			#endregion

			#region SafetySettings
			/// <summary>
			/// Its localized texts are validated only while IsRecordOperation is true, but the
			/// location manager resolves them in either state.
			/// </summary>
			public static readonly PropertyInfo<SafetySettingsData> SafetySettingsProperty = RegisterProperty<SafetySettingsData>(c => c.SafetySettings, RelationshipTypes.Child);
			[NotNull]
			public SafetySettingsData SafetySettings
			{
				get { return GetProperty(SafetySettingsProperty); }
				set { SetProperty(SafetySettingsProperty, value); }
			}
			#endregion

			#region WrittenBeforeAction
			/// <summary>
			/// WrittenBeforeAction and WrittenAfterAction share the NotificationSettingsData type
			/// but are separate child properties with their own location frames.
			/// </summary>
			public static readonly PropertyInfo<NotificationSettingsData> WrittenBeforeActionProperty = RegisterProperty<NotificationSettingsData>(c => c.WrittenBeforeAction, RelationshipTypes.Child);
			[NotNull]
			public NotificationSettingsData WrittenBeforeAction
			{
				get { return GetProperty(WrittenBeforeActionProperty); }
				set { SetProperty(WrittenBeforeActionProperty, value); }
			}
			#endregion

			#region WrittenAfterAction
			public static readonly PropertyInfo<NotificationSettingsData> WrittenAfterActionProperty = RegisterProperty<NotificationSettingsData>(c => c.WrittenAfterAction, RelationshipTypes.Child);
			[NotNull]
			public NotificationSettingsData WrittenAfterAction
			{
				get { return GetProperty(WrittenAfterActionProperty); }
				set { SetProperty(WrittenAfterActionProperty, value); }
			}
			#endregion

			#region UseKeyboard
			/// <summary>
			/// A plain value, not a child; KeyId is only validated, and only resolvable by
			/// location, while this is true.
			/// </summary>
			public static readonly PropertyInfo<bool> UseKeyboardProperty = RegisterProperty<bool>(c => c.UseKeyboard);
			public bool UseKeyboard
			{
				get { return GetProperty(UseKeyboardProperty); }
				set { SetProperty(UseKeyboardProperty, value); }
			}
			#endregion

			#region KeyId
			/// <summary>
			/// Kept and saved even while UseKeyboard is false, so a key id survives switching the
			/// keyboard off and on again.
			/// </summary>
			public static readonly PropertyInfo<int> KeyIdProperty = RegisterProperty<int>(c => c.KeyId);
			public int KeyId
			{
				get { return GetProperty(KeyIdProperty); }
				set { SetProperty(KeyIdProperty, value); }
			}
			#endregion

			#region IsFocuseAlawysInvalid
			/// <summary>
			/// IsFocuseAlawysInvalid and IsFocuseConditionInvalid are plain flags that this code
			/// only copies to and from the DTO.
			/// </summary>
			public static readonly PropertyInfo<bool> IsFocuseAlawysInvalidProperty = RegisterProperty<bool>(c => c.IsFocuseAlawysInvalid);
			public bool IsFocuseAlawysInvalid
			{
				get { return GetProperty(IsFocuseAlawysInvalidProperty); }
				set { SetProperty(IsFocuseAlawysInvalidProperty, value); }
			}
			#endregion

			#region IsFocuseConditionInvalid
			public static readonly PropertyInfo<bool> IsFocuseConditionInvalidProperty = RegisterProperty<bool>(c => c.IsFocuseConditionInvalid);
			public bool IsFocuseConditionInvalid
			{
				get { return GetProperty(IsFocuseConditionInvalidProperty); }
				set { SetProperty(IsFocuseConditionInvalidProperty, value); }
			}
			#endregion
		#endregion

		/// <summary>
		/// Explicit implementations hand the children out under their interface types, so code
		/// holding IControlSettingsData gets read access without these setters.
		/// </summary>
		IEnableControlSettingsData IControlSettingsData.EnableControlSettings { get { return EnableControlSettings; } }
		INotificationSettingsData IControlSettingsData.WrittenBeforeAction { get { return WrittenBeforeAction; } }
		INotificationSettingsData IControlSettingsData.WrittenAfterAction { get { return WrittenAfterAction; } }
		ISoundSettingsData IControlSettingsData.SoundSettings { get { return SoundSettings; } }
		ISafetySettingsData IControlSettingsData.SafetySettings { get { return SafetySettings; } }

		/// <summary>
		/// dto must be non-null because its members are read directly; each child is a new object
		/// built from the matching DTO member.
		/// </summary>
		public ControlSettingsData(ControlSettingsDto dto)
		{
			// BypassPropertyChecks lets the initial values be loaded without CSLA authorization
			// and business-rule checks running on each set.
			using (BypassPropertyChecks)
			{
				EnableControlSettings = new EnableControlSettingsData(dto.EnableControlSettings);
				SoundSettings = new SoundSettingsData(dto.SoundSettings);
				SafetySettings = new SafetySettingsData(dto.SafetySettings);
				WrittenBeforeAction = new NotificationSettingsData(dto.WrittenBeforeAction);
				WrittenAfterAction = new NotificationSettingsData(dto.WrittenAfterAction);
				UseKeyboard = dto.UseKeyboard;
				KeyId = dto.KeyId;
				IsFocuseAlawysInvalid = dto.IsFocuseAlawysInvalid;
				IsFocuseConditionInvalid = dto.IsFocuseConditionInvalid;
			}
		}

		/// <summary>
		/// Calls SaveTo on each of the five children, so all must be non-null; members are listed
		/// in a different order from the constructor, but each is set once.
		/// </summary>
		public ControlSettingsDto SaveTo()
		{
			return new ControlSettingsDto
			{
				EnableControlSettings = EnableControlSettings.SaveTo(),
				SoundSettings = SoundSettings.SaveTo(),
				SafetySettings = SafetySettings.SaveTo(),
				WrittenBeforeAction = WrittenBeforeAction.SaveTo(),
				WrittenAfterAction = WrittenAfterAction.SaveTo(),
				UseKeyboard = UseKeyboard,
				KeyId = KeyId,
				IsFocuseConditionInvalid = IsFocuseConditionInvalid,
				IsFocuseAlawysInvalid = IsFocuseAlawysInvalid
			};
		}
	}
}
