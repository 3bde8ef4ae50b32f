/*
 * Turns a switch word-function model into an Oper record for the HMI build, choosing one builder
 * per SwitchWordFuncType. BuildOper reads the function type from the model in `a` and hands both
 * arguments to a private builder. The WordOR case is the exception: it returns the instruction
 * made by CreateWordVar directly. Each builder starts an Oper from a base flag and ORs in mode
 * bits. It fills the `_prm` slots with Vars, then sets `_obj` to the Var for the model's target
 * address. Operand Vars are made by passing the value with the same five services, each fetched
 * again from the BuildContext's Services on every call.
 */
using System;
using System.Runtime.CompilerServices;
using DeviceHosting;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart.SwitchProperty.Actions.WordFun;

namespace App.Switching.OperBuilding
{
    /// <summary>
    /// Static helper holding one builder per word-function kind. It also holds thin accessors that
    /// cast the untyped arguments: `a` to SwitchWordFuncModel and `b` to a BuildContext whose
    /// Services is a StudioServiceContainer.
    /// </summary>
    internal static class SwitchOperBuilder
    {
        /// <summary>
        /// Extension entry point on object. `a` must be a SwitchWordFuncModel and `b` a
        /// BuildContext, otherwise the casts in the accessors throw InvalidCastException. Each
        /// dispatch result is cast back to Oper, so every builder reached here must return an Oper.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static Oper BuildOper(this object a, object b)
        {
            // The model is read once for the switch. Any FuncType without a case leaves the switch
            // and reaches the throw below.
            switch (GetFuncType(a))
            {
                case SwitchWordFuncType.WordDIV:
                    // WordDIV is routed to the ASCII builder, WordADD to the word builder and
                    // WordXOR to the bitwise builder. A maintainer remapping a case must keep
                    // these pairs consistent with what each builder reads from the model.
                    return (Oper) DispatchAsciiBuilder(a, b);

                case SwitchWordFuncType.WordADD:
                    return (Oper) DispatchWordBuilder(a, b);

                case SwitchWordFuncType.WordXOR:
                    return (Oper) DispatchBitwiseBuilder(a, b);

                case SwitchWordFuncType.WordOR:
                    // The whole result comes from CreateWordVar, from the address plus the
                    // constant value and the five services. The cast to Oper throws
                    // InvalidCastException if that factory returns anything else.
                    return (Oper)CreateWordVar(
                        GetAddress(a),
                        GetConstantValue(a),
                        GetValueOne(GetServices(b)),
                        GetValueTwo(GetServices(b)),
                        GetValueThree(GetServices(b)),
                        GetValueFour(GetServices(b)),
                        GetValueFive(GetServices(b)));

                case SwitchWordFuncType.WordMUL:
                    return (Oper) DispatchSequenceBuilder(a, b);

                case SwitchWordFuncType.WordSUB:
                    return (Oper) DispatchDelayedBuilder(a, b);

                case SwitchWordFuncType.WordIF:
                    return (Oper) DispatchLogicBuilder(a, b);

                case SwitchWordFuncType.WordMOV:
                    return (Oper) DispatchCounterBuilder(a, b);
            }
            // The message is the fixed prefix with the enum's ToString appended. An undefined
            // numeric value prints as its number, for example 99.
            throw new InvalidOperationException(
                (string)ConcatStrings("SwitchWordFuncType数据异常", ((SwitchWordFuncType) GetFuncType(a)).ToString()));
        }

