/*
 * Wraps a component's conditional display settings as a CSLA child business object that holds a
 * position and a DisplaySettingsWithoutPositionData, and converts it to and from
 * DisplaySettingsWithConditionInfoDto. New instances come from CreateAsChild and loaded ones from
 * FetchAsChild; both go through the DataPortal to Child_Create or Child_Fetch. Child_Fetch
 * upgrades older DTOs in place. Below version 3 it rebuilds the condition settings from the old
 * visibility info, checking user levels and permissions against the current project's services.
 * Below version 4 it adds output settings for components that can output them. Save writes the
 * object back and stamps the DTO as version 4, so a saved DTO skips both upgrades on its next
 * fetch.
 */
using System;
using System.Linq.Expressions;
using Csla;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Common.OutputSettings;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Hmi.Services;
using FenviDor.Model;

namespace FenviDor.Components.Parts
{
    /// <summary>
    /// 有显示条件的的参数集合的显示组件版
    /// </summary>
    [Serializable]
    public class DisplaySettingsWithConditionModelInfo : XmlModelBase<DisplaySettingsWithConditionModelInfo>, IDisplaySettingsWithConditionModel
    {
        /// <summary>
        /// Registered as a child relationship, so the framework manages the GraphicsPosition as a
        /// child object of this one rather than as a plain value.
        /// </summary>
        public static readonly PropertyInfo<GraphicsPosition> PositionProperty = RegisterProperty<GraphicsPosition>(c => c.Position, RelationshipTypes.Child);
        /// <summary>
        /// 组件位置
        /// </summary>
        public GraphicsPosition Position
        {
            get
            {
                return GetProperty(PositionProperty);
            }
            // The setter is private, so the position is only assigned during Child_Create or
            // Child_Fetch.
            private set
            {
                SetProperty(PositionProperty, value);
            }
        }

        /// <summary>
        /// Holds the condition and output settings. Child_Create and Child_Fetch build it from a
        /// DisplaySettingsWithoutPositionDto, and Save turns it back into one through SaveTo.
        /// </summary>
        public static readonly PropertyInfo<DisplaySettingsWithoutPositionData> SettingsProperty = RegisterProperty<DisplaySettingsWithoutPositionData>(c => c.Settings, RelationshipTypes.Child);
        /// <summary>
        /// 设置
        /// </summary>
        public DisplaySettingsWithoutPositionData Settings
        {
            get
            {
                return GetProperty(SettingsProperty);
            }
            set
            {
                SetProperty(SettingsProperty, value);
            }
        }

        public static readonly PropertyInfo<DisplaySettingInfo> DisplaySettingInfoProperty = RegisterProperty<DisplaySettingInfo>(c => c.DisplaySettingInfo, RelationshipTypes.Child);
        /// <summary>
        /// 显示设置信息
        /// </summary>
        public DisplaySettingInfo DisplaySettingInfo
        {
            get
            {
                return GetProperty(DisplaySettingInfoProperty);
            }
            private set
            {
                SetProperty(DisplaySettingInfoProperty, value);
            }
        }

        /// <summary>
        /// UseOutput, OutputType, OutputPosition and OutputSize are registered as plain managed
        /// values, not as child relationships.
        /// </summary>
        public static readonly PropertyInfo<bool> UseOutputProperty = RegisterProperty<bool>(c => c.UseOutput);
        /// <summary>
        /// 是否使用输出
        /// </summary>
        public bool UseOutput
        {
            get
            {
                return GetProperty(UseOutputProperty);
            }
            set
            {
                SetProperty(UseOutputProperty, value);
            }
        }

        public static readonly PropertyInfo<OutputType> OutputTypeProperty = RegisterProperty<OutputType>(c => c.OutputType);
        /// <summary>
        /// 输出目标类型
        /// </summary>
        public OutputType OutputType
        {
            get
            {
                return GetProperty(OutputTypeProperty);
            }
            set
            {
                SetProperty(OutputTypeProperty, value);
            }
        }

