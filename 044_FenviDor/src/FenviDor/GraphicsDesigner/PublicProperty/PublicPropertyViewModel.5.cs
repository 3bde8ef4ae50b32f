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
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void FunOkCancel()
        {
            // Closes the dialog with a false result.
            this.TryClose(false);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void SelectFontStyle()
        {
            {
                string str = null;
                var project = GetCurrentProject(GetProjectService());
                if (project != null)
                {
                    str = (string)OpenAndGetSelectedFontStyleName2(
                        GetFontStyleLibraryService(GetProjectServices(project)), this.Model.FontStyle);
                }
                // Assigning an empty string first means the next assignment always changes the
                // value, even when the same style name is picked again. With no current project,
                // str stays null and the font style ends up null.
                this.Model.FontStyle = String.Empty;
                this.Model.FontStyle = str;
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
            try
            {
                DisplaySettingInfoDto displaySettingInfo = new DisplaySettingInfoDto();
                // The display settings and the position are copied into DTOs, which are attached
                // to the result below.
                PropertyCopier.Copy(displaySetting, displaySettingInfo);
                GraphicsPositionDto graphicsPosition = new GraphicsPositionDto();
                PropertyCopier.Copy(position, graphicsPosition);

                DisplaySettingInfoDto test = new DisplaySettingInfoDto();

                PropertyCopier.Copy(displaySetting, test);
                DisplaySettingsWithoutPositionDto displaySettingWithoutPosition
                    = new DisplaySettingsWithoutPositionDto();

                displaySettingWithoutPosition.ConditionControl = new ConditionControlDto();
                // Display types other than user level and user permission leave ConditionType at
                // whatever ConditionControlDto holds by default.
                switch (test.DisplayType)
                {
                    case VisibilityTypeDto.UserLevel:
                        {
                            displaySettingWithoutPosition.ConditionControl.ConditionType
                                = EffectiveTypeDto.IsUserLevelCondition;
                            break;
                        }
                    case VisibilityTypeDto.UserPermission:
                        {
                            displaySettingWithoutPosition.ConditionControl.ConditionType
                                = EffectiveTypeDto.IsUserPermissionCondition;
                            break;
                        }
                }

                displaySettingWithoutPosition.ConditionControl.EffectiveCondition
                    = new EffectiveConditionDto();

                var effectiveCondition = displaySettingWithoutPosition.ConditionControl.EffectiveCondition;
                var visibilityInfo = (FenviDor.Components.GraphicsVisibilityInfoDto)GetDisplaySettingVisibilityInfo(test);

                // All three conditions are always created: user level, user permission and logic.
                // Each has its own enable flag taken from the visibility info, so a disabled
                // condition still has its object.
                SetEffectiveUserLevel(effectiveCondition, IsGraphicsVisibilityControlUserLevel(visibilityInfo));
                SetEffectiveUserLevelCondition(effectiveCondition, new UserLevelConditionDto());
                ((UserLevelConditionDto)GetEffectiveUserLevelCondition(effectiveCondition)).MinLevel
                    = GetVisibilityMinEnableLevel(visibilityInfo);

                SetEffectiveUserPermission(effectiveCondition, IsVisibilityControlUserPermission(visibilityInfo));
                SetEffectiveUserPermissionCondition(effectiveCondition, new UserPermissionConditionDto());
                ((UserPermissionConditionDto)GetEffectiveUserPermissionCondition(effectiveCondition)).PermissionId
                    = GetVisibilitySelectedPermission(visibilityInfo);

                SetEffectiveLogicControl(effectiveCondition, IsVisibilityControlLogic(visibilityInfo));
                SetEffectiveLogicControlCondition(effectiveCondition, new LogicControlConditionDto());
                var logicControlCondition = (LogicControlConditionDto)GetEffectiveLogicControlCondition(effectiveCondition);

                //条件を作ります。
                logicControlCondition.LogicConditionItems
                    = new List<LogicConditionItemDto>();

                // Items are added in the order of ConditionCollection, so the relationships chain
                // in that same order. An empty collection gives an empty item list.
                foreach (GraphicsVisibilityConditionInfoDto item in visibilityInfo.ConditionCollection)
                {
                    LogicConditionItemDto logicConditionItem = new LogicConditionItemDto();
                    logicConditionItem.Relationship = RelationshipTypeDto.None;

                    // LogicType is nullable. A null value, or any value other than And or Or,
                    // falls to the default branch and gives Relationship None.
                    Models.HMI.LogicTypeDto? LogicType = item.LogicType;
                    switch (LogicType)
                    {
                        case Models.HMI.LogicTypeDto.And:
                            {
                                logicConditionItem.Relationship = RelationshipTypeDto.And;
                                break;
                            }
                        case Models.HMI.LogicTypeDto.Or:
                            {
                                logicConditionItem.Relationship = RelationshipTypeDto.Or;
                                break;
                            }
                        default:
                            {
                                logicConditionItem.Relationship = RelationshipTypeDto.None;
                                break;
                            }
                    }

                    // Bit is the fallback. Address types other than Bit and Word keep it.
                    logicConditionItem.LogicConditionType = LogicConditionTypeDto.Bit;
                    Models.HMI.AddressTypeDto addrType = GetVisibilityConditionModel(item);
                    if (addrType == Models.HMI.AddressTypeDto.Bit)
                    {
                        logicConditionItem.LogicConditionType = LogicConditionTypeDto.Bit;
                    }
                    else if (addrType == Models.HMI.AddressTypeDto.Word)
                    {
                        logicConditionItem.LogicConditionType = LogicConditionTypeDto.Word;
                    }

                    // Both the bit and the word condition are always built, whatever the address
                    // type, so each item carries both parts. An item with no address keeps an
                    // empty AddressDto.
                    logicConditionItem.BitCondition = new BitLogicConditionDto();
                    logicConditionItem.BitCondition.Address = new AddressDto();
                    var bitAddress = GetVisibilityBitAddressInfo(item);
                    if (bitAddress != null)
                    {
                        SetBitLogicAddress(logicConditionItem.BitCondition, ToNewAddress2(bitAddress));
                    }
                    // The status is Off unless the item reports the condition as on.
                    logicConditionItem.BitCondition.BitStatus = BitStatusTypeDto.Off;
                    if (IsConditionOn(item))
                    {
                        logicConditionItem.BitCondition.BitStatus = BitStatusTypeDto.On;
                    }

                    logicConditionItem.WordCondition = new WordLogicConditionDto();
                    // An empty address is set first, so the word condition has an address even
                    // when the item has none.
                    SetWordLogicAddress(logicConditionItem.WordCondition, new AddressDto());
                    var wordAddress = GetWordAddressInfo(item);
                    if (wordAddress != null)
                    {
                        SetWordLogicAddress(logicConditionItem.WordCondition, ToNewAddress2(wordAddress));
                    }
                    // This empty word condition is kept only when the item has no condition value.
                    // Otherwise it is replaced below.
                    SetWordLogicCondition(logicConditionItem.WordCondition, new FenviDor.Components.Common.WordConditionDto());

                    var conditionValue = GetConditionValue(item);
                    if (conditionValue != null)
                    {
                        // A missing A or B operand is replaced with a default number before
                        // conversion, so the word condition always gets both operands.
                        if (GetAValue(conditionValue) == null)
                        {
                            SetAValue(conditionValue, CreateDefaultNumber());
                        }
                        if (GetBValue(conditionValue) == null)
                        {
                            SetBValue(conditionValue, CreateDefaultNumber());
                        }
                        SetWordLogicCondition(logicConditionItem.WordCondition, ConvertToWordConditionDto(conditionValue));
                    }

                    logicControlCondition.LogicConditionItems.Add(logicConditionItem);
                }


                // The position, the display settings and the built conditions are combined here
                // and converted to data in a single step.
                FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto info = new FenviDor.Components.Parts.DisplaySettingsWithConditionInfoDto();
                info.GraphicsPosition = graphicsPosition;
                info.DisplaySettingInfo = displaySettingInfo;
                info.SettingsWithoutPosition = displaySettingWithoutPosition;

                return (DisplaySettingsWithoutPositionData)GetDisplaySettingsWithConditionSettings(info.ToData(false));
            }
            catch (Exception ex)
            {
                // Any failure in the conversion is shown to the user, and null is returned in
                // place of the data. Callers must handle a null result.
                ShowMessageBox(GetExceptionMessage(ex));
                return null;
            }
        }

    }
}
