/*
 * Turns a stored display-settings record into the DisplaySettingInfo edited by this dialog. The
 * record is followed from its condition control to the effective condition, and then to the logic
 * condition's items. Along the way the method sets the visibility type, the user-level, permission
 * and logic flags, the minimum level, the selected permission and a list of visibility conditions.
 * Each logic item becomes one GraphicsVisibilityConditionInfoDto holding bit or word address data
 * and, for word items, comparators and A/B operands. When a stage is missing, the method returns
 * the result as filled so far.
 */
using System.Collections.Generic;
using System.Linq;
using FenviDor.Components.Common;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Models.HMI;
using FenviDor.View;

namespace FenviDor.GraphicsDesigner.PublicProperty
{
   public partial class PublicPropertyViewModel:DialogScreenBase<PublicPropertyInfo>
    {
        /// <summary>
        /// Builds a new DisplaySettingInfo and fills it step by step through the class's getter and
        /// setter helpers; the source itself is only read.
        /// </summary>
        private DisplaySettingInfo BuildDisplaySettingInfo(DisplaySettingsWithoutPositionData source)
        {
            var result = (DisplaySettingInfo) CreateDisplaySettingInfo();
            // With no condition control, the result comes back exactly as CreateDisplaySettingInfo
            // made it, and no visibility info is attached.
            if (GetConditionControl(source) == null)
            {
                return result;
            }

            // Condition means the element is shown only when its condition holds. Always
            // means it is always visible. Any other value leaves the visibility type as created.
            switch (GetEffectiveType(GetConditionControl(source)))
            {
                case  EffectiveType.Condition:
                    SetDisplaySettingVisibilityType(result, VisibilityType.Condition);
                    break;
                case EffectiveType.Always:
                    SetDisplaySettingVisibilityType(result, VisibilityType.Always);
                    break;
                
            }

            // The visibility info must exist before the flags are written below, since every later
            // step reads it back through GetVisibilityInfo.
            if (GetVisibilityInfo(result) == null)
            {
                SetDisplaySettingVisibilityInfo(result, CreateVisibilityInfo());
            }

            // Without an effective condition, the result keeps its visibility type and a
            // visibility info with no flags set.
            var condition = GetEffectiveCondition2(GetConditionControl(source));
            if (condition == null)
            {
                return result;
            }

            var visibilityInfo = GetVisibilityInfo(result);
            SetControlUserLevelFlag(visibilityInfo, GetIsUserLevel(condition));
            SetControlUserPermissionFlag(visibilityInfo, GetUserPermissionFlag(condition));
            SetControlLogicFlag(visibilityInfo, GetLogicControlFlag(condition));

            var userLevel = (UserLevelConditionData) GetUserLevelCondition(condition);
            // A missing user-level condition gives a minimum level of 0; otherwise MinLevel.Value
            // is used. Permission follows the same rule on the next lines.
            SetVisibilityMinEnableLevel(visibilityInfo, userLevel == null ? 0 : userLevel.MinLevel.Value);

            var userPermission = (UserPermissionConditionData) GetUserPermissionCondition(condition);
            SetVisibilitySelectedPermission(visibilityInfo, userPermission == null ? 0 : userPermission.PermissionId.Value);

            // Creating the collection here means the early return below still leaves an empty
            // collection rather than null.
            if (GetVisibilityConditionCollection(visibilityInfo) == null)
            {
                SetVisibilityConditionCollection(visibilityInfo, CreateVisibilityConditionCollection());
            }

            var logicCondition = GetLogicControlCondition2(condition);
            // A null logic condition or one with no items ends the method; the flags and levels
            // set above stay in place.
            if (logicCondition == null
                || !((IEnumerable<LogicConditionItemData>) GetLogicConditionItems(logicCondition)).Any())
            {
                return result;
            }

            var items = new List<GraphicsVisibilityConditionInfoDto>();
            // Items are converted with SaveTo and handled in order, so each saved item adds
            // exactly one entry to items.
            foreach (LogicConditionItemDto item in ((LogicConditionItemDataList) GetLogicConditionItems(logicCondition)).SaveTo())
            {
                var dest = new GraphicsVisibilityConditionInfoDto();
                // None clears LogicType to null; any relation not listed leaves LogicType at the
                // DTO's default.
                switch (GetLogicItemRelation(item))
                {
                    case RelationshipTypeDto.None:
                        dest.LogicType = null;
                        break;
                    case RelationshipTypeDto.AND:
                        dest.LogicType = LogicTypeDto.AND;
                        break;
                    case RelationshipTypeDto.OR:
                        dest.LogicType = LogicTypeDto.OR;
                        break;
                }

                // Both address slots and the condition value get defaults typed Bit and Word
                // first, so every entry has all three filled, even though each item replaces at
                // most one address.
                SetVisibilityBitAddressInfo(dest, new AddressInfoDto());
                SetAddressInfoType(GetBitAddressInfo(dest), AddressTypeDto.Bit);
                SetVisibilityWordAddressInfo(dest, new AddressInfoDto());
                SetAddressInfoType(GetVisibilityConditionWordAddress(dest), AddressTypeDto.Word);
                SetVisibilityConditionValue(dest, new WordConditionInfoDto());

                switch (GetLogicItemCondition(item))
                {
                    case LogicConditionTypeDto.Bit:
                        SetVisibilityConditionModel(dest, AddressTypeDto.Bit);
                        SetVisibilityBitAddressInfo(dest, BuildAddressInfo((AddressDto) GetBitLogicAddress(GetBitLogic(item))));
                        // A status other than On or Off leaves IsConditionOn at its default.
                        switch (GetBitLogicStatus(GetBitLogic(item)))
                        {
                            case BitStatusTypeDto.On:
                                SetVisibilityIsConditionOn(dest, true);
                                break;
                            case BitStatusTypeDto.Off:
                                SetVisibilityIsConditionOn(dest, false);
                                break;
                        }
                        break;
                    case LogicConditionTypeDto.Word:
                    {
                        SetVisibilityConditionModel(dest, AddressTypeDto.Word);
                        var wordLogic = GetLogicItemWordLogic(item);
                        // With no word logic, the entry keeps model Word but also keeps the
                        // default word address and condition value.
                        if (wordLogic == null)
                        {
                            break;
                        }

                        SetVisibilityWordAddressInfo(dest, BuildAddressInfo((AddressDto) GetWordLogicAddress(wordLogic)));
                        var wordCondition = GetWordLogicCondition(wordLogic);
                        if (wordCondition == null)
                        {
                            break;
                        }

                        var conditionValue = GetVisibilityConditionValue(dest);
                        SetWordConditionInfoComparatorA(conditionValue, GetWordConditionComparatorA(wordCondition));
                        SetWordConditionInfoComparatorB(conditionValue, GetWordConditionComparatorB(wordCondition));
                        SetWordConditionRelationshipAB(conditionValue, GetWordConditionRelationship(wordCondition));

                        // Operand A starts as the default number info and stays that way when
                        // variableA is null or of an unlisted type. For example, a Constant
                        // variable sets the type to Constant and stores its constant converted to
                        // double, while a Variable stores a built address instead.
                        SetWordConditionAValue(conditionValue, CreateDefaultNumberInfo());
                        var variableA = GetWordConditionVariableA(wordCondition);
                        if (variableA != null)
                        {
                            switch (GetVariableType(variableA))
                            {
                                case VariableTypeDto.Constant:
                                    SetNumberInfoType(GetWordConditionAValue(conditionValue), NumberTypeDto.Constant);
                                    SetNumberInfoConstant(GetWordConditionAValue(conditionValue), ConvertToDouble(GetVariableConstant(variableA)));
                                    break;
                                case VariableTypeDto.Variable:
                                    SetNumberInfoType(GetWordConditionAValue(conditionValue), NumberTypeDto.Variable);
                                    SetNumberInfoVariable(GetWordConditionAValue(conditionValue), BuildAddressInfo((AddressDto) GetVariable(variableA)));
                                    break;
                            }
                        }

                        // Operand B follows the same defaulting and mapping as operand A.
                        SetWordConditionBValue(conditionValue, CreateDefaultNumberInfo());
                        var variableB = GetWordConditionVariableB(wordCondition);
                        if (variableB != null)
                        {
                            switch (GetVariableType(variableB))
                            {
                                case VariableTypeDto.Constant:
                                    SetNumberInfoType(GetWordConditionBValue(conditionValue), NumberTypeDto.Constant);
                                    SetNumberInfoConstant(GetWordConditionBValue(conditionValue), ConvertToDouble(GetVariableConstant(variableB)));
                                    break;
                                case VariableTypeDto.Variable:
                                    SetNumberInfoType(GetWordConditionBValue(conditionValue), NumberTypeDto.Variable);
                                    SetNumberInfoVariable(GetWordConditionBValue(conditionValue), BuildAddressInfo((AddressDto) GetVariable(variableB)));
                                    break;
                            }
                        }
                        break;
                    }
                }

                // Every item is added, including one whose condition type matched neither case;
                // that entry has its default addresses and no condition model set.
                items.Add(dest);
            }

            // Replaces the collection created earlier with a child collection built from the
            // mapped entries, in source order.
            SetVisibilityConditionCollection(visibilityInfo, GraphicsVisibilityConditionCollection.FetchAsChild(items));
            return result;
        }
    }
}