        public static readonly PropertyInfo<bool> OutputPositionProperty = RegisterProperty<bool>(c => c.OutputPosition);
        /// <summary>
        /// 输出位置
        /// </summary>
        public bool OutputPosition
        {
            get
            {
                return GetProperty(OutputPositionProperty);
            }
            set
            {
                SetProperty(OutputPositionProperty, value);
            }
        }

        public static readonly PropertyInfo<bool> OutputSizeProperty = RegisterProperty<bool>(c => c.OutputSize);
        /// <summary>
        /// 输出尺寸
        /// </summary>
        public bool OutputSize
        {
            get
            {
                return GetProperty(OutputSizeProperty);
            }
            set
            {
                SetProperty(OutputSizeProperty, value);
            }
        }

        public static readonly PropertyInfo<Models.HMI.AddressInfo> OutputAddressProperty = RegisterProperty<Models.HMI.AddressInfo>(c => c.OutputAddress, RelationshipTypes.Child);
        /// <summary>
        /// 输出地址
        /// </summary>
        public Models.HMI.AddressInfo OutputAddress
        {
            get { return GetProperty(OutputAddressProperty); }
            set { SetProperty(OutputAddressProperty, value); }
        }

        /// <summary>
        /// Explicit interface implementation that exposes the concrete Position as the read-only
        /// IGraphicPosition the interface expects.
        /// </summary>
        IGraphicPosition IDisplaySettingsWithConditionModel.Position
        {
            get { return Position; }
        }

        /// <summary>
        /// Exposes Settings through the interface as read-only, even though the concrete property
        /// has a public setter.
        /// </summary>
        IDisplaySettingsWithoutPositionData IDisplaySettingsWithConditionModel.Settings
        {
            get { return Settings; }
        }

        /// <summary>
        /// The constructor is private, so instances are made through CreateAsChild or FetchAsChild,
        /// which let the DataPortal construct the object and call Child_Create or Child_Fetch.
        /// </summary>
        private DisplaySettingsWithConditionModelInfo()
        {
        }

        /// <summary>
        /// canOutputSettings is passed through DataPortal.CreateChild to Child_Create(bool).
        /// Leaving it at false creates settings without any output section.
        /// </summary>
        public static DisplaySettingsWithConditionModelInfo CreateAsChild(bool canOutputSettings = false)
        {
            return DataPortal.CreateChild<DisplaySettingsWithConditionModelInfo>(canOutputSettings);
        }

        protected void Child_Create(bool canOutputSettings)
        {
            // BypassPropertyChecks lets the private setters assign values while the object is
            // being initialised, without running the usual property checks on each assignment.
            using (BypassPropertyChecks)
            {
                Position = GraphicsPosition.CreateAsChild();
                // A new component starts out always effective. OutputSettings exists, with
                // UseOutput false, only when canOutputSettings is true, and is null otherwise.
                var dto = new DisplaySettingsWithoutPositionDto
                {
                    ConditionControl = new ConditionControlDto { EffectiveType = EffectiveTypeDto.Always },
                    CanOutputSettings = canOutputSettings,
                    OutputSettings = canOutputSettings ? new OutputSettingsDto { UseOutput = false } : null
                };
                Settings = new DisplaySettingsWithoutPositionData(dto);
            }
            // base.Child_Create is called only after Position and Settings have been assigned.
            base.Child_Create();
        }

        public static DisplaySettingsWithConditionModelInfo FetchAsChild(DisplaySettingsWithConditionInfoDto displaySettingsWithConditionInfoDto, bool canOutputSettings = false)
        {
            // Both arguments are forwarded to Child_Fetch. canOutputSettings decides whether
            // output settings are built while an older DTO is being upgraded.
            return DataPortal.FetchChild<DisplaySettingsWithConditionModelInfo>(displaySettingsWithConditionInfoDto, canOutputSettings);
        }

