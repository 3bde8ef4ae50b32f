/*
 * Turns a word-switch action's settings into one ActionItem for its selected function type.
 * BuildWordInstruction reads the usage's FuncType and hands the same action and context to one
 * builder per type. Each builder casts the action to its data classes and gets a BuildServices
 * from the build context. It then starts Flags from a base value, ORs in bits for the chosen mode,
 * fills the Operands slots through InstructionFactory and sets Address through AddressResolver.
 * Every value the builders create and the address they resolve take the same four service values:
 * Handle, Tag, Option and Flag.
 */
using System;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Encoding;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;

namespace SwitchWordActions
{
    internal static class SwitchWordTranslator
    {
        /// <summary>
        /// Both parameters are typed as object, so a wrong argument fails with InvalidCastException
        /// at the casts rather than at compile time.
        /// </summary>
        public static ActionItem BuildWordInstruction(this object action, object context)
        {
            var usage = (WordSwitchActionUsageData)((WordSwitchActionData)action).Usage;
            switch (usage.FuncType)
            {
                case SwitchWordFuncType.AddressSetFun:
                    return BuildStringConstSet(action, context);
                case SwitchWordFuncType.AutoCaculateAddressDataSetFun:
                    return BuildManualAddressSet(action, context);
                case SwitchWordFuncType.BitOperationFun:
                    return BuildBitwise(action, context);
                case SwitchWordFuncType.ConstSetFun:
                    return BuildDataWord(action, context);
                case SwitchWordFuncType.MacroFun:
                    return BuildLoopAutoCalc(action, context);
                case SwitchWordFuncType.ManualCaculateAddressDataSetFun:
                    return BuildManualAutoCalc(action, context);
                case SwitchWordFuncType.LogicOperationFun:
                    return BuildLogic(action, context);
                case SwitchWordFuncType.ReadOnlyFun:
                    return BuildLoopAddressSet(action, context);
            }

            // Reached only when FuncType matches none of the eight cases; the message carries the
            // unmatched value.
            throw new InvalidOperationException("SwitchWordFuncType数据异常" + usage.FuncType.ToString());
        }

        private static ActionItem BuildStringConstSet(object action, object context)
        {
            var data = (WordSwitchActionData)action;
            var constSet = (ConstSetOperationData)((WordSwitchActionUsageData)data.Usage).ConstSet;
            var encoding = (EncodingData)constSet.Encoding;
            var services = GetServices(context);

            // Base 0x101 is the same flag value BuildDataWord uses, but here the operand is always
            // built as DataType.String.
            var item = new ActionItem { Flags = 0x101u };
            // This is the only call that passes the constant's own IsUnicode and byte-swap
            // settings; CreateValue always passes false for both.
            item.Operands[0] = InstructionFactory.Create(constSet.ConstSet, DataType.String, services.Handle, services.Tag, services.Option, services.Flag, encoding.IsUnicode, encoding.IsExchangedHighAndLowBit);
            item.Address = ResolveAddress(data, services);
            return item;
        }

        private static ActionItem BuildManualAddressSet(object action, object context)
        {
            var data = (WordSwitchActionData)action;
            var usage = (WordSwitchActionUsageData)data.Usage;
            var services = GetServices(context);

            // 0x103 | 0x10000 gives 0x10103, the same flags BuildManualAutoCalc starts from;
            // BuildLoopAddressSet and BuildLoopAutoCalc use 0x20000 instead.
            var item = new ActionItem { Flags = 0x103u };
            item.Flags |= 0x10000u;
            var dataType = ((AddressData)data.Address).DataType;
            // With no DataType on the address, no operands are built and no direction bit is set,
            // but Address is still resolved.
            if (dataType.HasValue)
            {
                FillManualSlots(usage.ManualCaculate, item, dataType.Value, services);
            }
            item.Address = ResolveAddress(data, services);
            return item;
        }

        /// <summary>
        /// Same shape as BuildManualAddressSet, but with the 0x20000 bit and FillLoopSlots, which
        /// gives a different slot arrangement.
        /// </summary>
        private static ActionItem BuildLoopAddressSet(object action, object context)
        {
            var data = (WordSwitchActionData)action;
            var usage = (WordSwitchActionUsageData)data.Usage;
            var services = GetServices(context);

            var item = new ActionItem { Flags = 0x103u };
            item.Flags |= 0x20000u;
            var dataType = ((AddressData)data.Address).DataType;
            if (dataType.HasValue)
            {
                FillLoopSlots(usage.ManualCaculate, item, dataType.Value, services);
            }
            item.Address = ResolveAddress(data, services);
            return item;
        }

