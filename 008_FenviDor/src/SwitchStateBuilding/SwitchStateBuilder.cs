/*
 * Builds one switch-state record (StateItm) from a StateModel, combining flag bits for blink and
 * shadow, the blink rate, the shadow data and a CondLogic that decides when the state applies.
 * BuildStateItem is the entry point. It calls BuildRegisterLogic, which picks one of three Apply
 * methods based on the register type. Each Apply method resolves the address into the compared
 * variable _x through CreateVariable, using services taken from the build context. It then writes
 * the operator code into bits 8 and up of _flag and the compare operands into the CondLogic.
 */
using System;
using AddressCompiler;
using BuildContexts;
using BuildServices;
using ConditionApplying;
using Torvoto.Encoding.Conversion;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.Indicator;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.State;
using ShadowBuildHelpers;

namespace SwitchStateBuilding
{
    internal static class SwitchStateBuilder
    {
        #region Switch

        /// <summary>
        /// Flag bits start at zero and are ORed in. For example, a Picture blink with shadow
        /// effects gives 2 | 4 = 6, while None without shadow leaves 0. An unlisted BlinkType
        /// throws InvalidOperationException before any condition is built.
        /// </summary>
        public static StateItm BuildStateItem(this StateModel stateModel, AddressModel address, GraphStateModel graph, IBuildContext context)
        {
            StateItm stateItem = new StateItm();

            //闪烁
            switch (stateModel.BlinkType)
            {
                case BlinkType.None:
                    //不闪烁，不写标志位
                    break;
                case BlinkType.Text:
                    // The flag bits are independent and are ORed together. Bit 1 means text
                    // blink, 2 means picture blink, and 4 means shadow, so only one blink bit is
                    // ever set.
                    stateItem._flag |= 1u;
                    break;
                case BlinkType.Picture:
                    stateItem._flag |= 2u;
                    break;
                default:
                    throw new InvalidOperationException("闪烁类型异常:" + stateModel.BlinkType.ToString());
            }

            //阴影
            if (graph != null && graph.UseShadowEffects)
            {
                stateItem._flag |= 4u;
            }

            //条件
            stateItem._logic = BuildRegisterLogic(stateModel, address, context);
            // Convert.ToUInt32 throws OverflowException when BlinkRate is a negative number.
            stateItem._flshTm = Convert.ToUInt32(stateModel.BlinkRate);
            stateItem._shd = ShadowBuildHelpers2.BuildShadow(graph, context);

            return stateItem;
        }

        #region ConditionFunc

        /// <summary>
        /// Returns a fresh CondLogic that exactly one Apply method fills in. An unlisted register
        /// type throws instead of returning an empty condition.
        /// </summary>
        private static CondLogic BuildRegisterLogic(this StateModel stateModel, AddressModel address, IBuildContext context)
        {
            CondLogic regExp = new CondLogic();
            // Each register type maps to one condition builder: BitRegister uses a typed 1/0 compare,
            // WordRegister uses a bit or range compare, and MultiBitCombine uses a 32-bit range compare.
            switch (stateModel.RegisterType)
            {
                case RegisterControlType.BitRegister:
                    ApplyDataTypeCondition(stateModel, address, context, regExp);
                    break;
                case RegisterControlType.WordRegister:
                    ApplyBitStateCondition(stateModel, address, context, regExp);
                    break;
                case RegisterControlType.MultiBitCombine:
                    ApplyRegisterCondition(stateModel, address, context, regExp);
                    break;
                default:
                    throw new InvalidOperationException("寄存器类型异常:" + stateModel.RegisterType.ToString());
            }

            return regExp;
        }
        #endregion

        #region Transfer function