        /// <summary>
        /// Called when [fetch_ remote].
        /// </summary>
        /// <param name="displaySettingsWithConditionInfoDto">The display settings with condition info dto.</param>
        /// <param name="canOutputSettings">确定是否为标记组件</param>
        /// <exception cref="System.ArgumentNullException">Thrown when parameter is null.</exception>
        [System.Reflection.Obfuscation]
        [Torvoto.Annotations.UsedImplicitly]
        private void Child_Fetch(DisplaySettingsWithConditionInfoDto displaySettingsWithConditionInfoDto, bool canOutputSettings = false)
        {
            if (displaySettingsWithConditionInfoDto == null)
            {
                throw new ArgumentNullException("displaySettingsWithConditionInfoDto");
            }
            // The upgrade below version 3 converts the old DisplaySettingInfo visibility model
            // into the newer condition-control model, and attaches the result to the caller's DTO.
            if (displaySettingsWithConditionInfoDto.Version < 3)
            {
                // If no project is open, fsService is null. The user-level and permission
                // condition objects are then still created, but their MinLevel and PermissionId
                // are left unset by this method.
                var fsService = HmiServices.ProjectService.CurrentProject?.Services;
                var displaySettingInfoDto = displaySettingsWithConditionInfoDto.DisplaySettingInfo;
                var settingsWithoutPositionDto = new DisplaySettingsWithoutPositionDto
                {
                    CanOutputSettings = canOutputSettings,
                    ConditionControl = new ConditionControlDto()
                };
                // The new Settings object is written onto the incoming DTO itself, so the caller's
                // DTO is changed by this fetch and the version-4 step and the final load below
                // read it from there.
                displaySettingsWithConditionInfoDto.Settings = settingsWithoutPositionDto;
                var conditionControlDto = settingsWithoutPositionDto.ConditionControl;

                // Only VisibilityType.Always maps to EffectiveType.Always; any other visibility
                // type becomes Condition, with the three control flags copied across.
                if (displaySettingInfoDto.VisibilityType == VisibilityTypeDto.Always)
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
                    // Each sub-condition is created only when its matching flag is set. For
                    // example, IsControlUserLevel true with MinEnableLevel 3 gives MinLevel 3 if
                    // the project defines that level, and null if it does not.
                    if (displaySettingInfoDto.VisibilityInfo.IsControlUserLevel)
                    {
                        conditionControlDto.EffectiveCondition.UserLevelCondition = new UserLevelConditionDto();
                        var userLevelConditionDto = conditionControlDto.EffectiveCondition.UserLevelCondition;
                        if (fsService != null)
                        {
                            SyncUserLevelControl(userLevelConditionDto, displaySettingInfoDto.VisibilityInfo.MinEnableLevel, fsService.UserLevelService);
                        }
                    }
                    if (displaySettingInfoDto.VisibilityInfo.IsControlUserPermission)
                    {
                        conditionControlDto.EffectiveCondition.UserPermissionCondition = new UserPermissionConditionDto();
                        var userPermissionConditionDto = conditionControlDto.EffectiveCondition.UserPermissionCondition;
                        if (fsService != null)
                        {
                            SyncUserPermissionControl(userPermissionConditionDto, displaySettingInfoDto.VisibilityInfo.SelectedPermission, fsService.UserPermissionService);
                        }
                    }
                    // The item list is created before syncing, so an empty old ConditionCollection
                    // gives an empty LogicConditionItems list rather than a null one.
                    if (displaySettingInfoDto.VisibilityInfo.IsControlLogic)
                    {
                        conditionControlDto.EffectiveCondition.LogicControlCondition = new LogicControlConditionDto()
                            {
                                LogicConditionItems = new System.Collections.Generic.List<LogicConditionItemDto>()
                            };

                        var logicControlConditionDto = conditionControlDto.EffectiveCondition.LogicControlCondition;
                        SyncLogicControl(logicControlConditionDto, displaySettingInfoDto.VisibilityInfo.ConditionCollection);
                    }
                }
                // Output settings are only built for components that can output them. The values
                // come from the old DTO's UseOutput, OutputAddress, OutputPosition and OutputSize
                // fields.
                if (canOutputSettings)
                {
                    displaySettingsWithConditionInfoDto.Settings.OutputSettings = new OutputSettingsDto();
                    var output = displaySettingsWithConditionInfoDto.Settings.OutputSettings;
                    SyncOutputSettings(output,displaySettingsWithConditionInfoDto);
                }
            }
            // For a DTO already handled by the version-3 step with canOutputSettings true,
            // OutputSettings is already set, so this block does nothing. It only adds output
            // settings to version-3 DTOs that lack them. With canOutputSettings true, it reads
            // Settings from the DTO, so the DTO must carry Settings at that point.
            if (displaySettingsWithConditionInfoDto.Version < 4)
            {
                // CanOutputSettings is set to true here along with the new OutputSettings, so that
                // the flag matches the section being added.
                if (canOutputSettings && displaySettingsWithConditionInfoDto.Settings.OutputSettings == null)
                {
                    displaySettingsWithConditionInfoDto.Settings.CanOutputSettings = true;
                    displaySettingsWithConditionInfoDto.Settings.OutputSettings=new OutputSettingsDto();
                    var output = displaySettingsWithConditionInfoDto.Settings.OutputSettings;
                    SyncOutputSettings(output, displaySettingsWithConditionInfoDto);
                }
            }
            using (BypassPropertyChecks)
            {
                // Position and Settings are only replaced when the DTO carries them; a missing
                // part leaves that property unassigned.
                if (displaySettingsWithConditionInfoDto.Position != null)
                {
                    Position = GraphicsPosition.FetchAsChild(displaySettingsWithConditionInfoDto.Position);
                }
                if (displaySettingsWithConditionInfoDto.Settings != null)
                {
                    Settings=new DisplaySettingsWithoutPositionData(displaySettingsWithConditionInfoDto.Settings);
                }
            }
        }