        private static ActionItem BuildBitwise(object action, object context)
        {
            var data = (WordSwitchActionData)action;
            var bitCalc = (BitCaculateOperationData)((WordSwitchActionUsageData)data.Usage).BitCaculate;
            var services = GetServices(context);

            var item = new ActionItem { Flags = 0x102u };
            var mode = bitCalc.BitwiseMode;
            // A mode other than BitOR or BitAND leaves Flags at 0x102 with no mode bit.
            if (mode == SwitchBitwiseMode.BitOR)
            {
                item.Flags |= 0x10000u;
            }
            else if (mode == SwitchBitwiseMode.BitAND)
            {
                item.Flags |= 0x20000u;
            }
            // The bitwise digit is boxed directly and does not go through InstructionFactory, so
            // it gets no DataType conversion.
            item.Operands[0] = ValueBoxer.Box(bitCalc.BitwiseDigit);
            item.Address = ResolveAddress(data, services);
            return item;
        }

        public static ActionItem BuildDataWord(this object action, object context)
        {
            var data = (WordSwitchActionData)action;
            var usage = (WordSwitchActionUsageData)data.Usage;
            var services = GetServices(context);

            // Address is set here before the operand; if DataType is null the item keeps its flags
            // and address but Operands[0] stays unset.
            var item = new ActionItem { Flags = 0x101u, Address = ResolveAddress(data, services) };
            var dataType = ((AddressData)data.Address).DataType;
            if (dataType.HasValue)
            {
                item.Operands[0] = CreateValue(((ConstSetOperationData)usage.ConstSet).ConstSet, dataType.Value, services);
            }
            return item;
        }

        private static ActionItem BuildLoopAutoCalc(object action, object context)
        {
            var data = (WordSwitchActionData)action;
            var autoCalc = (AutoCaculateOperationData)((WordSwitchActionUsageData)data.Usage).AutoCaculate;
            var services = GetServices(context);

            var item = new ActionItem { Flags = 0x103u };
            item.Flags |= 0x20000u;
            // ImmediatelyAfterAction sets bit 0x100000 and also forces LagTime to 0 below, so the
            // two always agree.
            if (autoCalc.ImmediatelyAfterAction)
            {
                item.Flags |= 0x100000u;
            }
            var dataType = ((AddressData)data.Address).DataType;
            if (dataType.HasValue)
            {
                FillLoopSlots(autoCalc.ManualCaculate, item, dataType.Value, services);
            }
            // Convert.ToUInt32 throws OverflowException for a numeric value outside the unsigned
            // 32-bit range, for example a negative lag.
            item.LagTime = autoCalc.ImmediatelyAfterAction ? 0u : Convert.ToUInt32(autoCalc.LagTime);
            item.ExecutionTime = Convert.ToUInt32(autoCalc.ExecutionTime);
            item.Address = ResolveAddress(data, services);
            return item;
        }

        /// <summary>
        /// Mirrors BuildLoopAutoCalc except for the 0x10000 bit and the use of FillManualSlots.
        /// </summary>
        private static ActionItem BuildManualAutoCalc(object action, object context)
        {
            var data = (WordSwitchActionData)action;
            var autoCalc = (AutoCaculateOperationData)((WordSwitchActionUsageData)data.Usage).AutoCaculate;
            var services = GetServices(context);

            var item = new ActionItem { Flags = 0x103u };
            item.Flags |= 0x10000u;
            if (autoCalc.ImmediatelyAfterAction)
            {
                item.Flags |= 0x100000u;
            }
            var dataType = ((AddressData)data.Address).DataType;
            if (dataType.HasValue)
            {
                FillManualSlots(autoCalc.ManualCaculate, item, dataType.Value, services);
            }
            item.LagTime = autoCalc.ImmediatelyAfterAction ? 0u : Convert.ToUInt32(autoCalc.LagTime);
            item.ExecutionTime = Convert.ToUInt32(autoCalc.ExecutionTime);
            item.Address = ResolveAddress(data, services);
            return item;
        }

