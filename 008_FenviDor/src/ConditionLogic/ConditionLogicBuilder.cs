/*
 * Builds CondLogic records from two kinds of condition settings: graphics condition models and
 * logic condition items. Each public builder casts its untyped item to the model it expects and
 * ORs a relation flag into _flag. It then branches on bit or word. The bit path ORs another flag,
 * takes _x from RegisterCompiler.BuildAddressValue and sets _a to 1 or 0 in the address's data
 * type. The word path hands the comparison to WordConditionCompiler. The five trailing object
 * arguments are passed through untouched to those compilers.
 */
using System;
using AddressCompiler;
using ConditionApplying;
using Torvoto.Encoding.Conversion;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;

namespace ConditionLogic
{
    /// <summary>
    /// The builders are extensions on object, so callers can write item.BuildGraphicsCondition(...)
    /// on an untyped item; the cast inside throws InvalidCastException when the item is the wrong
    /// type.
    /// </summary>
    internal static class ConditionLogicBuilder
    {
        public static CondLogic BuildGraphicsCondition(
            this object item,
            object appInformation,
            object address,
            object dataGetter,
            object converJudgeContainsAddress,
            object settings)
        {
            // A null item passes the cast, but reading LogicType on it then throws
            // NullReferenceException.
            GraphicsConditionSettingModel model = (GraphicsConditionSettingModel)item;
            CondLogic condLogic = new CondLogic();

            // Only OR gets 8; every other LogicType value gets 4.
            if (model.LogicType == LogicType.OR)
            {
                condLogic._flag |= 8u;
            }
            else
            {
                condLogic._flag |= 4u;
            }

            // An AddressType other than Bit or Word returns a record whose only content is the
            // relation flag, with _x and _a left at their defaults.
            switch (model.ConditionModel)
            {
                case AddressType.Bit:
                    ApplyGraphicsBitCondition(model, condLogic, appInformation, address, dataGetter, converJudgeContainsAddress, settings);
                    break;
                case AddressType.Word:
                    // _x is set here before ApplyWordCondition fills the rest of condLogic from
                    // ConditionValue, using the word address's DataType.
                    condLogic._x = RegisterCompiler.BuildAddressValue(model.WordAddressInfo, appInformation, address, dataGetter, converJudgeContainsAddress, settings);
                    WordConditionCompiler.ApplyWordCondition(model.ConditionValue, condLogic, model.WordAddressInfo.DataType, appInformation, address, dataGetter, converJudgeContainsAddress, settings);
                    break;
            }
            return condLogic;
        }

        private static void ApplyGraphicsBitCondition(
            GraphicsConditionSettingModel item,
            CondLogic condLogic,
            object appInformation,
            object address,
            object dataGetter,
            object converJudgeContainsAddress,
            object settings)
        {
            // ORed rather than assigned, so the 4 or 8 relation bit set by the caller survives;
            // 1280 is 0x500 and shares no bits with either.
            condLogic._flag |= 1280u;
            condLogic._x = RegisterCompiler.BuildAddressValue(item.BitAddressInfo, appInformation, address, dataGetter, converJudgeContainsAddress, settings);

            // There is no default branch, so a data type not listed here leaves _a unset while _x
            // and the flags are still filled. For example, IsConditionOn true on a Float address
            // stores 1.0f, and false on a UInt32 address stores 0u.
            switch (item.BitAddressInfo.DataType)
            {
                case DataType.UInt16:
                case DataType.BCD16:
                    condLogic._a = VarFactory.UShortToVar(Convert.ToUInt16(item.IsConditionOn ? 1 : 0));
                    break;
                case DataType.Int16:
                case DataType.Binary:
                    condLogic._a = VarFactory.ShortToVar(Convert.ToInt16(item.IsConditionOn ? 1 : 0));
                    break;
                case DataType.UInt32:
                case DataType.BCD32:
                    condLogic._a = VarFactory.UIntToVar(Convert.ToUInt32(item.IsConditionOn ? 1 : 0));
                    break;
                case DataType.Int32:
                    condLogic._a = VarFactory.IntToVar(Convert.ToInt32(item.IsConditionOn ? 1 : 0));
                    break;
                case DataType.Float:
                    condLogic._a = VarFactory.FloatToVar(Convert.ToSingle(item.IsConditionOn ? 1 : 0));
                    break;
                case DataType.Double:
                    condLogic._a = VarFactory.DoubleToVar(Convert.ToDouble(item.IsConditionOn ? 1 : 0));
                    break;
            }
        }

