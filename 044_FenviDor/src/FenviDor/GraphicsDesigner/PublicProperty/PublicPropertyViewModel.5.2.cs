/*
 * Handles the property dialog's commands (closing it and choosing a font style) and converts a
 * graphic's position and display settings into display-condition data. DisplayInfoToDisplayData
 * maps the inputs into DTOs through MapperController and builds a display condition from the
 * visibility settings. It then hands the packaged info to FetchDisplayConditionAsChild and
 * GetConditionModelSettings, which produce the returned data. The font-style command reads and
 * writes base.Model.FontStyleName, so it needs a model already bound to the dialog.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Forms;
using Caliburn.Micro;
using Torvoto.Core;
using Torvoto.Obdetor.Commons;
using FenviDor.Components;
using FenviDor.Components.Common;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Graphicses;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner;

using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Library;
using FenviDor.Models.HMI;
using FenviDor.Service.Agencies;
using FenviDor.View;
using GraphicsInfo = FenviDor.Components.GraphicsInfo;
using DisplaySettingInfo = FenviDor.Components.Graphicses.DisplaySettingInfo;
using GraphicsLocationDto = FenviDor.Components.GraphicsLocationDto;
using GraphicsModuleInfoDto = FenviDor.Components.GraphicsModuleInfoDto;
using MessageBoxResult = System.Windows.MessageBoxResult;
using MessageBox = System.Windows.MessageBox;
using UserControl = System.Windows.Controls.UserControl;
using FenviDor.Service.Agencies.StudioProduct;
using FenviDor.HMI.GraphLibrary.Library.Views;
using FenviDor.HMIConfiguration.Library.ViewModel;
using FenviDor.Hmi.Address;



namespace FenviDor.GraphicsDesigner.PublicProperty
{
    public partial class PublicPropertyViewModel : DialogScreenBase<PublicPropertyInfo>
    {
        #region Command

        /// <summary>
        /// Closes the dialog through Caliburn.Micro's TryClose with a false dialog result.
        /// </summary>
        public void FunOkCancel()
        {
            this.TryClose(false);
        }

        /// <summary>
        /// Asks the current project's font style library for a style, passing the current name as
        /// the starting selection.
        /// </summary>
        public void SelectFontStyle()
        {
            var project = GetProjectService().CurrentProject;
            // With no open project the name stays null, so the model's font style name ends up
            // null.
            string fontStyleName = null;
            if (project != null)
            {
                fontStyleName = project.Services.FontStyleLibraryService.SelectFontStyle(base.Model.FontStyleName);
            }
            // Clearing the value first means the property passes through a different value even
            // when the same name is chosen again.
            base.Model.FontStyleName = string.Empty;
            base.Model.FontStyleName = fontStyleName;
        }
        #endregion
        /// <summary>
        /// Builds the display-condition data for one graphic from its position and display
        /// settings. Any exception in the mapping, casts or conversions is shown in a message box,
        /// and null is returned instead of data.
        /// </summary>
        public FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionData DisplayInfoToDisplayData(GraphicsPosition position, DisplaySettingInfo displaySetting)
        {
            try
            {
                var dispinfo = new FenviDor.Components.Graphicses.DisplaySettingInfoDto();
                // 创建一个临时变量来获取输入参数
                MapperController.Translate(displaySetting, dispinfo);

                // 定义输出参数
                var destPosition = new FenviDor.GraphicsDesign.GraphicsPositionDto();

                // 进行对象映射
                MapperController.Translate(position, destPosition);
                var displaySettingInfo = new FenviDor.Components.Graphicses.DisplaySettingInfoDto();
                MapperController.Translate(displaySetting, displaySettingInfo);

                // Collects the visibility rules as a display condition, which is combined with the
                // mapped position and settings below.
                var aaaaa = new FenviDor.Components.Parts.DisplaySettingsWithoutPosition.DisplaySettingsWithoutPositionDto();
                aaaaa.DisplayCondition = new FenviDor.Components.Common.Condition.ConditionControlDto();
                // Only Invisible and Visble are mapped; any other visibility type leaves
                // EffectiveType at its default.
                switch (displaySettingInfo.VisibilityType)
                {
                    case VisibilityTypeDto.Invisible:
                        aaaaa.DisplayCondition.EffectiveType = EffectiveTypeDto.Invisible;
                        break;
                    case VisibilityTypeDto.Visble:
                        aaaaa.DisplayCondition.EffectiveType = EffectiveTypeDto.Visble;
                        break;
                }
                var visibilityInfo = displaySettingInfo.VisibilityInfo;
                // The user-level, permission and logic sub-conditions are always created, each
                // with its enable flag copied from the visibility info, so later code never meets
                // a null sub-condition.
                aaaaa.DisplayCondition.EffectiveCondition = new EffectiveConditionDto();
                aaaaa.DisplayCondition.EffectiveCondition.IsUserLevel = visibilityInfo.IsControlUserLevel;
                aaaaa.DisplayCondition.EffectiveCondition.UserLevelCondition = new UserLevelConditionDto();
                (aaaaa.DisplayCondition.EffectiveCondition.UserLevelCondition as UserLevelConditionDto).MinLevel = visibilityInfo.MinEnableLevel;
                aaaaa.DisplayCondition.EffectiveCondition.IsUserPermission = visibilityInfo.IsControlUserPermission;
                aaaaa.DisplayCondition.EffectiveCondition.UserPermissionCondition = new UserPermissionConditionDto();
                (aaaaa.DisplayCondition.EffectiveCondition.UserPermissionCondition as UserPermissionConditionDto).PermissionId = visibilityInfo.SelectedPermission;
                aaaaa.DisplayCondition.EffectiveCondition.IsLogicControl = visibilityInfo.IsControlLogic;
                aaaaa.DisplayCondition.EffectiveCondition.LogicControlCondition = new LogicControlConditionDto();
                (aaaaa.DisplayCondition.EffectiveCondition.LogicControlCondition as LogicControlConditionDto).LogicConditionItems = new List<LogicConditionItemDto>();
                // Each condition in the collection becomes one logic item, added in the same
                // order.
                foreach (var _item in ((GraphicsVisibilityInfoDto)visibilityInfo).ConditionCollection)
                {
                    LogicConditionItemDto logicConditionItem = new LogicConditionItemDto();
                    logicConditionItem.RelationshipType = FenviDor.Models.HMI.RelationshipTypeDto.None;

                    // A missing logic type, or one other than And or Or, gives a relationship of
                    // None.
                    LogicTypeDto? logicTypeDto = _item.LogicType;
                    if (logicTypeDto.HasValue)
                    {
                        switch (logicTypeDto.GetValueOrDefault())
                        {
                            case LogicTypeDto.And:
                                logicConditionItem.RelationshipType = FenviDor.Models.HMI.RelationshipTypeDto.And;
                                break;
                            case LogicTypeDto.Or:
                                logicConditionItem.RelationshipType = FenviDor.Models.HMI.RelationshipTypeDto.Or;
                                break;
                            default:
                                logicConditionItem.RelationshipType = FenviDor.Models.HMI.RelationshipTypeDto.None;
                                break;
                        }
                    }
                    else
                    {
                        logicConditionItem.RelationshipType = FenviDor.Models.HMI.RelationshipTypeDto.None;
                    }

                    // LogicalValue is the default, so a condition model other than Bit or Word is
                    // treated like a Bit condition.
                    logicConditionItem.LogicalValueOrLogicalOperator = LogicConditionTypeDto.LogicalValue;
                    switch (_item.ConditionModel)
                    {
                        case AddressTypeDto.Bit:
                            logicConditionItem.LogicalValueOrLogicalOperator = LogicConditionTypeDto.LogicalValue;
                            break;
                        case AddressTypeDto.Word:
                            logicConditionItem.LogicalValueOrLogicalOperator = LogicConditionTypeDto.LogicalOperator;
                            break;
                    }

                    // The bit and word parts are both filled whatever the condition model is. A
                    // null address becomes an empty AddressDto rather than null.
                    logicConditionItem.BitLogic = new BitLogicConditionDto();
                    logicConditionItem.BitLogic.Address = new AddressDto();
                    if (_item.BitAddress != null)
                    {
                        logicConditionItem.BitLogic.Address = ConvertToAddressDto(_item.BitAddress);
                    }
                    // A condition that is on tests for a high bit, and one that is off tests for a
                    // low bit.
                    logicConditionItem.BitLogic.BitStatus =
                        _item.IsConditionOn ? BitStatusTypeDto.High : BitStatusTypeDto.Low;

                    logicConditionItem.WordLogic = new WordLogicConditionDto();
                    logicConditionItem.WordLogic.Address = new AddressDto();
                    if (_item.WordAddress != null)
                    {
                        logicConditionItem.WordLogic.Address = ConvertToAddressDto(_item.WordAddress);
                    }
                    logicConditionItem.WordLogic.Condition = new WordConditionDto();
                    // When no condition value is given, the word condition stays a new empty
                    // WordConditionDto.
                    if (_item.ConditionValue != null)
                    {
                        // Missing operands are filled with default number info on the source item
                        // itself, so the caller's condition value keeps these defaults after the
                        // call.
                        if (_item.ConditionValue.ValueA == null)
                        {
                            _item.ConditionValue.ValueA = CreateDefaultNumberInfo();
                        }
                        if (_item.ConditionValue.ValueB == null)
                        {
                            _item.ConditionValue.ValueB = CreateDefaultNumberInfo();
                        }
                        logicConditionItem.WordLogic.Condition = ConvertToWordConditionDto(_item.ConditionValue);
                    }
                    (aaaaa.DisplayCondition.EffectiveCondition.LogicControlCondition as LogicControlConditionDto).LogicConditionItems.Add(logicConditionItem);
                }

                // Bundles the mapped position, the mapped settings and the built condition into
                // the single input the conversion step takes.
                var Info = new FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto();
                Info.Position = destPosition;
                Info.DisplaySettingInfo = dispinfo;
                Info.DisplaySettings = aaaaa;

                // The info is converted with false as the second argument, and the resulting model
                // settings are cast to the returned type.
                return (DisplaySettingsWithoutPositionData)GetConditionModelSettings(FetchDisplayConditionAsChild(Info, false));
            }
            catch (Exception ex)
            {
                // Errors go to the user in a message box rather than to the caller, who only sees
                // the null result.
                MessageBox.Show(ex.Message);
                return null;
            }
        }
    }
}
