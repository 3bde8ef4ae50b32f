/*
 * Converts stored display-setting data into a `DisplaySettingInfo` that the public-property dialog
 * can edit. The method reads the condition control and maps its effective type to a visibility
 * type. It then copies the user-level, permission and logic flags. Finally it turns each logic
 * condition item into a `GraphicsVisibilityConditionInfoDto` holding bit or word addresses and
 * comparison values. When the condition control, the effective condition, the logic condition or
 * its items are missing, it returns early with only the earlier stages filled.
 */
using FenviDor.Components.Common;
using FenviDor.Components.Common.Condition;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Models.Components.Parts.DisplaySettingsWithoutPosition;
using FenviDor.Models.HMI;
using FenviDor.View;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.GraphicsDesigner.PublicProperty
{
    public partial class PublicPropertyViewModel : DialogScreenBase<PublicPropertyInfo>
    {
        /// <summary>
        /// Always returns the instance created on the next line, filled as far as the data allows,
        /// and never null.
        /// </summary>
        private DisplaySettingInfo BuildDisplaySettingInfo(DisplaySettingsWithoutPositionData data)
        {
            // With no condition control, this instance is returned as created, without visibility
            // info.
            var displaySetting = (DisplaySettingInfo)CreateDisplaySettingInfo();

            if (GetConditionControl(data) == null)
                return displaySetting;

            // 表示・有効の種類
            var effectiveType = GetEffectiveType(GetConditionControl(data));
            // Effective types other than `Visible` and `Enable` leave the visibility type as
            // created.
            if (effectiveType == EffectiveType.Visible)
                SetVisibilityType(displaySetting, VisibilityType.Visible);
            else if (effectiveType == EffectiveType.Enable)
                SetVisibilityType(displaySetting, VisibilityType.Enable);

            // Visibility info is created only when absent, so the visibility read below has an
            // object to write into.
            if (GetDisplayVisibilityInfo(displaySetting) == null)
                SetVisibilityInfo(displaySetting, CreateGraphicsVisibilityInfo());

            var condition = GetEffectiveCondition(GetConditionControl(data));
            // Without an effective condition, the visibility type and info are set but the flags,
            // levels and conditions keep their created values.
            if (condition == null)
                return displaySetting;

            var visibility = GetDisplayVisibilityInfo(displaySetting);

            // These three flags are copied directly from the condition; the level and permission
            // values below are filled whether or not their flags are set.
            SetVisibilityControlUserLevel(visibility, GetIsUserLevel(condition));
            SetVisibilityControlUserPermission(visibility, GetIsUserPermission(condition));
            SetVisibilityControlLogic(visibility, GetIsLogicControl(condition));

            // ユーザーレベル
            if (GetUserLevelCondition(condition) != null)
                SetMinEnableLevel(visibility, ((UserLevelConditionData)GetUserLevelCondition(condition)).MinLevel.Value);
            else
                SetMinEnableLevel(visibility, 0);

            // ユーザー権限
            if (GetUserPermissionCondition(condition) != null)
                SetSelectedPermission(visibility, ((UserPermissionConditionData)GetUserPermissionCondition(condition)).PermissionId.Value);
            else
                SetSelectedPermission(visibility, 0);

            // Ensures a collection exists, so the early returns below leave an existing or empty
            // collection rather than null.
            if (GetConditionCollection(visibility) == null)
                SetConditionCollection(visibility, CreateGraphicsVisibilityConditionCollection());

            // No logic condition, or an empty item list, keeps the current collection untouched
            // instead of replacing it.
            var logicCondition = GetLogicControlCondition(condition);
            if (logicCondition == null)
                return displaySetting;

            if (!((IEnumerable<LogicConditionItemData>)GetLogicConditionItems(logicCondition)).Any())
                return displaySetting;

            // Holds one DTO per item in `SaveTo` order. For example, items [None/Bit On, And/Word]
            // yield two DTOs: the first has a null `LogicType` and `IsConditionOn` true, the
            // second has `LogicType` And and word model.
            var conditions = new List<GraphicsVisibilityConditionInfoDto>();

            // すべての条件を追加
            foreach (LogicConditionItemDto item in ((LogicConditionItemDataList)GetLogicConditionItems(logicCondition)).SaveTo())
            {
                var conditionInfo = new GraphicsVisibilityConditionInfoDto();

                // Relation values not listed here leave `LogicType` unassigned.
                switch (GetLogicRelation(item))
                {
                    case RelationshipTypeDto.And:
                        conditionInfo.LogicType = LogicTypeDto.And;
                        break;

                    case RelationshipTypeDto.Or:
                        conditionInfo.LogicType = LogicTypeDto.Or;
                        break;

                    case RelationshipTypeDto.None:
                        conditionInfo.LogicType = null;
                        break;
                }

                // Every item gets both a bit and a word address plus an empty word condition
                // value, so the branch not taken still carries placeholders typed Bit and Word.
                SetBitAddressInfo(conditionInfo, new AddressInfoDto());
                SetAddressType(GetVisibilityBitAddressInfo(conditionInfo), AddressTypeDto.Bit);
                SetWordAddressInfo(conditionInfo, new AddressInfoDto());
                SetAddressType(GetWordAddressInfo(conditionInfo), AddressTypeDto.Word);
                SetConditionValue(conditionInfo, new WordConditionInfoDto());

                var logicConditionType = GetLogicCondition(item);

                // ビットの場合
                if (logicConditionType == LogicConditionTypeDto.Bit)
                {
                    // Only the bit address is replaced; the word placeholder and empty condition
                    // value stay on the DTO.
                    SetConditionModel(conditionInfo, AddressTypeDto.Bit);
                    SetBitAddressInfo(conditionInfo, BuildAddressInfo((AddressDto)GetBitLogicAddress(GetLogicBitLogic(item))));

                    var bitStatus = GetBitStatus(GetLogicBitLogic(item));
                    // Bit states other than `On` or `Off` leave `IsConditionOn` unassigned.
                    if (bitStatus == BitStatusTypeDto.On)
                        SetIsConditionOn(conditionInfo, true);
                    else if (bitStatus == BitStatusTypeDto.Off)
                        SetIsConditionOn(conditionInfo, false);
                }
                // ワードの場合
                else if (logicConditionType == LogicConditionTypeDto.Word)
                {
                    SetConditionModel(conditionInfo, AddressTypeDto.Word);

                    var wordLogic = GetLogicWordLogic(item);
                    // A null word logic leaves the word placeholder address and an empty condition
                    // value.
                    if (wordLogic != null)
                    {
                        SetWordAddressInfo(conditionInfo, BuildAddressInfo((AddressDto)GetWordLogicAddress(wordLogic)));

                        var wordCondition = GetWordCondition(wordLogic);
                        // Without a word condition, the comparators, relationship and A/B values
                        // stay at their empty defaults.
                        if (wordCondition != null)
                        {
                            var conditionValue = GetConditionValue(conditionInfo);

                            // Both comparators and their relationship are copied as-is, with no
                            // mapping.
                            SetComparatorA(conditionValue, GetComparatorA(wordCondition));
                            SetComparatorB(conditionValue, GetComparatorB(wordCondition));
                            SetRelationshipAB(conditionValue, GetRelationship(wordCondition));

                            // A値
                            SetAValue(conditionValue, CreateDefaultNumber());
                            // A always starts as a default number, which stays when `VariableA` is
                            // null or its type is neither `Constant` nor `Variable`.
                            if (GetVariableA(wordCondition) != null)
                            {
                                var variableType = GetVariableType(GetVariableA(wordCondition));
                                if (variableType == VariableTypeDto.Constant)
                                {
                                    SetNumberType(GetAValue(conditionValue), NumberTypeDto.Constant);
                                    // The constant is stored as a double through
                                    // `ConvertToDouble`.
                                    SetNumberConstant(GetAValue(conditionValue), ConvertToDouble(GetVariableConstant(GetVariableA(wordCondition))));
                                }
                                else if (variableType == VariableTypeDto.Variable)
                                {
                                    SetNumberType(GetAValue(conditionValue), NumberTypeDto.Variable);
                                    // A variable operand stores an address rebuilt through
                                    // `BuildAddressInfo`, not a value.
                                    SetNumberVariable(GetAValue(conditionValue), BuildAddressInfo((AddressDto)GetVariable(GetVariableA(wordCondition))));
                                }
                            }

                            // B値
                            SetBValue(conditionValue, CreateDefaultNumber());
                            // B follows the same rules as A, starting from its own default number.
                            if (GetVariableB(wordCondition) != null)
                            {
                                var variableType = GetVariableType(GetVariableB(wordCondition));
                                if (variableType == VariableTypeDto.Constant)
                                {
                                    SetNumberType(GetBValue(conditionValue), NumberTypeDto.Constant);
                                    SetNumberConstant(GetBValue(conditionValue), ConvertToDouble(GetVariableConstant(GetVariableB(wordCondition))));
                                }
                                else if (variableType == VariableTypeDto.Variable)
                                {
                                    SetNumberType(GetBValue(conditionValue), NumberTypeDto.Variable);
                                    SetNumberVariable(GetBValue(conditionValue), BuildAddressInfo((AddressDto)GetVariable(GetVariableB(wordCondition))));
                                }
                            }
                        }
                    }
                }

                // 追加
                conditions.Add(conditionInfo);
            }

            // Replaces the whole collection with the built list, discarding any conditions it held
            // before.
            SetConditionCollection(visibility, GraphicsVisibilityConditionCollection.FetchAsChild(conditions));

            return displaySetting;
        }
    }
}