        /// <summary>
        /// Builds the WordMOV Oper. Its flags come to 259 | 131072 = 131331, rising to 2228483 with
        /// loop enabled. It takes the step, lower and upper limits but no delay or execution times,
        /// which is the difference from BuildSequenceOper.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Oper BuildCounterOper(this object a, object b)
        {
            // Every builder except bitwise (258) and ASCII (257) starts from 259. Later steps only
            // OR bits in, so this base value is always kept.
            var result = new Oper
                         {
                             _flag = 259U
                         };
            result._flag |= 131072U;
            // Loop and reverse each write the upper limit into `_prm[2]`. If both are enabled, the
            // slot is written twice with equal values and both flag bits end up set. If neither is
            // enabled, `_prm[2]` stays as the Oper was constructed.
            if (IsLoopEnabled(a))
            {
                result._flag |= 2097152U;
                result._prm[2] =
                    (Var)CreateVar(GetUpperLimit(a),
                        GetDataType(GetAddress(a)),
                        GetValueOne(GetServices(b)),
                        GetValueTwo(GetServices(b)),
                        GetValueThree(GetServices(b)),
                        GetValueFour(GetServices(b)),
                        GetValueFive(GetServices(b)));
            }
            if (IsReverseEnabled(a))
            {
                result._flag |= 4194304U;
                result._prm[2] =
                    (Var)CreateVar(GetUpperLimit(a),
                        GetDataType(GetAddress(a)),
                        GetValueOne(GetServices(b)),
                        GetValueTwo(GetServices(b)),
                        GetValueThree(GetServices(b)),
                        GetValueFour(GetServices(b)),
                        GetValueFive(GetServices(b)));
            }
            // Step, limits and target all pass GetDataType of the model's Address. The constant is
            // therefore converted to the target's data type, not to a type of its own.
            result._prm[0] =
                (Var)CreateVar(GetAddSubtract(a),
                    GetDataType(GetAddress(a)),
                    GetValueOne(GetServices(b)),
                    GetValueTwo(GetServices(b)),
                    GetValueThree(GetServices(b)),
                    GetValueFour(GetServices(b)),
                    GetValueFive(GetServices(b)));
            result._prm[1] =
                (Var)CreateVar(GetLowerLimit(a),
                    GetDataType(GetAddress(a)),
                    GetValueOne(GetServices(b)),
                    GetValueTwo(GetServices(b)),
                    GetValueThree(GetServices(b)),
                    GetValueFour(GetServices(b)),
                    GetValueFive(GetServices(b)));
            // `_obj` is the Var for the address being acted on. It is built from the Address
            // itself, not from its data type, through CreateObjectVar.
            result._obj =
                (Var)CreateObjectVar(GetAddress(a),
                    GetValueOne(GetServices(b)),
                    GetValueTwo(GetServices(b)),
                    GetValueThree(GetServices(b)),
                    GetValueFour(GetServices(b)),
                    GetValueFive(GetServices(b)));
            return result;
        }

        /// <summary>
        /// Builds the WordIF comparison Oper. The mode sets one of four values, 3, 4, 5 or 6 times
        /// 65536, on top of 259. For example GE gives 259 | 196608 = 196867.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Oper BuildLogicOper(this object a, object b)
        {
            var result = new Oper
                         {
                             _flag = 259U
                         };
            // GetLogicMode is read again at each check rather than stored. All reads must
            // therefore see the same model value for the branches to agree.
            switch (GetLogicMode(a))
            {
                case SwitchLogicMode.GE:
                    result._flag |= 196608U;
                    break;
                case SwitchLogicMode.Less:
                    result._flag |= 262144U;
                    break;
                case SwitchLogicMode.Equal:
                    result._flag |= 327680U;
                    break;
                default:
                    {
                        // Any mode other than GE, Less, Equal or Not_Equal throws here, before any
                        // operand is built.
                        if (GetLogicMode(a) != SwitchLogicMode.Not_Equal)
                        {
                            throw new InvalidOperationException(
                                (string)ConcatStrings("SwitchLogicMode数据异常", GetLogicMode(a).ToString()));
                        }
                        result._flag |= 393216U;
                        break;
                    }
            }
            // Not_Equal builds no comparison operand, so `_prm[0]` stays as constructed. Every
            // other accepted mode needs a valid LogicValueType or the method throws.
            if (GetLogicMode(a) != SwitchLogicMode.Not_Equal)
            {
                SwitchFuncValueType switchFuncValueType = GetLogicValueType(a);
                switch (switchFuncValueType)
                {
                    // A constant operand is the uint LogicConstant passed through
                    // Convert.ToUInt32(uint), which returns it unchanged. It is then wrapped as a
                    // Var.
                    case SwitchFuncValueType.BitCOnstant:
                        {
                            result._prm[0] =
                                (Var)CreateConstantVar(
                                    ConvertToUint(
                                        GetLogicConstant(a)));
                            break;
                        }
                    // A variable operand is the address model in LogicVariable, resolved through
                    // the same address builder and services as `_obj`.
                    case SwitchFuncValueType.BitVariable:
                        {
                            result._prm[0] =
                                (Var)CreateObjectVar(GetLogicVariable(a),
                                    GetValueOne(GetServices(b)),
                                    GetValueTwo(GetServices(b)),
                                    GetValueThree(GetServices(b)),
                                    GetValueFour(GetServices(b)),
                                    GetValueFive(GetServices(b)));
                            break;
                        }
                    default:
                        throw new InvalidOperationException(
                            (string)ConcatStrings("SwitchFuncValueType数据异常", switchFuncValueType.ToString()));
                }
            }
            // The target is set after the operand, so an exception on a bad value type leaves no
            // partly built Oper returned.
            result._obj =
                (Var)CreateObjectVar(GetAddress(a),
                    GetValueOne(GetServices(b)),
                    GetValueTwo(GetServices(b)),
                    GetValueThree(GetServices(b)),
                    GetValueFour(GetServices(b)),
                    GetValueFive(GetServices(b)));
            return result;
        }

