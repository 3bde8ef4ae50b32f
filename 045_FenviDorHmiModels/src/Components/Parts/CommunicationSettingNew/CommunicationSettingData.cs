/*
 * Holds a communication setting as an editable CSLA business object and converts it to and from
 * CommunicationSettingDto. The condition control belongs only to IsSameDisplaySetting being false.
 * The constructor builds it from the DTO only in that case, and SaveTo writes a condition control
 * only in that case.
 */
#region

using System;
using Csla;
using Torvoto.Annotations;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Parts.CommunicationSetting;
using FenviDor.Hmi.Components.Parts.CommunicationSetting;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Common;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;

#endregion

namespace FenviDor.Hmi.Models.Components.Parts.CommunicationSettingNew
{
    [Serializable]
    public class CommunicationSettingData : ReversableBusinessBase<CommunicationSettingData>,
                                            ICommunicationSettingData
    {
        /// <summary>
        /// Registered CSLA properties back the public properties, and GetProperty and SetProperty
        /// go through them so the framework can track changes.
        /// </summary>
        public static readonly PropertyInfo<bool> IsSameDisplaySettingProperty =
            RegisterProperty<bool>(c => c.IsSameDisplaySetting);

        /// <summary>
        /// Registered as a child, so the condition control's state takes part in the parent's
        /// editing and validation status.
        /// </summary>
        public static readonly PropertyInfo<ConditionControlData> ConditionControlProperty =
            RegisterProperty<ConditionControlData>(c => c.ConditionControl,
                RelationshipTypes.Child);

        public bool IsSameDisplaySetting
        {
            get { return GetProperty(IsSameDisplaySettingProperty); }
            set { SetProperty(IsSameDisplaySettingProperty, value); }
        }

        [CanBeNull]
        public ConditionControlData ConditionControl
        {
            get { return GetProperty(ConditionControlProperty); }
            set { SetProperty(ConditionControlProperty, value); }
        }

        /// <summary>
        /// The interface sees the same object typed as IConditionControlData, and it may be null.
        /// </summary>
        IConditionControlData ICommunicationSettingData.ConditionControl => ConditionControl;

        public CommunicationSettingData(CommunicationSettingDto dto)
        {
            // Property checks are bypassed so that loading from the DTO does not run rules or
            // count as an edit.
            using (BypassPropertyChecks)
            {
                IsSameDisplaySetting = dto.IsSameDisplaySetting;

                // When IsSameDisplaySetting is true, dto.ConditionControl is ignored and
                // ConditionControl stays null.
                if (!IsSameDisplaySetting)
                {
                    ConditionControl = new ConditionControlData(dto.ConditionControl);
                }
            }
        }

        public CommunicationSettingDto SaveTo()
        {
            var dto = new CommunicationSettingDto
                      {
                          IsSameDisplaySetting = IsSameDisplaySetting
                      };

            // ConditionControl may be null here when IsSameDisplaySetting was turned off without
            // assigning a condition; the editor's default, always effective, is saved then, so
            // the record loads again.
            if (!IsSameDisplaySetting)
            {
                dto.ConditionControl = ConditionControl != null
                    ? ConditionControl.SaveTo()
                    : new ConditionControlDto { EffectiveType = EffectiveTypeDto.Always };
            }

            return dto;
        }
    }
}