        public static CondLogic BuildLogicCondition(
            this object item,
            object appInformation,
            object address,
            object dataGetter,
            object converJudgeContainsAddress,
            object settings)
        {
            LogicConditionItemData logicItem = (LogicConditionItemData)item;
            CondLogic result = new CondLogic();

            // A relation that is neither AND nor OR falls through to 4, the same flag as AND.
            if (logicItem.LogicRelation == RelationshipType.AND)
            {
                result._flag |= 4u;
            }
            else if (logicItem.LogicRelation == RelationshipType.OR)
            {
                result._flag |= 8u;
            }
            else
            {
                result._flag |= 4u;
            }

            switch (logicItem.LogicCondition)
            {
                case LogicConditionType.Bit:
                    ApplyBitCondition(logicItem, result, appInformation, address, dataGetter, converJudgeContainsAddress, settings);
                    break;
                case LogicConditionType.Word:
                    // When WordLogic is null, _x is null and the word condition below is skipped,
                    // leaving only the relation flag.
                    result._x = logicItem.WordLogic == null
                        ? null
                        : RegisterCompiler.BuildAddressValue(logicItem.WordLogic.Address, appInformation, address, dataGetter, converJudgeContainsAddress, settings, false);
                    if (logicItem.WordLogic != null)
                    {
                        WordLogicConditionData wordLogic = logicItem.WordLogic;
                        // An address with no DataType is compiled as Int32.
                        DataType? dataType = wordLogic.Address.DataType;
                        WordConditionCompiler.ApplyWordConditionData(wordLogic.WordCondition, result, dataType ?? DataType.Int32, appInformation, address, dataGetter, converJudgeContainsAddress, settings);
                    }
                    break;
            }
            return result;
        }

        private static void ApplyBitCondition(
            LogicConditionItemData item,
            CondLogic condLogic,
            object appInformation,
            object address,
            object dataGetter,
            object converJudgeContainsAddress,
            object settings)
        {
            // The flag is set before the null check, so a missing BitLogic still returns a record
            // marked as a bit condition, with no _x or _a.
            condLogic._flag |= 1280u;

            BitLogicConditionData bitLogic = item.BitLogic;
            if (bitLogic == null)
            {
                return;
            }

            // The trailing false is passed here and in the word branch, but not by the graphics
            // builder.
            condLogic._x = RegisterCompiler.BuildAddressValue(bitLogic.Address, appInformation, address, dataGetter, converJudgeContainsAddress, settings, false);

            // Unlike the graphics path, the default branch means every data type gets a compare
            // value. For example, On with a Double address stores 1.0, and Off with a BCD16
            // address stores 0.
            switch (bitLogic.Address.DataType)
            {
                case DataType.Int32:
                    // Convert turns true into 1 and false into 0, so On stores 1 and anything
                    // else stores 0, for example 1.0f for a Float address.
                    condLogic._a = VarFactory.IntToVar(Convert.ToInt32(bitLogic.BitStatus == BitStatusType.On));
                    break;
                case DataType.Double:
                    condLogic._a = VarFactory.DoubleToVar(Convert.ToDouble(bitLogic.BitStatus == BitStatusType.On));
                    break;
                case DataType.Float:
                    condLogic._a = VarFactory.FloatToVar(Convert.ToSingle(bitLogic.BitStatus == BitStatusType.On));
                    break;
                case DataType.UInt16:
                case DataType.BCD16:
                    condLogic._a = VarFactory.UShortToVar(Convert.ToUInt16(bitLogic.BitStatus == BitStatusType.On));
                    break;
                case DataType.UInt32:
                case DataType.BCD32:
                    condLogic._a = VarFactory.UIntToVar(Convert.ToUInt32(bitLogic.BitStatus == BitStatusType.On));
                    break;
                case DataType.Int16:
                // Int16 and any unlisted type, including Binary, store the flag as a short.
                default:
                    condLogic._a = VarFactory.ShortToVar(Convert.ToInt16(bitLogic.BitStatus == BitStatusType.On));
                    break;
            }
        }
    }
}