        /// <summary>
        /// Builds the WordSUB Oper: 259 | 65536 = 65795, plus 1048576 when the action is immediate.
        /// Unlike BuildWordOper it also fills `_delayTm` and `_exeTm`.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Oper BuildDelayedOper(this object a, object b)
        {
            var result = new Oper
                         {
                             _flag = 259U
                         };
            result._flag |= 65536U;
            if (IsImmediatelyAfterAction(a))
            {
                result._flag |= 1048576U;
            }
            // Here loop and reverse put the lower limit into `_prm[1]`, while `_prm[2]` always
            // gets the upper limit. This is the reverse of the slot roles in the counter and
            // sequence builders.
            if (IsLoopEnabled(a))
            {
                result._flag |= 2097152U;
                result._prm[1] =
                    (Var)CreateVar(GetLowerLimit(a),
                        GetDataType(GetAddress(a)),
                        GetValueOne(GetServices(b)),
                        GetValueTwo(GetServices(b)),
                        GetValueThree(GetServices(b)),
                        GetValueFour(GetServices(b)),
                        GetValueFive(GetServices(b)));
            }
            if (IsReverseEnabled(a))
            {
                result._flag |= 4194304U;
                result._prm[1] =
                    (Var)CreateVar(GetLowerLimit(a),
                        GetDataType(GetAddress(a)),
                        GetValueOne(GetServices(b)),
                        GetValueTwo(GetServices(b)),
                        GetValueThree(GetServices(b)),
                        GetValueFour(GetServices(b)),
                        GetValueFive(GetServices(b)));
            }
            // `_prm[0]` always receives the AddSubtract step value, whatever the loop and reverse
            // settings.
            result._prm[0] =
                (Var)CreateVar(GetAddSubtract(a),
                    GetDataType(GetAddress(a)),
                    GetValueOne(GetServices(b)),
                    GetValueTwo(GetServices(b)),
                    GetValueThree(GetServices(b)),
                    GetValueFour(GetServices(b)),
                    GetValueFive(GetServices(b)));
            result._prm[2] =
                (Var)CreateVar(GetUpperLimit(a),
                    GetDataType(GetAddress(a)),
                    GetValueOne(GetServices(b)),
                    GetValueTwo(GetServices(b)),
                    GetValueThree(GetServices(b)),
                    GetValueFour(GetServices(b)),
                    GetValueFive(GetServices(b)));
            // An immediate action forces a delay of 0 and ignores LagTime. Otherwise the time is
            // multiplied by 10 and converted with Convert.ToUInt32(double), which rounds half to
            // even. For example 2.5 gives 25 and 0.25 gives 2.5, then 2. A negative or too-large
            // product throws OverflowException.
            result._delayTm = IsImmediatelyAfterAction(a)
                                  ? 0U
                                  : ConvertDoubleToUint(
                                  GetLagTime(
                                      a) * 10.0);
            // ExecutionTime is converted the same way with no immediate override. For example 1.2
            // gives 12.
            result._exeTm = ConvertDoubleToUint(GetExecutionTime(a) * 10.0);
            result._obj =
                (Var)CreateObjectVar(GetAddress(a),
                    GetValueOne(GetServices(b)),
                    GetValueTwo(GetServices(b)),
                    GetValueThree(GetServices(b)),
                    GetValueFour(GetServices(b)),
                    GetValueFive(GetServices(b)));
            return result;
        }