        /// <summary>
        /// Shared by all three Apply methods, which store the result as cond._x. It resolves the
        /// address through RegisterCompiler using six services from the container.
        /// </summary>
        private static Var CreateVariable(AddressModel address, HmiServiceContainer services)
        {
            return RegisterCompiler.BuildAddressValue(address, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
        }

        /// <summary>
        /// Ignores ConditionType and always compares as a range.
        /// MultiBitCombineDataType.UnsignedNum selects UInt32, and every other value selects Int32,
        /// so the range bounds are read as 32-bit values.
        /// </summary>
        private static void ApplyRegisterCondition(StateModel stateModel, AddressModel address, IBuildContext context, CondLogic cond)
        {
            HmiServiceContainer services = context.Services;

            cond._x = CreateVariable(address, services);
            WordConditionCompiler.ApplyWordCondition(stateModel.RangeConditionInfo, cond, address.MultiBitCombineDataType == MultiBitCombineDataType.UnsignedNum ? DataType.UInt32 : DataType.Int32, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
        }

        /// <summary>
        /// Handles WordRegister states. A Range condition compares using the address's own
        /// DataType, while a Bit condition tests a single bit of the word.
        /// </summary>
        private static void ApplyBitStateCondition(StateModel stateModel, AddressModel address, IBuildContext context, CondLogic cond)
        {
            HmiServiceContainer services = context.Services;

            cond._x = CreateVariable(address, services);
            switch (stateModel.ConditionType)
            {
                case StateConditionType.Range:
                    WordConditionCompiler.ApplyWordCondition(stateModel.RangeConditionInfo, cond, address.DataType, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                    break;
                case StateConditionType.Bit:
                    IndicatorBitConditionModel bitConditionModel = stateModel.BitConditionInfo;
                    // The operator code sits in bits 8 and up of the flag: 7 when the state
                    // matches a set bit, 8 when it matches a cleared bit. For example BitState
                    // true gives 7 << 8 = 0x700. A null BitConditionInfo makes this
                    // line throw NullReferenceException.
                    cond._flag |= (uint)((bitConditionModel.BitState ? 7 : 8) << 8);
                    // The bit number from BitConditionInfo becomes operand _a, typed with the
                    // address's data type rather than a fixed integer type.
                    cond._a = VarFactory.ObjectToVar(address.DataType, bitConditionModel.Bit);
                    break;
                default:
                    throw new InvalidOperationException("条件类型异常:" + stateModel.ConditionType.ToString());
            }
        }

        /// <summary>
        /// Handles BitRegister states by comparing the register against 1 when BitState is true, or
        /// 0 when it is false. The constant is built in the Var type matching the address, for
        /// example Float gives 1.0f.
        /// </summary>
        private static void ApplyDataTypeCondition(StateModel stateModel, AddressModel address, IBuildContext context, CondLogic cond)
        {
            HmiServiceContainer services = context.Services;

            // Operator code 5 goes into bits 8 and up, so this ORs in 0x500.
            cond._flag |= 5u << 8;
            cond._x = CreateVariable(address, services);

            switch (address.DataType)
            {
                // BCD16 shares the UInt16 operand, and BCD32 below shares UInt32, so only the raw
                // 1/0 value is encoded for BCD addresses.
                case DataType.UInt16:
                case DataType.BCD16:
                    // A null BitConditionInfo throws NullReferenceException here, after _flag and
                    // _x have already been written.
                    cond._a = VarFactory.UShortToVar(Convert.ToUInt16(stateModel.BitConditionInfo.BitState ? 1 : 0));
                    break;
                case DataType.UInt32:
                case DataType.BCD32:
                    cond._a = VarFactory.UIntToVar(Convert.ToUInt32(stateModel.BitConditionInfo.BitState ? 1 : 0));
                    break;
                case DataType.Int16:
                    cond._a = VarFactory.ShortToVar(Convert.ToInt16(stateModel.BitConditionInfo.BitState ? 1 : 0));
                    break;
                case DataType.Int32:
                    cond._a = VarFactory.IntToVar(Convert.ToInt32(stateModel.BitConditionInfo.BitState ? 1 : 0));
                    break;
                case DataType.Float:
                    cond._a = VarFactory.FloatToVar(Convert.ToSingle(stateModel.BitConditionInfo.BitState ? 1 : 0));
                    break;
                case DataType.Double:
                    cond._a = VarFactory.DoubleToVar(Convert.ToDouble(stateModel.BitConditionInfo.BitState ? 1 : 0));
                    break;
                // Any data type not listed, including a string type, throws
                // InvalidOperationException; the partly filled cond is then lost with the
                // exception.
                default:
                    throw new InvalidOperationException("数据类型异常:" + address.DataType.ToString());
            }
        }
        #endregion
        #endregion
    }
}
