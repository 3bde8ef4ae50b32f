/*
 * Holds the display settings of a component part that is shown under a condition, and converts
 * them to and from their DTO. Loading a DTO older than version 3 first rewrites its old visibility
 * and output fields into the newer Settings structure in place. That rewrite consults the current
 * project's user level and permission services to drop ids they don't know. The position and
 * settings are then built from the DTO, and saving always stamps version 3, so a DTO that has been
 * saved is not migrated again on load.
 */
namespace FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition
{
    using System;

    using Torvoto.Annotations;
    using FenviDor.Components.Common.Condition;
    using FenviDor.Components.Common.OutputSettings;
    using FenviDor.Components.Parts;
    using FenviDor.Components.Parts.DisplaySettingsWithoutPosition;
    using FenviDor.GraphicsDesign;
    using FenviDor.Hmi.Components;
    using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
    using FenviDor.Hmi.Configurations;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
    using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
    using FenviDor.Hmi.Services;
    using FenviDor.Models.HMI;

    [Serializable]
    public class DisplaySettingsWithConditionModel : ModelBaseModel, IDisplaySettingsWithConditionModel
    {
        public GraphicsPositionModel Position { get; set; }
        public DisplaySettingsWithoutPositionData Settings { get; set; }
        public DisplaySettingModel DisplaySettingInfo { get; set; }

        public bool UseOutput { get; set; }

        public OutputType OutputType { get; set; }

        public AddressModel OutputAddress { get; set; }

        public bool OutputPosition { get; set; }

        public bool OutputSize { get; set; }

        /// <summary>
        /// These explicit interface members expose the concrete Position and Settings as their
        /// interface types, while the public properties stay settable.
        /// </summary>
        IGraphicPosition IDisplaySettingsWithConditionModel.Position
        {
            get
            {
                return Position;
            }
        }

        IDisplaySettingsWithoutPositionData IDisplaySettingsWithConditionModel.Settings
        {
            get
            {
                return Settings;
            }
        }

        /// <summary>
        /// Always returns a new model. A null DTO throws, and canOutputSettings is only used when
        /// an old DTO is migrated.
        /// </summary>
        [NotNull]
        public static DisplaySettingsWithConditionModel Load(DisplaySettingsWithConditionInfoDto displaySettingsWithConditionInfoDto, bool canOutputSettings = false)
        {
            if (displaySettingsWithConditionInfoDto == null)
            {
                throw new ArgumentNullException("displaySettingsWithConditionInfoDto");
            }
            var model = new DisplaySettingsWithConditionModel();
            model.LoadCore(displaySettingsWithConditionInfoDto, canOutputSettings);
            return model;
        }