        /// <summary>
        /// Builds the WordMUL Oper. It has the counter builder's slot layout (upper limit
        /// conditional in `_prm[2]`, lower limit always in `_prm[1]`) and the delayed builder's
        /// immediate flag and timings. For example, with immediate and loop set the flags are 259 |
        /// 131072 | 1048576 | 2097152 = 3277059.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Oper BuildSequenceOper(this object a, object b)
        {
            var result = new Oper
                         {
                             _flag = 259U
                         };
            result._flag |= 131072U;
            if (IsImmediatelyAfterAction(a))
            {
                result._flag |= 1048576U;
            }
            if (IsLoopEnabled(a))
            {
                result._flag |= 2097152U;
                result._prm[2] =
                    (Var)CreateVar(GetUpperLimit(a),
                        GetDataType(GetAddress(a)),
                        GetValueOne(GetServices(b)),
                        GetValueTwo(GetServices(b)),
                        GetValueThree(GetServices(b)),
                        GetValueFour(GetServices(b)),
                        GetValueFive(GetServices(b)));
            }
            if (IsReverseEnabled(a))
            {
                result._flag |= 4194304U;
                result._prm[2] =
                    (Var)CreateVar(GetUpperLimit(a),
                        GetDataType(GetAddress(a)),
                        GetValueOne(GetServices(b)),
                        GetValueTwo(GetServices(b)),
                        GetValueThree(GetServices(b)),
                        GetValueFour(GetServices(b)),
                        GetValueFive(GetServices(b)));
            }
            result._prm[0] =
                (Var)CreateVar(GetAddSubtract(a),
                    GetDataType(GetAddress(a)),
                    GetValueOne(GetServices(b)),
                    GetValueTwo(GetServices(b)),
                    GetValueThree(GetServices(b)),
                    GetValueFour(GetServices(b)),
                    GetValueFive(GetServices(b)));
            result._prm[1] =
                (Var)CreateVar(GetLowerLimit(a),
                    GetDataType(GetAddress(a)),
                    GetValueOne(GetServices(b)),
                    GetValueTwo(GetServices(b)),
                    GetValueThree(GetServices(b)),
                    GetValueFour(GetServices(b)),
                    GetValueFive(GetServices(b)));
            // Same timing rule as the delayed builder: immediate means a delay of 0, otherwise
            // LagTime times 10, rounded.
            result._delayTm = IsImmediatelyAfterAction(a)
                                  ? 0U
                                  : ConvertDoubleToUint(
                                  GetLagTime(
                                      a) * 10.0);
            result._exeTm = ConvertDoubleToUint(GetExecutionTime(a) * 10.0);
            result._obj =
                (Var)CreateObjectVar(GetAddress(a),
                    GetValueOne(GetServices(b)),
                    GetValueTwo(GetServices(b)),
                    GetValueThree(GetServices(b)),
                    GetValueFour(GetServices(b)),
                    GetValueFive(GetServices(b)));
            return result;
        }

