/*
 * Turns the dialog's current display setting and graphics position into display-settings data, and
 * also handles closing the dialog and choosing a font style. The conversion saves both inputs into
 * DTOs and builds a condition-control DTO. It fills that DTO's user-level, user-permission and
 * logic-condition parts from the visibility info held in the saved display setting. It then wraps
 * the position, the display setting and the condition control in one info DTO and hands it to
 * FetchDisplayConditionAsChild. Any exception during conversion is shown in a message box and
 * gives a null result.
 */
using System;
using System.Collections.Generic;
using FenviDor.View;
using System.Windows;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithCondition;
using FenviDor.Models.HMI;
using FenviDor.Components.Graphicses;
using FenviDor.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.GraphicsDesign;
using FenviDor.Components.Common.Condition;
using ICSharpCode.Core;
using FenviDor.Hmi.Address;
using Reversible;
using System.Runtime.CompilerServices;
using FenviDor.Models;
using FenviDor.Hmi;

namespace FenviDor.GraphicsDesigner.PublicProperty
{
    public partial class PublicPropertyViewModel
        : DialogScreenBase<PublicPropertyInfo>
    {
        /// <summary>
        /// Closes the dialog through TryClose with a false result, so the caller sees it as not
        /// accepted.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FunOkCancel()
        {
            this.TryClose(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectFontStyle()
        {
            {
                string str = null;
                // With no current project, str stays null and FontStyleName is cleared to null
                // below.
                var project = GetCurrentProject(GetProjectService());
                if (project != null)
                {
                    // The current FontStyleName is passed to the font style library service along
                    // with the project's services, and the returned value is cast to string.
                    str = (string)GetSelectedFontStyleName(
                        GetFontStyleLibraryService(GetProjectServices(project)), this.Model.FontStyleName);
                }
                // Setting String.Empty first means the second assignment is a change of value even
                // when str equals the previous name.
                this.Model.FontStyleName = String.Empty;
                this.Model.FontStyleName = str;
            }
        }

        /// <summary>
        /// DisplayInfoToDisplayDataは、現在の状態の情報から
        /// 表示条件の情報を作って返します。
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public DisplaySettingsWithoutPositionData DisplayInfoToDisplayData(GraphicsPosition position
            , DisplaySettingInfo displaySetting)
        {
            // Every step below runs inside this try, so a failure anywhere ends in the message box
            // and a null result.
            try
            {
                // These two DTOs, saved from the arguments, are the ones placed on the result info
                // at the end.
                DisplaySettingInfoDto displaySettingInfo = new DisplaySettingInfoDto();
                displaySetting.Save(displaySettingInfo);
                GraphicsPositionDto graphicsPosition = new GraphicsPositionDto();
                position.Save(graphicsPosition);

                // A second DTO is saved from the same displaySetting, and its VisibilityType and
                // visibility info drive the condition building below.
                DisplaySettingInfoDto test = new DisplaySettingInfoDto();

                displaySetting.Save(test);
                DisplaySettingsWithoutPositionDto displaySettingWithoutPosition
                    = new DisplaySettingsWithoutPositionDto();

                // ConditionControl is created before the switch so that EffectiveType can be set
                // on it.
                displaySettingWithoutPosition.ConditionControl = new ConditionControlDto();
                // A condition display type gives a condition effective type, an always display type an
                // always one.
                switch (test.VisibilityType)
                {
                    // The switch has no default, so any other VisibilityType leaves EffectiveType
                    // as the new ConditionControlDto set it.
                    case VisibilityTypeDto.Condition:
                        {
                            displaySettingWithoutPosition.ConditionControl.EffectiveType
                                = EffectiveTypeDto.Condition;
                            break;
                        }
                    case VisibilityTypeDto.Always:
                        {
                            displaySettingWithoutPosition.ConditionControl.EffectiveType
                                = EffectiveTypeDto.Always;
                            break;
                        }
                }

                displaySettingWithoutPosition.ConditionControl.EffectiveCondition
                    = new EffectiveConditionDto();

                var effectiveCondition = displaySettingWithoutPosition.ConditionControl.EffectiveCondition;
                var visibilityInfo = (GraphicsVisibilityInfoDto)GetVisibilityInfo2(test);

                // Each of the three condition parts follows the same order: an enable flag from
                // the visibility info, then a new condition DTO, then its value. The DTO and value
                // are set even when the flag is false.
                SetEffectiveUserLevel(effectiveCondition, IsControlUserLevel(visibilityInfo));
                SetUserLevelCondition(effectiveCondition, new UserLevelConditionDto());
                ((UserLevelConditionDto)GetUserLevelCondition2(effectiveCondition)).MinLevel
                    = GetMinEnableLevel(visibilityInfo);

                // The permission id is copied whether or not permission control is enabled.
                SetEffectiveUserPermission(effectiveCondition, IsControlUserPermission(visibilityInfo));
                SetUserPermissionCondition(effectiveCondition, new UserPermissionConditionDto());
                ((UserPermissionConditionDto)GetUserPermissionCondition2(effectiveCondition)).PermissionId
                    = GetSelectedPermission(visibilityInfo);

                SetEffectiveLogicControl(effectiveCondition, IsControlLogic(visibilityInfo));
                SetLogicControlCondition(effectiveCondition, new LogicControlConditionDto());
                var logicControlCondition = (LogicControlConditionDto)GetLogicControlCondition(effectiveCondition);

                //条件を作ります。
                logicControlCondition.LogicConditionItems
                    = new List<LogicConditionItemDto>();

                // Adds one item per visibility condition, in collection order, and an empty
                // collection leaves LogicConditionItems empty.
                foreach (GraphicsVisibilityConditionInfoDto item in visibilityInfo.ConditionCollection)
                {
                    LogicConditionItemDto logicConditionItem = new LogicConditionItemDto();
                    logicConditionItem.LogicRelation = RelationshipTypeDto.None;

                    // LogicType is nullable. A null value, or any value other than And or Or,
                    // falls to the default branch and gives LogicRelation None.
                    Models.HMI.LogicTypeDto? LogicType = item.LogicType;
                    switch (LogicType)
                    {
                        case Models.HMI.LogicTypeDto.AND:
                            {
                                logicConditionItem.LogicRelation = RelationshipTypeDto.AND;
                                break;
                            }
                        case Models.HMI.LogicTypeDto.OR:
                            {
                                logicConditionItem.LogicRelation = RelationshipTypeDto.OR;
                                break;
                            }
                        default:
                            {
                                logicConditionItem.LogicRelation = RelationshipTypeDto.None;
                                break;
                            }
                    }

                    // LogicCondition starts as Bit, so an address type that is neither Bit nor
                    // Word keeps Bit. For example, a Word address type gives Word.
                    logicConditionItem.LogicCondition = LogicConditionTypeDto.Bit;
                    Models.HMI.AddressTypeDto addrType = GetConditionModel(item);
                    if (addrType == Models.HMI.AddressTypeDto.Bit)
                    {
                        logicConditionItem.LogicCondition = LogicConditionTypeDto.Bit;
                    }
                    else if (addrType == Models.HMI.AddressTypeDto.Word)
                    {
                        logicConditionItem.LogicCondition = LogicConditionTypeDto.Word;
                    }

                    // Both the bit part and the word part are filled for every item, whatever
                    // LogicCondition holds.
                    logicConditionItem.BitLogic = new BitLogicConditionDto();
                    logicConditionItem.BitLogic.Address = new AddressDto();
                    // With a null bit address, the empty AddressDto created above stays in place.
                    var bitAddress = GetBitAddressInfo(item);
                    if (bitAddress != null)
                    {
                        SetBitLogicAddress(logicConditionItem.BitLogic, ToNewAddress(bitAddress));
                    }
                    // BitStatus is Off unless IsConditionOn reports the item's condition as on.
                    logicConditionItem.BitLogic.BitStatus = BitStatusTypeDto.Off;
                    if (IsConditionOn(item))
                    {
                        logicConditionItem.BitLogic.BitStatus = BitStatusTypeDto.On;
                    }

                    logicConditionItem.WordLogic = new WordLogicConditionDto();
                    // An empty word address is set first and is replaced only when the item has a
                    // word address.
                    SetWordLogicAddress(logicConditionItem.WordLogic, new AddressDto());
                    var wordAddress = GetVisibilityConditionWordAddress(item);
                    if (wordAddress != null)
                    {
                        SetWordLogicAddress(logicConditionItem.WordLogic, ToNewAddress(wordAddress));
                    }
                    // This default WordConditionDto remains only when the item has no condition
                    // value.
                    SetWordLogicCondition(logicConditionItem.WordLogic, new FenviDor.Components.Common.WordConditionDto());

                    var conditionValue = GetVisibilityConditionValue(item);
                    if (conditionValue != null)
                    {
                        // A missing A or B value is set on conditionValue as a default number info
                        // before conversion, so the conversion always receives both values.
                        if (GetWordConditionAValue(conditionValue) == null)
                        {
                            SetWordConditionAValue(conditionValue, CreateDefaultNumberInfo());
                        }
                        if (GetWordConditionBValue(conditionValue) == null)
                        {
                            SetWordConditionBValue(conditionValue, CreateDefaultNumberInfo());
                        }
                        SetWordLogicCondition(logicConditionItem.WordLogic, ConvertToWordConditionDto(conditionValue));
                    }

                    logicControlCondition.LogicConditionItems.Add(logicConditionItem);
                }


                // Combines the saved position, the saved display setting and the built condition
                // control into the single info passed on below.
                FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto info = new FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto();
                info.Position = graphicsPosition;
                info.DisplaySettingInfo = displaySettingInfo;
                info.Settings = displaySettingWithoutPosition;

                // Passes the info with false to FetchDisplayConditionAsChild, and the settings
                // taken from its result are cast to DisplaySettingsWithoutPositionData.
                return (DisplaySettingsWithoutPositionData)GetDisplaySettingsWithConditionSettings(FetchDisplayConditionAsChild(info, false));
            }
            catch (Exception ex)
            {
                // Callers get null after a failure and must handle it.
                ShowMessageBox(GetExceptionMessage(ex));
                return null;
            }
        }

    }
}