        /// <summary>
        /// UseOutput is always copied. Usage, holding the converted address together with the
        /// position and size flags, is built only when UseOutput is true and is otherwise not
        /// touched here.
        /// </summary>
        private void SyncOutputSettings(OutputSettingsDto output, DisplaySettingsWithConditionInfoDto displaySettingsWithConditionInfoDto)
        {
            output.UseOutput = displaySettingsWithConditionInfoDto.UseOutput;
            if (displaySettingsWithConditionInfoDto.UseOutput)
            {
                // With UseOutput true, ToNewAddress is called on OutputAddress, so the old DTO
                // must carry an address in that case.
                output.Usage = new OutputSettingsUsageDto()
                    {
                        OutputAddress =
                            displaySettingsWithConditionInfoDto.OutputAddress.ToNewAddress(),
                        OutputPosition = displaySettingsWithConditionInfoDto.OutputPosition,
                        OutputSize = displaySettingsWithConditionInfoDto.OutputSize,
                    };
            }
        }

        /// <summary>
        /// Turns each old visibility condition, in order, into one LogicConditionItemDto. For
        /// example, a Bit condition with IsConditionOn true and no LogicType, followed by a word
        /// condition with LogicType AND, gives a Bit On item with relation None and then a Word
        /// item with relation AND.
        /// </summary>
        private void SyncLogicControl(LogicControlConditionDto logic,
                                      System.Collections.Generic.IEnumerable<Models.HMI.GraphicsVisibilityConditionInfoDto> visibilityInfoConditionCollection)
        {
            foreach (var visibilityConditionInfoDto in visibilityInfoConditionCollection)
            {
                var item = new LogicConditionItemDto();
                SyncLogicRelation(visibilityConditionInfoDto, item);
                // Only AddressTypeDto.Bit takes the bit path. Every other condition model is
                // treated as a word condition.
                if (visibilityConditionInfoDto.ConditionModel == Models.HMI.AddressTypeDto.Bit)
                {
                    SyncBitConditonLogic(
                        item,
                        visibilityConditionInfoDto.BitAddressInfo,
                        visibilityConditionInfoDto.IsConditionOn);
                }
                else
                {
                    SyncWordCondtionLogic(
                        item,
                        visibilityConditionInfoDto.WordAddressInfo,
                        visibilityConditionInfoDto.ConditionValue);
                }
                logic.LogicConditionItems.Add(item);
            }
        }

        private void SyncWordCondtionLogic(LogicConditionItemDto item,
                                           Models.HMI.AddressInfoDto wordAddressInfo,
                                           Models.HMI.WordConditionInfoDto conditionValue)
        {
            // The old WordConditionInfoDto is converted with ToWordConditionDto, and the word
            // address is converted with ToNewAddress.
            item.LogicCondition = LogicConditionTypeDto.Word;
            item.WordLogic = new WordLogicConditionDto
                {
                    Address = wordAddressInfo.ToNewAddress(),
                    WordCondition = conditionValue.ToWordConditionDto()
                };
        }