        /// <summary>
        /// The DTO passed in is modified. For versions below 3, its Settings is replaced by a fresh
        /// structure built from DisplaySettingInfo and the output fields, and the steps after the
        /// migration then read that structure.
        /// </summary>
        private void LoadCore(DisplaySettingsWithConditionInfoDto displaySettingsWithConditionInfoDto, bool canOutputSettings = false)
        {
            if (displaySettingsWithConditionInfoDto.Version < 3)
            {
                // This is null when no project is open. The level and permission conditions below
                // are then still created, but their ids are never filled in.
                var fsServiceContainer = HmiServices.ProjectService.CurrentProject?.Services;

                var displaySettingInfoDto = displaySettingsWithConditionInfoDto.DisplaySettingInfo;
                // Any Settings already present on an old DTO is discarded here.
                displaySettingsWithConditionInfoDto.Settings = new DisplaySettingsWithoutPositionDto
                {
                    CanOutputSettings = canOutputSettings,
                    ConditionControl = new ConditionControlDto()
                };
                // The EffectiveType and flag copies below write into this new ConditionControl, so
                // the migrated settings carry the old visibility rules.
                var conditionControlDto = displaySettingsWithConditionInfoDto.Settings.ConditionControl;
                // Any visibility type other than Always becomes a condition, with the old flags
                // copied one to one.
                if (displaySettingInfoDto.VisibilityType == FenviDor.Components.Graphicses.VisibilityTypeDto.Always)
                {
                    conditionControlDto.EffectiveType = EffectiveTypeDto.Always;
                }
                else
                {
                    conditionControlDto.EffectiveType = EffectiveTypeDto.Condition;
                    conditionControlDto.EffectiveCondition = new EffectiveConditionDto
                    {
                        IsLogicControl = displaySettingInfoDto.VisibilityInfo.IsControlLogic,
                        IsUserLevel = displaySettingInfoDto.VisibilityInfo.IsControlUserLevel,
                        IsUserPermission = displaySettingInfoDto.VisibilityInfo.IsControlUserPermission
                    };
                    // Each sub-condition is created only when its old flag is set; the others stay
                    // absent.
                    if (displaySettingInfoDto.VisibilityInfo.IsControlUserLevel)
                    {
                        conditionControlDto.EffectiveCondition.UserLevelCondition = new UserLevelConditionDto();
                        var userLevel = conditionControlDto.EffectiveCondition.UserLevelCondition;
                        if (fsServiceContainer != null)
                        {
                            SyncUserLevelControl(userLevel, displaySettingInfoDto.VisibilityInfo.MinEnableLevel, fsServiceContainer.UserLevelService);
                        }
                    }
                    if (displaySettingInfoDto.VisibilityInfo.IsControlUserPermission)
                    {
                        conditionControlDto.EffectiveCondition.UserPermissionCondition = new UserPermissionConditionDto();
                        var userPermission = conditionControlDto.EffectiveCondition.UserPermissionCondition;
                        if (fsServiceContainer != null)
                        {
                            SyncUserPermissionControl(userPermission, displaySettingInfoDto.VisibilityInfo.SelectedPermission, fsServiceContainer.UserPermissionService);
                        }
                    }
                    // Logic conditions need no project services, so they are copied even when no
                    // project is open.
                    if (displaySettingInfoDto.VisibilityInfo.IsControlLogic)
                    {
                        conditionControlDto.EffectiveCondition.LogicControlCondition = new LogicControlConditionDto
                        {
                            LogicConditionItems = new System.Collections.Generic.List<LogicConditionItemDto>()
                        };
                        var logic = conditionControlDto.EffectiveCondition.LogicControlCondition;
                        SyncLogicControl(logic, displaySettingInfoDto.VisibilityInfo.ConditionCollection);
                    }
                }

                // Without canOutputSettings, the old output fields are not carried over at all.
                if (canOutputSettings)
                {
                    displaySettingsWithConditionInfoDto.Settings.OutputSettings = new OutputSettingsDto();
                    var output = displaySettingsWithConditionInfoDto.Settings.OutputSettings;
                    SyncOutputSettings(output, displaySettingsWithConditionInfoDto);
                }
            }

            // Position and Settings stay null when the DTO has none, and Save then leaves those
            // DTO parts untouched.
            if (displaySettingsWithConditionInfoDto.Position != null)
            {
                this.Position = GraphicsPositionModel.Load(displaySettingsWithConditionInfoDto.Position);
            }

            if (displaySettingsWithConditionInfoDto.Settings != null)
            {
                Settings = new DisplaySettingsWithoutPositionData(displaySettingsWithConditionInfoDto.Settings);
            }
        }

        /// <summary>
        /// UseOutput is copied as is. Usage, with the address converted to the new format, is built
        /// only when output is enabled, so a disabled output gets no Usage.
        /// </summary>
        private void SyncOutputSettings(OutputSettingsDto output, DisplaySettingsWithConditionInfoDto displaySettingsWithConditionInfoDto)
        {
            output.UseOutput = displaySettingsWithConditionInfoDto.UseOutput;
            if (displaySettingsWithConditionInfoDto.UseOutput)
            {
                output.Usage = new OutputSettingsUsageDto
                {
                    OutputAddress = displaySettingsWithConditionInfoDto.OutputAddress.ToNewAddress(),
                    OutputPosition = displaySettingsWithConditionInfoDto.OutputPosition,
                    OutputSize = displaySettingsWithConditionInfoDto.OutputSize
                };
            }
        }

        private void SyncLogicControl(LogicControlConditionDto logic, System.Collections.Generic.IEnumerable<GraphicsVisibilityConditionInfoDto> visibilityInfoConditionCollection)
        {
            // Each old condition becomes one logic item, in the same order. A ConditionModel of
            // Bit selects a bit test, and every other address type is treated as a word
            // comparison.
            foreach (var displayConditionInfoDto in visibilityInfoConditionCollection)
            {
                var item = new LogicConditionItemDto();
                SyncLogicRelation(displayConditionInfoDto, item);

                if (displayConditionInfoDto.ConditionModel == AddressTypeDto.Bit)
                {
                    SyncBitConditonLogic(item, displayConditionInfoDto.BitAddressInfo, displayConditionInfoDto.IsConditionOn);
                }
                else
                {
                    SyncWordCondtionLogic(item, displayConditionInfoDto.WordAddressInfo, displayConditionInfoDto.ConditionValue);
                }
                logic.LogicConditionItems.Add(item);
            }
        }

