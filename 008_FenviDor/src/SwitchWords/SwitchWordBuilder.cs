/*
 * Turns a switch part's word-function model into one Oper record. EvaluateWordFunc dispatches on
 * the model's function type to a builder, and each builder starts _flag from a fixed base, ORs in
 * mode and option bits, fills _prm slots and sets _obj from the target address. Both inputs arrive
 * as object and are cast where used: model to SwitchWordFuncModel, context to IBuildContext, whose
 * Services is cast to HmiServiceContainer. Every Var built from an address or a typed value
 * receives the same five service results, always read from the container in one fixed order, and
 * any new builder must pass them in that order. An enum value outside the handled cases for
 * function type, logic mode, bitwise mode or value type ends in an InvalidOperationException whose
 * message is a fixed prefix followed by the value's name.
 */
namespace SwitchWords
{
    /// <summary>
    /// Static, so its methods can be declared as extension methods on object. EvaluateWordFunc is
    /// the only public entry, the builders are private, and the small accessors and wrappers are
    /// internal.
    /// </summary>
    internal static class SwitchWordBuilder
    {
        /// <summary>
        /// NoInlining, repeated on every method here, only stops the JIT from inlining the call. It
        /// has no effect on what a method returns.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.Oper EvaluateWordFunc(this object model, object context)
        {
            // The model must be a SwitchWordFuncModel. Otherwise the cast inside GetFuncType
            // throws InvalidCastException before any builder runs.
            FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType funcType = GetFuncType(model);

            // Each case maps one enum member to one wrapper, and the wrapper names do not follow
            // the function types, so read the Build method each wrapper calls to see what a case
            // produces.
            switch (funcType)
            {
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.SetAscii:
                    // Every wrapper returns object, so its result is cast back to Oper here.
                    // SetAscii ends in BuildAsciiOper.
                    return (FenviDor.Build.Common.Structs.Oper)InvokeValueBuilder(model, context);
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Increase:
                    // Increase ends in BuildIncreaseOper.
                    return (FenviDor.Build.Common.Structs.Oper)InvokeSetBuilder(model, context);
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Bitwise:
                    // Bitwise ends in BuildBitwiseOper.
                    return (FenviDor.Build.Common.Structs.Oper)InvokeBitwiseBuilder(model, context);
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.SetConstant:
                    // SetConstant is the one case that builds no Oper in this class. It hands the
                    // model's Address and ConstantValue, plus the five service results in the
                    // fixed order, to OperationFactory.BuildNumberConstantOperation.
                    return (FenviDor.Build.Common.Structs.Oper)InvokeCompositeBuilder(GetAddress(model), GetConstantValue(model), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.TimedDecrease:
                    // TimedDecrease ends in BuildTimedDecreaseOper, which adds the delay and
                    // execution times to the decrease layout.
                    return (FenviDor.Build.Common.Structs.Oper)InvokeLoopBuilder(model, context);
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.TimedIncrease:
                    // TimedIncrease ends in BuildTimedIncreaseOper.
                    return (FenviDor.Build.Common.Structs.Oper)InvokeDelayBuilder(model, context);
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Logic:
                    // Logic ends in BuildLogicOper.
                    return (FenviDor.Build.Common.Structs.Oper)InvokeLogicBuilder(model, context);
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType.Decrease:
                    // Decrease ends in BuildDecreaseOper.
                    return (FenviDor.Build.Common.Structs.Oper)InvokeRangeBuilder(model, context);
                default:
                    // Reached for any FuncType without a case, including numbers with no named
                    // member. For example, an undefined value 99 gives the fixed prefix followed
                    // by "99", since enum ToString prints the number when no name matches.
                    throw new System.InvalidOperationException((string)ConcatStrings("SwitchWordFuncType数据异常", GetFuncType(model).ToString()));
            }
        }

        /// <summary>
        /// Builds the Decrease Oper. _prm[0] holds the AddSubtract step, _prm[1] the LowerLimit,
        /// and _prm[2] the UpperLimit, but only when loop or reverse is on.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static FenviDor.Build.Common.Structs.Oper BuildDecreaseOper(this object model, object context)
        {
            // 259 is 0x103, setting bits 0, 1 and 8. The builders here start from 257, 258 or 259,
            // which differ only in the low two bits.
            FenviDor.Build.Common.Structs.Oper c = new FenviDor.Build.Common.Structs.Oper() { _flag = 259u };
            // 131072 is 0x20000 (bit 17). The increase builders OR 65536 (0x10000, bit 16) at this
            // point instead, so the two directions differ only in this field.
            c._flag |= 131072u;
            // Loop and reverse are checked separately. With both on, _flag gets 0x200000 and
            // 0x400000, and _prm[2] is written twice; the second write replaces the first with a
            // Var built from the same inputs.
            if (IsLoopEnabled(model))
            {
                c._flag |= 2097152u;
                // The limit is converted with the DataType of the target address, so Address must
                // be an AddressModel or GetDataType's cast throws.
                c._prm[2] = (FenviDor.Build.Common.Structs.Var)CreateTypedVar(GetUpperLimit(model), GetDataType(GetAddress(model)), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            }
            if (IsReverseEnabled(model))
            {
                c._flag |= 4194304u;
                c._prm[2] = (FenviDor.Build.Common.Structs.Var)CreateTypedVar(GetUpperLimit(model), GetDataType(GetAddress(model)), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            }
            // _prm[0] and _prm[1] are set whatever the options are. With neither option on,
            // _prm[2] keeps whatever the new Oper held there.
            c._prm[0] = (FenviDor.Build.Common.Structs.Var)CreateTypedVar(GetAddSubtract(model), GetDataType(GetAddress(model)), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            c._prm[1] = (FenviDor.Build.Common.Structs.Var)CreateTypedVar(GetLowerLimit(model), GetDataType(GetAddress(model)), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            // _obj goes through CreateVar from the address alone, with no DataType argument,
            // unlike the typed values above.
            c._obj = (FenviDor.Build.Common.Structs.Var)CreateVar(GetAddress(model), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            return c;
        }

        /// <summary>
        /// Builds the Logic Oper. The mode picks a code in _flag, and every mode except Not takes
        /// its operand in _prm[0], either as a constant or as a compiled variable address.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static FenviDor.Build.Common.Structs.Oper BuildLogicOper(this object model, object context)
        {
            FenviDor.Build.Common.Structs.Oper c = new FenviDor.Build.Common.Structs.Oper() { _flag = 259u };
            // Read once for the switch. The default branch and the Not test below read LogicMode
            // again rather than reusing f.
            FenviDor.Hmi.Components.Parts.SwitchPart.SwitchLogicMode f = GetLogicMode(model);
            switch (f)
            {
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchLogicMode.And:
                    // 196608 is 0x30000. Or, Xor and Not use 0x40000, 0x50000 and 0x60000, so the
                    // mode is a value from 3 to 6 in the field starting at bit 16 rather than
                    // separate bits.
                    c._flag |= 196608u;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchLogicMode.Or:
                    c._flag |= 262144u;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchLogicMode.Xor:
                    c._flag |= 327680u;
                    break;
                case FenviDor.Hmi.Components.Parts.SwitchPart.SwitchLogicMode.Not:
                    c._flag |= 393216u;
                    break;
                default:
                {
                    // Any mode outside the four cases throws before _prm or _obj is touched.
                    string y = "SwitchLogicMode数据异常";
                    FenviDor.Hmi.Components.Parts.SwitchPart.SwitchLogicMode g = GetLogicMode(model);
                    throw new System.InvalidOperationException((string)ConcatStrings(y, g.ToString()));
                }
            }
            // Not has no second operand, so for Not _prm[0] is left unset and only _obj is filled.
            if (GetLogicMode(model) != FenviDor.Hmi.Components.Parts.SwitchPart.SwitchLogicMode.Not)
            {
                FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType i = GetLogicValueType(model);
                if (i == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType.Constant)
                {
                    // ToUnsigned returns the same uint unchanged, and VarFactory.UIntToVar wraps
                    // it; for example, LogicConstant 255 becomes a constant Var holding 255.
                    c._prm[0] = (FenviDor.Build.Common.Structs.Var)CreateConstVar(ToUnsigned(GetLogicConstant(model)));
                }
                else if (i == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType.Variable)
                {
                    // A variable operand is compiled like the target, with LogicVariable in place
                    // of Address and the same five service results.
                    c._prm[0] = (FenviDor.Build.Common.Structs.Var)CreateVar(GetLogicVariable(model), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
                }
                else
                {
                    // A LogicValueType other than Constant or Variable throws here, even after a
                    // valid mode has already set _flag.
                    throw new System.InvalidOperationException((string)ConcatStrings("SwitchFuncValueType数据异常", GetLogicValueType(model).ToString()));
                }
            }
            // _obj is the address the logic result applies to, built after the operand so an
            // operand error throws first.
            c._obj = (FenviDor.Build.Common.Structs.Var)CreateVar(GetAddress(model), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            return c;
        }

        /// <summary>
        /// Builds the TimedIncrease Oper: the BuildIncreaseOper layout plus bit 20 and the two
        /// timing fields.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static FenviDor.Build.Common.Structs.Oper BuildTimedIncreaseOper(this object model, object context)
        {
            FenviDor.Build.Common.Structs.Oper c = new FenviDor.Build.Common.Structs.Oper() { _flag = 259u };
            // 65536 is bit 16, the increase direction shared with BuildIncreaseOper.
            c._flag |= 65536u;
            // ImmediatelyAfterAction ORs 1048576 (0x100000, bit 20) and also forces _delayTm to 0
            // below, so this flag and a zero delay always come together.
            if (IsImmediatelyAfter(model))
            {
                c._flag |= 1048576u;
            }
            if (IsLoopEnabled(model))
            {
                c._flag |= 2097152u;
                // For increase, the loop and reverse options write LowerLimit into _prm[1], while
                // UpperLimit always goes into _prm[2]. The decrease builders swap these two slots.
                c._prm[1] = (FenviDor.Build.Common.Structs.Var)CreateTypedVar(GetLowerLimit(model), GetDataType(GetAddress(model)), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            }
            if (IsReverseEnabled(model))
            {
                c._flag |= 4194304u;
                c._prm[1] = (FenviDor.Build.Common.Structs.Var)CreateTypedVar(GetLowerLimit(model), GetDataType(GetAddress(model)), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            }
            // _prm[0] is the AddSubtract step, typed by the target address's DataType like the
            // limits.
            c._prm[0] = (FenviDor.Build.Common.Structs.Var)CreateTypedVar(GetAddSubtract(model), GetDataType(GetAddress(model)), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            c._prm[2] = (FenviDor.Build.Common.Structs.Var)CreateTypedVar(GetUpperLimit(model), GetDataType(GetAddress(model)), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            // LagTime is read only when the delay is not immediate. It is scaled by 10 before
            // conversion, so LagTime 1.5 gives 15, and 0.25 gives 2.5, which ToMilliseconds rounds
            // to 2.
            c._delayTm = IsImmediatelyAfter(model) ? 0u : ToMilliseconds(GetLagTime(model) * 10d);
            // ExecutionTime is always read and scaled the same way; for example, 2.0 gives 20.
            c._exeTm = ToMilliseconds(GetExecutionTime(model) * 10d);
            c._obj = (FenviDor.Build.Common.Structs.Var)CreateVar(GetAddress(model), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            return c;
        }

        /// <summary>
        /// Builds the TimedDecrease Oper: the BuildDecreaseOper layout, with loop and reverse
        /// writing UpperLimit to _prm[2], plus bit 20 and the same timing fields as the increase
        /// version.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static FenviDor.Build.Common.Structs.Oper BuildTimedDecreaseOper(this object model, object context)
        {
            FenviDor.Build.Common.Structs.Oper c = new FenviDor.Build.Common.Structs.Oper() { _flag = 259u };
            // Bit 17, the decrease direction.
            c._flag |= 131072u;
            if (IsImmediatelyAfter(model))
            {
                c._flag |= 1048576u;
            }
            if (IsLoopEnabled(model))
            {
                c._flag |= 2097152u;
                c._prm[2] = (FenviDor.Build.Common.Structs.Var)CreateTypedVar(GetUpperLimit(model), GetDataType(GetAddress(model)), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            }
            if (IsReverseEnabled(model))
            {
                c._flag |= 4194304u;
                c._prm[2] = (FenviDor.Build.Common.Structs.Var)CreateTypedVar(GetUpperLimit(model), GetDataType(GetAddress(model)), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            }
            c._prm[0] = (FenviDor.Build.Common.Structs.Var)CreateTypedVar(GetAddSubtract(model), GetDataType(GetAddress(model)), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            c._prm[1] = (FenviDor.Build.Common.Structs.Var)CreateTypedVar(GetLowerLimit(model), GetDataType(GetAddress(model)), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            // As in the increase version, an immediate action gives a delay of 0 without reading
            // LagTime.
            c._delayTm = IsImmediatelyAfter(model) ? 0u : ToMilliseconds(GetLagTime(model) * 10d);
            c._exeTm = ToMilliseconds(GetExecutionTime(model) * 10d);
            c._obj = (FenviDor.Build.Common.Structs.Var)CreateVar(GetAddress(model), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            return c;
        }

        /// <summary>
        /// Builds the Bitwise Oper. SetBit ORs 65536 and ResetBit ORs 131072, the same bit 16/17
        /// pair the increase and decrease builders use, and _prm[0] holds the bit index as a
        /// constant.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static FenviDor.Build.Common.Structs.Oper BuildBitwiseOper(this object model, object context)
        {
            // Base 258 is 0x102, setting bits 1 and 8.
            FenviDor.Build.Common.Structs.Oper c = new FenviDor.Build.Common.Structs.Oper() { _flag = 258u };
            FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitwiseMode f = GetBitwiseMode(model);
            if (f == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitwiseMode.SetBit)
            {
                c._flag |= 65536u;
            }
            else if (f == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitwiseMode.ResetBit)
            {
                c._flag |= 131072u;
            }
            else
            {
                // Any other mode throws before _prm or _obj is set; this message puts a colon
                // between the prefix and the value.
                throw new System.InvalidOperationException((string)ConcatStrings("SwitchBitwiseMode数据异常:", GetBitwiseMode(model).ToString()));
            }
            // BitwiseDigit is an int, and ToUnsignedInt throws OverflowException for a negative
            // digit such as -1. Non-negative digits pass through unchanged, and no upper bound is
            // checked here.
            c._prm[0] = (FenviDor.Build.Common.Structs.Var)CreateConstVar(ToUnsignedInt(GetBitwiseDigit(model)));
            c._obj = (FenviDor.Build.Common.Structs.Var)CreateVar(GetAddress(model), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            return c;
        }

        /// <summary>
        /// Builds the SetAscii Oper with no mode bits. _prm[0] is the source text, either a
        /// constant string encoded by VarFactory.StringToVar or a variable address, and _obj is the
        /// target.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static FenviDor.Build.Common.Structs.Oper BuildAsciiOper(this object model, object context)
        {
            // Base 257 is 0x101, setting bits 0 and 8.
            FenviDor.Build.Common.Structs.Oper c = new FenviDor.Build.Common.Structs.Oper() { _flag = 257u };
            FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType f = GetAsciiValueType(model);
            if (f == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType.Constant)
            {
                // The model's IsUincode and IsExChangeHLByte settings are read only on this
                // constant path; a variable source ignores them.
                c._prm[0] = (FenviDor.Build.Common.Structs.Var)CreateAsciiVar(GetAsciiConstant(model), IsUnicode(model), IsExchangeHighLowByte(model));
            }
            else if (f == FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType.Variable)
            {
                c._prm[0] = (FenviDor.Build.Common.Structs.Var)CreateVar(GetAsciiVariable(model), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            }
            else
            {
                // Any other value type throws before _obj is built.
                throw new System.InvalidOperationException((string)ConcatStrings("SwitchFuncValueType数据异常", GetAsciiValueType(model).ToString()));
            }
            c._obj = (FenviDor.Build.Common.Structs.Var)CreateVar(GetAddress(model), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            return c;
        }

        /// <summary>
        /// Builds the Increase Oper, the untimed form of BuildTimedIncreaseOper with the same _prm
        /// layout.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static FenviDor.Build.Common.Structs.Oper BuildIncreaseOper(this object model, object context)
        {
            FenviDor.Build.Common.Structs.Oper c = new FenviDor.Build.Common.Structs.Oper() { _flag = 259u };
            c._flag |= 65536u;
            if (IsLoopEnabled(model))
            {
                c._flag |= 2097152u;
                // Loop or reverse puts LowerLimit in _prm[1].
                c._prm[1] = (FenviDor.Build.Common.Structs.Var)CreateTypedVar(GetLowerLimit(model), GetDataType(GetAddress(model)), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            }
            if (IsReverseEnabled(model))
            {
                c._flag |= 4194304u;
                c._prm[1] = (FenviDor.Build.Common.Structs.Var)CreateTypedVar(GetLowerLimit(model), GetDataType(GetAddress(model)), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            }
            c._prm[0] = (FenviDor.Build.Common.Structs.Var)CreateTypedVar(GetAddSubtract(model), GetDataType(GetAddress(model)), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            // UpperLimit always fills _prm[2] for increase, whatever the options are.
            c._prm[2] = (FenviDor.Build.Common.Structs.Var)CreateTypedVar(GetUpperLimit(model), GetDataType(GetAddress(model)), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            c._obj = (FenviDor.Build.Common.Structs.Var)CreateVar(GetAddress(model), GetCurrentValue(GetServices(context)), GetPreviousValue(GetServices(context)), GetMinimumValue(GetServices(context)), GetMaximumValue(GetServices(context)), GetDefaultValue(GetServices(context)));
            return c;
        }

        /// <summary>
        /// Like every model accessor in this class, casts the object to SwitchWordFuncModel and
        /// reads one property, so any other type throws InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.SwitchPart.SwitchWordFuncType GetFuncType(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).FuncType;
        }

        /// <summary>
        /// Reached for SetAscii and returns BuildAsciiOper's result as object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeValueBuilder(object model, object context)
        {
            return BuildAsciiOper(model, context);
        }

        /// <summary>
        /// Reached for Increase and returns BuildIncreaseOper's result.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeSetBuilder(object model, object context)
        {
            return BuildIncreaseOper(model, context);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeBitwiseBuilder(object model, object context)
        {
            return BuildBitwiseOper(model, context);
        }

        /// <summary>
        /// Returns Address as object. Builders pass it to CreateVar as is and, for typed values, to
        /// GetDataType, which casts it to AddressModel.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAddress(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).Address;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetConstantValue(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).ConstantValue;
        }

        /// <summary>
        /// context must be an IBuildContext, and its Services must be an HmiServiceContainer,
        /// because the five accessors below cast it that way.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object context)
        {
            return ((BuildContexts.IBuildContext)context).Services;
        }

        /// <summary>
        /// Returns the container's RegisterTableService() result, which every caller passes first,
        /// as the dataService argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetCurrentValue(object services)
        {
            return ((BuildServices.HmiServiceContainer)services).RegisterTableService();
        }

        /// <summary>
        /// Returns HmiProjectService(), always passed second, as projectService.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPreviousValue(object services)
        {
            return ((BuildServices.HmiServiceContainer)services).HmiProjectService();
        }

        /// <summary>
        /// Returns AddressLabelService(), always passed third, as labelService.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMinimumValue(object services)
        {
            return ((BuildServices.HmiServiceContainer)services).AddressLabelService();
        }

        /// <summary>
        /// Returns DeviceTagLibraryService(), always passed fourth, as tagLibraryService.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetMaximumValue(object services)
        {
            return ((BuildServices.HmiServiceContainer)services).DeviceTagLibraryService();
        }

        /// <summary>
        /// Returns SessionCache(), always passed fifth and last.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDefaultValue(object services)
        {
            return ((BuildServices.HmiServiceContainer)services).SessionCache();
        }

        /// <summary>
        /// Forwards all seven arguments unchanged and in the same order to
        /// BuildNumberConstantOperation. The SetConstant case casts the result to Oper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeCompositeBuilder(object address, object constantValue, object dataService, object projectService, object labelService, object tagLibraryService, object sessionCache)
        {
            return Operations.OperationFactory.BuildNumberConstantOperation(address, constantValue, dataService, projectService, labelService, tagLibraryService, sessionCache);
        }

        /// <summary>
        /// Reached for TimedDecrease.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeLoopBuilder(object model, object context)
        {
            return BuildTimedDecreaseOper(model, context);
        }

        /// <summary>
        /// Reached for TimedIncrease.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeDelayBuilder(object model, object context)
        {
            return BuildTimedIncreaseOper(model, context);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeLogicBuilder(object model, object context)
        {
            return BuildLogicOper(model, context);
        }

        /// <summary>
        /// Reached for Decrease.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object InvokeRangeBuilder(object model, object context)
        {
            return BuildDecreaseOper(model, context);
        }

        /// <summary>
        /// Used only to build exception messages. Both arguments are cast to string, and
        /// string.Concat treats a null string as empty.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        /// <summary>
        /// Read only by the four increase and decrease builders.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsLoopEnabled(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).LoopIsEnabled;
        }

        /// <summary>
        /// Returned as object and handed to CreateTypedVar for conversion.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetUpperLimit(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).UpperLimit;
        }

        /// <summary>
        /// Takes the Address object, not the model.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.DataType GetDataType(object address)
        {
            return ((FenviDor.Hmi.Models.Address.AddressModel)address).DataType;
        }

        /// <summary>
        /// Converts a step or limit value to a Var of the target's DataType through
        /// DataValueConverter.ToVariable, passing the five service results in order.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateTypedVar(object value, FenviDor.Hmi.DataType dataType, object dataService, object projectService, object labelService, object tagLibraryService, object sessionCache)
        {
            return DataValueConversion.DataValueConverter.ToVariable(value, dataType, dataService, projectService, labelService, tagLibraryService, sessionCache);
        }

        /// <summary>
        /// Read only by the four increase and decrease builders, beside IsLoopEnabled.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsReverseEnabled(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).ReverseIsEnabled;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAddSubtract(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).AddSubtract;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLowerLimit(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).LowerLimit;
        }

        /// <summary>
        /// Compiles an address object to a Var through RegisterCompiler.BuildAddressValue. Every
        /// builder uses it for _obj, and the logic and ASCII builders also use it for variable
        /// operands.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateVar(object address, object dataService, object projectService, object labelService, object tagLibraryService, object sessionCache)
        {
            return AddressCompiler.RegisterCompiler.BuildAddressValue(address, dataService, projectService, labelService, tagLibraryService, sessionCache);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.SwitchPart.SwitchLogicMode GetLogicMode(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).LogicMode;
        }

        /// <summary>
        /// Decides between the constant and variable operand paths in BuildLogicOper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType GetLogicValueType(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).LogicValueType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint GetLogicConstant(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).LogicConstant;
        }

        /// <summary>
        /// Convert.ToUInt32 of a uint returns the same value, so this never throws.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToUnsigned(uint value)
        {
            return System.Convert.ToUInt32(value);
        }

        /// <summary>
        /// Used for the logic constant and the bit index, the two untyped constants.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateConstVar(uint value)
        {
            return Torvoto.Encoding.Conversion.VarFactory.UIntToVar(value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetLogicVariable(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).LogicVariable;
        }

        /// <summary>
        /// Read twice in each timed builder: once for the bit 20 flag and once to zero the delay.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsImmediatelyAfter(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).ImmediatelyAfterAction;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetLagTime(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).LagTime;
        }

        /// <summary>
        /// Convert.ToUInt32(double) rounds to the nearest integer with ties to even, and throws
        /// OverflowException when the rounded value falls outside the uint range, for example for
        /// -1.0.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToMilliseconds(double value)
        {
            return System.Convert.ToUInt32(value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static double GetExecutionTime(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).ExecutionTime;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.SwitchPart.SwitchBitwiseMode GetBitwiseMode(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).BitwiseMode;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetBitwiseDigit(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).BitwiseDigit;
        }

        /// <summary>
        /// Convert.ToUInt32(int) throws OverflowException for any negative input.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static uint ToUnsignedInt(int value)
        {
            return System.Convert.ToUInt32(value);
        }

        /// <summary>
        /// Decides between the constant and variable source paths in BuildAsciiOper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Components.Parts.SwitchPart.SwitchFuncValueType GetAsciiValueType(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).ASCIIValueType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAsciiConstant(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).ASCIIConstant;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsUnicode(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).IsUincode;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsExchangeHighLowByte(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).IsExChangeHLByte;
        }

        /// <summary>
        /// Encodes the constant text with the two byte-layout settings passed through to
        /// VarFactory.StringToVar.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateAsciiVar(object text, bool isUnicode, bool exchangeHighLowByte)
        {
            return Torvoto.Encoding.Conversion.VarFactory.StringToVar(text, isUnicode, exchangeHighLowByte);
        }

        /// <summary>
        /// Used only on the variable source path of BuildAsciiOper.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAsciiVariable(object model)
        {
            return ((FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun.SwitchWordFuncModel)model).ASCIIVariable;
        }
    }
}
