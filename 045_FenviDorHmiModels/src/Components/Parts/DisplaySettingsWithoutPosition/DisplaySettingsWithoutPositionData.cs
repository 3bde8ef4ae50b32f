/*
 * Holds display settings without a position as a CSLA business object and maps them to and from
 * DisplaySettingsWithoutPositionDto. The constructor loads a DTO into registered properties, and
 * SaveTo builds a fresh DTO from the current values. Both keep one rule: output settings exist
 * only while CanOutputSettings is true. The explicit interface properties expose the two children
 * as IOutputSettingsData and IConditionControlData for code that works through
 * IDisplaySettingsWithoutPositionData.
 */
namespace FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition
{
    using System;
    using Torvoto.Annotations;
    using Csla;
    using FenviDor.Components.Parts.DisplaySettingsWithoutPosition;
    using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Models.Common;
    using FenviDor.Hmi.Models.Components.Common.ConditionControl;
    using FenviDor.Hmi.Models.Components.Common.OutputSettings;

    [Serializable]
    public class DisplaySettingsWithoutPositionData : ReversableBusinessBase<DisplaySettingsWithoutPositionData>, IDisplaySettingsWithoutPositionData
    {
        #region Property Definitions

        public static readonly PropertyInfo<bool> CanOutputSettingsProperty = RegisterProperty<bool>(c => c.CanOutputSettings);
        public bool CanOutputSettings
        {
            get { return GetProperty(CanOutputSettingsProperty); }
            set { SetProperty(CanOutputSettingsProperty, value); }
        }

        /// <summary>
        /// Registered with RelationshipTypes.Child, so CSLA treats this object as a child in this
        /// object's graph and not as a plain value.
        /// </summary>
        public static readonly PropertyInfo<OutputSettingsData> OutputSettingsProperty =
            RegisterProperty<OutputSettingsData>(c => c.OutputSettings, RelationshipTypes.Child);

        /// <summary>
        /// Stays null when the DTO had CanOutputSettings false, or until a value is assigned.
        /// </summary>
        [CanBeNull]
        public OutputSettingsData OutputSettings
        {
            get { return GetProperty(OutputSettingsProperty); }
            set { SetProperty(OutputSettingsProperty, value); }
        }

        public static readonly PropertyInfo<ConditionControlData> ConditionControlProperty =
            RegisterProperty<ConditionControlData>(c => c.ConditionControl, RelationshipTypes.Child);

        [NotNull]
        public ConditionControlData ConditionControl
        {
            get { return GetProperty(ConditionControlProperty); }
            set { SetProperty(ConditionControlProperty, value); }
        }
        #endregion


        IOutputSettingsData IDisplaySettingsWithoutPositionData.OutputSettings
        {
            get { return OutputSettings; }
        }

        IConditionControlData IDisplaySettingsWithoutPositionData.ConditionControl
        {
            get { return this.ConditionControl; }
        }

        public DisplaySettingsWithoutPositionData(DisplaySettingsWithoutPositionDto dto)
        {
                // Loading inside BypassPropertyChecks lets SetProperty store the DTO values
                // without running the authorization and rule checks that normal property sets
                // trigger.
                using (BypassPropertyChecks)
                {
                    this.CanOutputSettings = dto.CanOutputSettings;
                    // When the flag is false, dto.OutputSettings is ignored and the property keeps
                    // its default null.
                    if (dto.CanOutputSettings)
                    {
                        this.OutputSettings = new OutputSettingsData(dto.OutputSettings);
                    }
                    // Built from the DTO on every path, so the DTO must carry condition-control
                    // data.
                    this.ConditionControl = new ConditionControlData(dto.ConditionControl);
                }
        }

        public DisplaySettingsWithoutPositionDto SaveTo()
        {
            var dto = new DisplaySettingsWithoutPositionDto
            {
                CanOutputSettings = this.CanOutputSettings,
                ConditionControl = this.ConditionControl.SaveTo(),
            };
            // The null test covers a flag turned on after loading. Example: a DTO loaded with
            // CanOutputSettings false leaves OutputSettings null; if the flag is then set to true,
            // SaveTo writes true but leaves dto.OutputSettings unset.
            if (this.CanOutputSettings && this.OutputSettings != null)
            {
                dto.OutputSettings = this.OutputSettings.SaveTo();
            }
            return dto;
        }
    }
}