        /// <summary>
        /// Marks the item as a word test and converts the old address and comparison value with
        /// ToNewAddress and ToWordConditionDto.
        /// </summary>
        private void SyncWordCondtionLogic(LogicConditionItemDto item, AddressInfoDto wordAddressInfo, WordConditionInfoDto conditionValue)
        {
            item.LogicCondition = LogicConditionTypeDto.Word;
            item.WordLogic = new WordLogicConditionDto
            {
                Address = wordAddressInfo.ToNewAddress(),
                WordCondition = conditionValue.ToWordConditionDto()
            };
        }

        /// <summary>
        /// Marks the item as a bit test: IsConditionOn true expects the bit On, and false expects
        /// Off.
        /// </summary>
        private void SyncBitConditonLogic(LogicConditionItemDto item, AddressInfoDto bitAddressInfo, bool isConditionOn)
        {
            item.LogicCondition = LogicConditionTypeDto.Bit;
            item.BitLogic = new BitLogicConditionDto
            {
                BitStatus = isConditionOn ? BitStatusTypeDto.On : BitStatusTypeDto.Off,
                Address = bitAddressInfo.ToNewAddress()
            };
        }

        /// <summary>
        /// A missing LogicType maps to None, AND and OR map one to one, and any other value leaves
        /// LogicRelation as the new item had it.
        /// </summary>
        private static void SyncLogicRelation(GraphicsVisibilityConditionInfoDto visibilityConditionInfoDto, LogicConditionItemDto item)
        {
            if (!visibilityConditionInfoDto.LogicType.HasValue)
            {
                item.LogicRelation = RelationshipTypeDto.None;
            }
            else if (visibilityConditionInfoDto.LogicType == LogicTypeDto.AND)
            {
                item.LogicRelation = RelationshipTypeDto.AND;
            }
            else if (visibilityConditionInfoDto.LogicType == LogicTypeDto.OR)
            {
                item.LogicRelation = RelationshipTypeDto.OR;
            }
        }

        /// <summary>
        /// Keeps the selected permission only if the service confirms it exists; for example, a
        /// selected permission 5 that the service does not know is stored as null.
        /// </summary>
        private void SyncUserPermissionControl(UserPermissionConditionDto userPermission, int selectedPermission, IUserPermissionService userPermissionService)
        {
            if (userPermissionService.IsUserPermissionExists(selectedPermission))
            {
                userPermission.PermissionId = selectedPermission;
            }
            else
            {
                userPermission.PermissionId = null;
            }
        }

        /// <summary>
        /// The minimum level follows the same rule: a known level is copied, and an unknown one
        /// becomes null.
        /// </summary>
        private void SyncUserLevelControl(UserLevelConditionDto userLevel, int minLevel, IUserLevelService userLevelService)
        {
            if (userLevelService.IsUserLevelExists(minLevel))
            {
                userLevel.MinLevel = minLevel;
            }
            else
            {
                userLevel.MinLevel = null;
            }
        }

        /// <summary>
        /// Writes this model into an existing DTO. Position is saved into the DTO's own position
        /// object, which is created if absent.
        /// </summary>
        public void Save(DisplaySettingsWithConditionInfoDto displaySettingsWithConditionInfoDto)
        {
            if (displaySettingsWithConditionInfoDto == null)
            {
                throw new ArgumentNullException("displaySettingsWithConditionInfoDto");
            }
            if (this.Position != null)
            {
                if (displaySettingsWithConditionInfoDto.Position == null)
                {
                    displaySettingsWithConditionInfoDto.Position = new GraphicsPositionDto();
                }
                Position.Save(displaySettingsWithConditionInfoDto.Position);
            }
            if (this.Settings != null)
            {
                if (displaySettingsWithConditionInfoDto.Settings == null)
                {
                    displaySettingsWithConditionInfoDto.Settings = new DisplaySettingsWithoutPositionDto();
                }
                // Settings are replaced with a new DTO from SaveTo rather than written into the
                // existing one.
                displaySettingsWithConditionInfoDto.Settings = Settings.SaveTo();
            }
            // Version 3 is stamped even when Position or Settings is null, so the next Load skips
            // migration.
            displaySettingsWithConditionInfoDto.Version = 3;
        }
    }
}