        /// <summary>
        /// Builds the WordXOR Oper from base 258. And ORs in 65536 (total 65794), Or ORs in 131072
        /// (total 131330), and any other mode throws. It has one constant operand and the target.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Oper BuildBitwiseOper(this object a, object b)
        {
            var result = new Oper
                         {
                             _flag = 258U
                         };
            SwitchBitwiseMode switchBitwiseMode = GetBitwiseMode(a);
            if (switchBitwiseMode == SwitchBitwiseMode.And)
            {
                result._flag |= 65536U;
            }
            else if (switchBitwiseMode == SwitchBitwiseMode.Or)
            {
                result._flag |= 131072U;
            }
            else
            {
                throw new InvalidOperationException(
                    (string)ConcatStrings("SwitchBitwiseMode数据异常:", GetBitwiseMode(a).ToString()));
            }
            // BitwiseDigit is an int, and Convert.ToUInt32(int) throws OverflowException when it
            // is negative. For example 5 gives 5U, while -1 throws.
            result._prm[0] = (Var)CreateConstantVar(
                ConvertIntToUint(GetBitwiseDigit(
                    a)));
            result._obj =
                (Var)CreateObjectVar(GetAddress(a),
                    GetValueOne(GetServices(b)),
                    GetValueTwo(GetServices(b)),
                    GetValueThree(GetServices(b)),
                    GetValueFour(GetServices(b)),
                    GetValueFive(GetServices(b)));
            return result;
        }

        /// <summary>
        /// Builds the WordDIV Oper from base 257. `_prm[0]` is either a text constant or a variable
        /// address, chosen by ASCIIValueType. Any other value type throws.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Oper BuildAsciiOper(this object a, object b)
        {
            var result = new Oper
                         {
                             _flag = 257U
                         };
            // BitCOnstant takes the else branch below and BitVariable the inner branch. Anything
            // else throws before `_prm[0]` or `_obj` is set.
            SwitchFuncValueType switchFuncValueType = GetAsciiValueType(a);
            if (switchFuncValueType != SwitchFuncValueType.BitCOnstant)
            {
                if (switchFuncValueType != SwitchFuncValueType.BitVariable)
                {
                    throw new InvalidOperationException(
                        (string)ConcatStrings("SwitchFuncValueType数据异常", GetAsciiValueType(a).ToString()));
                }
                result._prm[0] =
                    (Var)CreateObjectVar(GetAsciiVariable(a),
                        GetValueOne(GetServices(b)),
                        GetValueTwo(GetServices(b)),
                        GetValueThree(GetServices(b)),
                        GetValueFour(GetServices(b)),
                        GetValueFive(GetServices(b)));
            }
            else
            {
                // The constant text is turned into a Var together with the model's IsUincode and
                // IsExChangeHLByte settings, which are passed positionally in that order.
                result._prm[0] = (Var)CreateAsciiVar(GetAsciiConstant(
                        a),
                    IsUnicode(
                        a),
                    IsExchangeHLByte(
                        a));
            }
            result._obj =
                (Var)CreateObjectVar(GetAddress(a),
                    GetValueOne(GetServices(b)),
                    GetValueTwo(GetServices(b)),
                    GetValueThree(GetServices(b)),
                    GetValueFour(GetServices(b)),
                    GetValueFive(GetServices(b)));
            return result;
        }

        /// <summary>
        /// Builds the WordADD Oper: 259 | 65536 = 65795. It has the delayed builder's slot layout
        /// but no immediate flag and no timings.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static Oper BuildWordOper(this object a, object b)
        {
            var result = new Oper
                         {
                             _flag = 259U
                         };
            result._flag |= 65536U;
            // With neither loop nor reverse enabled, `_prm[1]` is not assigned and keeps whatever
            // the Oper constructor gave it.
            if (IsLoopEnabled(a))
            {
                result._flag |= 2097152U;
                result._prm[1] =
                    (Var)CreateVar(GetLowerLimit(a),
                        GetDataType(GetAddress(a)),
                        GetValueOne(GetServices(b)),
                        GetValueTwo(GetServices(b)),
                        GetValueThree(GetServices(b)),
                        GetValueFour(GetServices(b)),
                        GetValueFive(GetServices(b)));
            }
            if (IsReverseEnabled(a))
            {
                result._flag |= 4194304U;
                result._prm[1] =
                    (Var)CreateVar(GetLowerLimit(a),
                        GetDataType(GetAddress(a)),
                        GetValueOne(GetServices(b)),
                        GetValueTwo(GetServices(b)),
                        GetValueThree(GetServices(b)),
                        GetValueFour(GetServices(b)),
                        GetValueFive(GetServices(b)));
            }
            result._prm[0] =
                (Var)CreateVar(GetAddSubtract(a),
                    GetDataType(GetAddress(a)),
                    GetValueOne(GetServices(b)),
                    GetValueTwo(GetServices(b)),
                    GetValueThree(GetServices(b)),
                    GetValueFour(GetServices(b)),
                    GetValueFive(GetServices(b)));
            // The upper limit is always written to `_prm[2]`, so Oper's `_prm` must hold at least
            // three entries for every builder that reaches here.
            result._prm[2] =
                (Var)CreateVar(GetUpperLimit(a),
                    GetDataType(GetAddress(a)),
                    GetValueOne(GetServices(b)),
                    GetValueTwo(GetServices(b)),
                    GetValueThree(GetServices(b)),
                    GetValueFour(GetServices(b)),
                    GetValueFive(GetServices(b)));
            result._obj =
                (Var)CreateObjectVar(GetAddress(a),
                    GetValueOne(GetServices(b)),
                    GetValueTwo(GetServices(b)),
                    GetValueThree(GetServices(b)),
                    GetValueFour(GetServices(b)),
                    GetValueFive(GetServices(b)));
            return result;
        }