        private static ActionItem BuildLogic(object action, object context)
        {
            var data = (WordSwitchActionData)action;
            var logicCalc = (LogicCaculateOperationData)((WordSwitchActionUsageData)data.Usage).LogicCaculate;
            var services = GetServices(context);

            var item = new ActionItem { Flags = 0x103u };
            // The low bits stay 0x103; And, Or, Xor and Not add 0x30000 to 0x60000, and any other
            // mode adds nothing.
            switch (logicCalc.LogicMode)
            {
                case SwitchLogicMode.And:
                    item.Flags |= 0x30000u;
                    break;
                case SwitchLogicMode.Or:
                    item.Flags |= 0x40000u;
                    break;
                case SwitchLogicMode.Xor:
                    item.Flags |= 0x50000u;
                    break;
                case SwitchLogicMode.Not:
                    item.Flags |= 0x60000u;
                    break;
            }

            // Not takes no second value, so it gets no operand; the other modes need a DataType to
            // build one.
            if (logicCalc.LogicMode != SwitchLogicMode.Not)
            {
                var dataType = ((AddressData)data.Address).DataType;
                if (dataType.HasValue)
                {
                    item.Operands[0] = CreateValue(logicCalc.LogicData, dataType.Value, services);
                }
            }
            item.Address = ResolveAddress(data, services);
            return item;
        }

        /// <summary>
        /// Slot 0 is the pulse width, slot 1 the lower limit and slot 2 the upper limit.
        /// </summary>
        private static void FillManualSlots(object manualCalc, ActionItem item, DataType dataType, BuildServices services)
        {
            var manual = (ManualCaculateOperationData)manualCalc;
            // Increase and Decrease each set their own direction bit (0x200000 or 0x400000) and
            // fill the lower limit; any other direction sets no bit and leaves slot 1 unset.
            if (manual.LoopDirection == LoopDirectionType.Increase)
            {
                item.Flags |= 0x200000u;
                item.Operands[1] = CreateValue(manual.LowerLimit, dataType, services);
            }
            else if (manual.LoopDirection == LoopDirectionType.Decrease)
            {
                item.Flags |= 0x400000u;
                item.Operands[1] = CreateValue(manual.LowerLimit, dataType, services);
            }
            // The pulse width and upper limit are filled whatever the direction.
            item.Operands[0] = CreateValue(manual.PluseWith, dataType, services);
            item.Operands[2] = CreateValue(manual.UpperLimit, dataType, services);
        }

        /// <summary>
        /// The slot layout matches FillManualSlots, but here the direction check guards the upper
        /// limit in slot 2 and the lower limit is always filled.
        /// </summary>
        private static void FillLoopSlots(object manualCalc, ActionItem item, DataType dataType, BuildServices services)
        {
            var manual = (ManualCaculateOperationData)manualCalc;
            // For example, Decrease yields bit 0x400000 and all three slots, while an unlisted
            // direction leaves Operands[2] unset.
            if (manual.LoopDirection == LoopDirectionType.Increase)
            {
                item.Flags |= 0x200000u;
                item.Operands[2] = CreateValue(manual.UpperLimit, dataType, services);
            }
            else if (manual.LoopDirection == LoopDirectionType.Decrease)
            {
                item.Flags |= 0x400000u;
                item.Operands[2] = CreateValue(manual.UpperLimit, dataType, services);
            }
            item.Operands[0] = CreateValue(manual.PluseWith, dataType, services);
            item.Operands[1] = CreateValue(manual.LowerLimit, dataType, services);
        }

        /// <summary>
        /// Expects the context to be an Options.BuildContext whose Services is a BuildServices;
        /// anything else throws InvalidCastException.
        /// </summary>
        private static BuildServices GetServices(object context)
        {
            return (BuildServices)((Options.BuildContext)context).Services;
        }

        /// <summary>
        /// Uses the same factory as BuildStringConstSet, but with the caller's DataType and both
        /// encoding switches off.
        /// </summary>
        private static object CreateValue(object value, DataType dataType, BuildServices services)
        {
            return InstructionFactory.Create(value, dataType, services.Handle, services.Tag, services.Option, services.Flag, false, false);
        }

        /// <summary>
        /// Every builder calls this to fill Address, using the same service values as the operand
        /// conversions.
        /// </summary>
        private static object ResolveAddress(WordSwitchActionData data, BuildServices services)
        {
            return AddressResolver.Resolve(data.Address, services.Handle, services.Tag, services.Option, services.Flag);
        }
    }
}
