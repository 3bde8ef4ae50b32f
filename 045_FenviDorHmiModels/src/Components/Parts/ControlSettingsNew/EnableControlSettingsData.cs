/*
 * Holds a component's enable-control settings as an editable CSLA object and converts them to and
 * from EnableControlSettingsDto. The settings are a condition control, an InvalidOperationType and
 * an AutoPopupWindow flag. Unlike in the communication setting, the condition control is always
 * built on load and always saved.
 */
#region

using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Components.Common.ConditionControl;
using FenviDor.Hmi.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew
{
    [Serializable]
    public class EnableControlSettingsData : ReversableBusinessBase<EnableControlSettingsData>,
        IEnableControlSettingsData
    {
        public static readonly PropertyInfo<ConditionControlData> ConditionControlProperty =
            RegisterProperty<ConditionControlData>(c => c.ConditionControl,
                RelationshipTypes.Child);

        public static readonly PropertyInfo<InvalidOperationType> InvalidOperationTypeProperty =
            RegisterProperty<InvalidOperationType>(c => c.InvalidOperationType);

        public static readonly PropertyInfo<bool> AutoPopupWindowProperty =
            RegisterProperty<bool>(c => c.AutoPopupWindow);

        /// <summary>
        /// Marked NotNull because SaveTo calls ConditionControl.SaveTo() with no null check, so
        /// this property must hold a value before saving.
        /// </summary>
        [NotNull]
        public ConditionControlData ConditionControl
        {
            get { return GetProperty(ConditionControlProperty); }
            set { SetProperty(ConditionControlProperty, value); }
        }

        public InvalidOperationType InvalidOperationType
        {
            get { return GetProperty(InvalidOperationTypeProperty); }
            set { SetProperty(InvalidOperationTypeProperty, value); }
        }

        public bool AutoPopupWindow
        {
            get { return GetProperty(AutoPopupWindowProperty); }
            set { SetProperty(AutoPopupWindowProperty, value); }
        }

        IConditionControlData IEnableControlSettingsData.ConditionControl => ConditionControl;

        public EnableControlSettingsData(EnableControlSettingsDto dto)
        {
            // Checks are bypassed so that filling from the DTO does not run rules or count as a
            // user edit.
            using (BypassPropertyChecks)
            {
                ConditionControl = new ConditionControlData(dto.ConditionControl);
                // FromDto here and ToDto in SaveTo convert between the DTO's type and
                // InvalidOperationType.
                InvalidOperationType = dto.InvalidOperationType.FromDto();
                AutoPopupWindow = dto.AutoPopupWindow;
            }
        }

        public EnableControlSettingsDto SaveTo()
        {
            return new EnableControlSettingsDto
                   {
                       ConditionControl = ConditionControl.SaveTo(),
                       InvalidOperationType = InvalidOperationType.ToDto(),
                       AutoPopupWindow = AutoPopupWindow
                   };
        }
    }
}