        private void SyncBitConditonLogic(LogicConditionItemDto item, Models.HMI.AddressInfoDto bitAddressInfo, bool isConditionOn)
        {
            // IsConditionOn true maps to BitStatus On, and false maps to Off.
            item.LogicCondition = LogicConditionTypeDto.Bit;
            item.BitLogic = new BitLogicConditionDto
                {
                    BitStatus =
                        isConditionOn ? BitStatusTypeDto.On : BitStatusTypeDto.Off,
                    Address = bitAddressInfo.ToNewAddress()
                };
        }

        /// <summary>
        /// Syncs the logic relation.
        /// </summary>
        /// <param name="visibilityConditionInfoDto">The visibility condition info dto.</param>
        /// <param name="item">The item.</param>
        private static void SyncLogicRelation(Models.HMI.GraphicsVisibilityConditionInfoDto visibilityConditionInfoDto,
                                              LogicConditionItemDto item)
        {
            // A null LogicType maps to relation None, AND maps to AND and OR maps to OR. Any other
            // value leaves item.LogicRelation as it already was.
            if (visibilityConditionInfoDto.LogicType == null)
            {
                item.LogicRelation = Models.HMI.RelationshipTypeDto.None;
                return;
            }
            if (visibilityConditionInfoDto.LogicType == Models.HMI.LogicTypeDto.AND)
            {
                item.LogicRelation = Models.HMI.RelationshipTypeDto.AND;
                return;
            }
            if (visibilityConditionInfoDto.LogicType == Models.HMI.LogicTypeDto.OR)
            {
                item.LogicRelation = Models.HMI.RelationshipTypeDto.OR;
            }
        }

        /// <summary>
        /// Keeps the old permission id only when the current project's permission service reports
        /// that it exists; otherwise PermissionId becomes null, so the condition names no
        /// permission.
        /// </summary>
        private void SyncUserPermissionControl(UserPermissionConditionDto userPermission,
                                               int selectedPermission,
                                               Hmi.Configurations.IUserPermissionService userPermissionService)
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
        /// Keeps the old minimum level only when the project's user level service knows it;
        /// otherwise MinLevel becomes null, so the condition refers to no level.
        /// </summary>
        private void SyncUserLevelControl(UserLevelConditionDto userLevel, int minLevel, Hmi.Configurations.IUserLevelService userLevelService)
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
        /// Saves the specified display settings with condition info dto.
        /// </summary>
        /// <param name="displaySettingsWithConditionInfoDto">The display settings with condition info dto.</param>
        /// <exception cref="System.ArgumentNullException">Thrown when parameter is null.</exception>
        public void Save(DisplaySettingsWithConditionInfoDto displaySettingsWithConditionInfoDto)
        {
            if (displaySettingsWithConditionInfoDto == null)
            {
                throw new ArgumentNullException("displaySettingsWithConditionInfoDto");
            }
            // Position is written into the DTO's existing GraphicsPositionDto when there is one,
            // and into a newly created one when there is not.
            if (Position != null)
            {
                if (displaySettingsWithConditionInfoDto.Position == null)
                {
                    displaySettingsWithConditionInfoDto.Position = new GraphicsPositionDto();
                }
                Position.Save(displaySettingsWithConditionInfoDto.Position);
            }
            if (Settings!=null)
            {
                if (displaySettingsWithConditionInfoDto.Settings==null)
                {
                    displaySettingsWithConditionInfoDto.Settings=new DisplaySettingsWithoutPositionDto();
                }
                // The DTO's Settings is replaced by the object SaveTo returns.
                displaySettingsWithConditionInfoDto.Settings = Settings.SaveTo();
            }
            // Stamping version 4 marks the DTO as already in the current format, so a later
            // Child_Fetch skips both upgrade blocks.
            displaySettingsWithConditionInfoDto.Version = 4;
        }

    }
}