        /// <summary>
        /// Casts `a` to SwitchWordFuncModel. Every model accessor below follows this pattern and
        /// throws InvalidCastException on any other type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SwitchWordFuncType GetFuncType(object a)
        {
            return ((SwitchWordFuncModel) a).FuncType;
        }

        /// <summary>
        /// Each Dispatch method only forwards to its private builder and returns the Oper boxed as
        /// object, so BuildOper can cast it back.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DispatchAsciiBuilder(object a, object b)
        {
            return BuildAsciiOper(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DispatchWordBuilder(object a, object b)
        {
            return BuildWordOper(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DispatchBitwiseBuilder(object a, object b)
        {
            return BuildBitwiseOper(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAddress(object a)
        {
            return ((SwitchWordFuncModel) a).Address;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetConstantValue(object a)
        {
            return ((SwitchWordFuncModel) a).ConstantValue;
        }

        /// <summary>
        /// `b` must be a BuildContext. Its Services is fetched once per operand argument, so each
        /// Var call reads it five times.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetServices(object a)
        {
            return ((BuildContexts.BuildContext) a).Services;
        }

        /// <summary>
        /// The five GetValue accessors pull services in a fixed order: temp store, project builder,
        /// address label service, PPgnCCAGGI, tag library updater. Every factory below takes them
        /// positionally in that order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetValueOne(object a)
        {
            return ((StudioServiceContainer) a).GetTempStore();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetValueTwo(object a)
        {
            return ((StudioServiceContainer) a).GetHmiProjectBuilder();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetValueThree(object a)
        {
            return ((StudioServiceContainer) a).GetAddressLabelService();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetValueFour(object a)
        {
            return ((StudioServiceContainer) a).PPgnCCAGGI();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetValueFive(object a)
        {
            return ((StudioServiceContainer) a).GetTagLibraryUpdater();
        }

        /// <summary>
        /// Forwards its seven arguments unchanged to the instruction factory. The first two are the
        /// model's Address and ConstantValue, and the rest are the five services.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateWordVar(
            object a, object b, object c, object f, object g, object i, object o)
        {
            return InstructionBuilders.InstructionFactory.CreateDataInfoNumberInstruction(a, b, c, f, g, i, o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DispatchSequenceBuilder(object a, object b)
        {
            return BuildSequenceOper(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DispatchDelayedBuilder(object a, object b)
        {
            return BuildDelayedOper(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DispatchLogicBuilder(object a, object b)
        {
            return BuildLogicOper(a, b);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object DispatchCounterBuilder(object a, object b)
        {
            return BuildCounterOper(a, b);
        }

        /// <summary>
        /// Both arguments are cast to string before joining. A null on either side adds nothing to
        /// the result.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ConcatStrings(object a, object b)
        {
            return (string) a + (string) b;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsLoopEnabled(object a)
        {
            return ((SwitchWordFuncModel) a).LoopIsEnabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetUpperLimit(object a)
        {
            return ((SwitchWordFuncModel) a).UpperLimit;
        }

        /// <summary>
        /// Takes an AddressModel, not the switch model. Callers pass GetAddress(a), so the Address
        /// value must be an AddressModel.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static DataType GetDataType(object a)
        {
            return ((AddressModel) a).DataType;
        }

        /// <summary>
        /// Converts a constant to a Var typed by `b`. The builders use it for the step, lower and
        /// upper limits.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateVar(
            object a, DataType b, object c, object f, object g, object i, object o)
        {
            return DataValueConversion.DataValueConverter.ConvertConstantToVar(a, b, c, f, g, i, o);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsReverseEnabled(object a)
        {
            return ((SwitchWordFuncModel) a).ReverseIsEnabled;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAddSubtract(object a)
        {
            return ((SwitchWordFuncModel) a).AddSubtract;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLowerLimit(object a)
        {
            return ((SwitchWordFuncModel) a).LowerLimit;
        }

        /// <summary>
        /// Resolves an address model to a Var through the register address builder, using the five
        /// services. It is used for `_obj` and for variable operands.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateObjectVar(object a, object b, object c, object f, object g, object i)
        {
            return VariableFactories.RegisterAddressBuilder.lYUmE9O2fx(a, b, c, f, g, i);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SwitchLogicMode GetLogicMode(object a)
        {
            return ((SwitchWordFuncModel) a).LogicMode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SwitchFuncValueType GetLogicValueType(object a)
        {
            return ((SwitchWordFuncModel) a).LogicValueType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetLogicConstant(object a)
        {
            return ((SwitchWordFuncModel) a).LogicConstant;
        }

        /// <summary>
        /// Convert.ToUInt32 on a uint returns the same value, so this never fails.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ConvertToUint(uint a)
        {
            return Convert.ToUInt32(a);
        }

        /// <summary>
        /// Wraps a uint constant as a Var. It is used for the logic constant and the bitwise digit.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateConstantVar(uint a)
        {
            return VarConversion.ValueConverter2.ToVarFromUInt32(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetLogicVariable(object a)
        {
            return ((SwitchWordFuncModel) a).LogicVariable;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsImmediatelyAfterAction(object a)
        {
            return ((SwitchWordFuncModel) a).ImmediatelyAfterAction;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetLagTime(object a)
        {
            return ((SwitchWordFuncModel) a).LagTime;
        }

        /// <summary>
        /// Used for both time fields after the 10x scaling. The rounding and overflow rules of
        /// Convert.ToUInt32(double) apply here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ConvertDoubleToUint(double a)
        {
            return Convert.ToUInt32(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetExecutionTime(object a)
        {
            return ((SwitchWordFuncModel) a).ExecutionTime;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SwitchBitwiseMode GetBitwiseMode(object a)
        {
            return ((SwitchWordFuncModel) a).BitwiseMode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetBitwiseDigit(object a)
        {
            return ((SwitchWordFuncModel) a).BitwiseDigit;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ConvertIntToUint(int a)
        {
            return Convert.ToUInt32(a);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static SwitchFuncValueType GetAsciiValueType(object a)
        {
            return ((SwitchWordFuncModel) a).ASCIIValueType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAsciiConstant(object a)
        {
            return ((SwitchWordFuncModel) a).ASCIIConstant;
        }

        /// <summary>
        /// Reads the model property as spelled, IsUincode. It is passed as the second argument of
        /// CreateAsciiVar.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsUnicode(object a)
        {
            return ((SwitchWordFuncModel) a).IsUincode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool IsExchangeHLByte(object a)
        {
            return ((SwitchWordFuncModel) a).IsExChangeHLByte;
        }

        /// <summary>
        /// Converts text to a Var using the unicode setting and the swap-high-low-byte setting, in
        /// that order.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object CreateAsciiVar(object a, bool b, bool c)
        {
            return VarConversion.ValueConverter2.ToVarFromText(a, b, c);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetAsciiVariable(object a)
        {
            return ((SwitchWordFuncModel) a).ASCIIVariable;
        }
    }
}
