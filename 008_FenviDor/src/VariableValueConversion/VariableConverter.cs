/*
 * Turns a number or variable model into a Var for a requested DataType. Each method reads whether
 * the source holds a constant or a variable reference. A constant is converted with Convert to the
 * integer or floating type that matches the DataType's width and sign, then wrapped by the
 * matching VarFactory call. A variable reference is passed to RegisterCompiler.BuildAddressValue,
 * together with the five pass-through arguments. The source is typed as object and cast inside, so
 * a source of the wrong model type throws InvalidCastException at the cast. The two VariableData
 * methods differ in String and YMD handling, and in whether the variable's DataType is overwritten
 * first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using Caliburn.Micro;
using Csla;
using AddressCompiler;
using Torvoto.Encoding.Conversion;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Number;

namespace VariableValueConversion
{
    internal static class VariableConverter
    {
        /// <summary>
        /// Works on a NumberModel. If Type is neither Variable nor Constant, no branch runs and the
        /// method returns null. In the Variable branch, dataType is ignored and arg1 to arg5 are
        /// forwarded unchanged.
        /// </summary>
        public static Var ConvertNumberModel(this object source, DataType dataType, Object arg1, Object arg2, Object arg3, Object arg4, Object arg5)
        {
            Var result = null;
            NumberType numberType = ((NumberModel)source).Type;

            if (numberType == NumberType.Variable)
            {
                // Uses the BuildAddressValue overload without the trailing false argument that the
                // other two methods pass.
                result = RegisterCompiler.BuildAddressValue(((NumberModel)source).Variable, arg1, arg2, arg3, arg4, arg5);
            }
            else if (numberType == NumberType.Constant)
            {
                // Unlike the other two methods, an unhandled data type does not throw; result
                // simply stays null. The model's plain names (UInt16, Int16, ...) share the case of
                // the PLC name they stand for (Word, Int, ...).
                switch (dataType)
                {
                    case DataType.BCD16:
                    case DataType.Word:
                    case DataType.UInt16:
                        // Convert.ToUInt16 parses string constants, turns a null constant into 0,
                        // and throws OverflowException outside 0 to 65535; for example, -1 or
                        // 70000 both throw.
                        result = VarFactory.UShortToVar(Convert.ToUInt16(((NumberModel)source).Constant));
                        break;
                    case DataType.Int:
                    case DataType.Int16:
                        result = VarFactory.ShortToVar(Convert.ToInt16(((NumberModel)source).Constant));
                        break;
                    case DataType.BCD32:
                    case DataType.DWord:
                    case DataType.UInt32:
                        result = VarFactory.UIntToVar(Convert.ToUInt32(((NumberModel)source).Constant));
                        break;
                    case DataType.Int32:
                        result = VarFactory.IntToVar(Convert.ToInt32(((NumberModel)source).Constant));
                        break;
                    case DataType.Real:
                    case DataType.Single:
                        // Narrowing to float rounds to the nearest single value, so a constant of
                        // 0.1 comes out as about 0.100000001.
                        result = VarFactory.FloatToVar(Convert.ToSingle(((NumberModel)source).Constant));
                        break;
                    case DataType.LReal:
                    case DataType.Double:
                        result = VarFactory.DoubleToVar(Convert.ToDouble(((NumberModel)source).Constant));
                        break;
                    case DataType.LWord:
                    case DataType.UInt64:
                        // The 64-bit cases keep full integer precision, so a constant such as 2^63
                        // survives here but would overflow on the Int64 path below.
                        result = VarFactory.ULongToVar(Convert.ToUInt64(((NumberModel)source).Constant));
                        break;
                    case DataType.Int64:
                        result = VarFactory.LongToVar(Convert.ToInt64(((NumberModel)source).Constant));
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// Works on a VariableData. firstFlag and secondFlag are used only by the String case. Any
        /// DataType without a case, or any VariableType other than Constant or Variable, throws
        /// InvalidEnumArgumentException with no message.
        /// </summary>
        public static Var ConvertVariableData(this object source, DataType dataType, Object arg1, Object arg2, Object arg3, Object arg4, Object arg5, Boolean firstFlag = false, Boolean secondFlag = false)
        {
            VariableType variableType = ((VariableData)source).VariableType;

            if (variableType == VariableType.Constant)
            {
                switch (dataType)
                {
                    case DataType.Int:
                    case DataType.Int16:
                        return VarFactory.ShortToVar(Convert.ToInt16(((VariableData)source).Constant));
                    case DataType.Int32:
                        return VarFactory.IntToVar(Convert.ToInt32(((VariableData)source).Constant));
                    case DataType.BCD16:
                    case DataType.Word:
                    case DataType.UInt16:
                        return VarFactory.UShortToVar(Convert.ToUInt16(((VariableData)source).Constant));
                    case DataType.BCD32:
                    case DataType.DWord:
                    case DataType.UInt32:
                        return VarFactory.UIntToVar(Convert.ToUInt32(((VariableData)source).Constant));
                    case DataType.Int64:
                        return VarFactory.LongToVar(Convert.ToInt64(((VariableData)source).Constant));
                    case DataType.LWord:
                    case DataType.UInt64:
                        return VarFactory.ULongToVar(Convert.ToUInt64(((VariableData)source).Constant));
                    case DataType.Real:
                    case DataType.Single:
                        return VarFactory.FloatToVar(Convert.ToSingle(((VariableData)source).Constant));
                    case DataType.LReal:
                    case DataType.Double:
                        return VarFactory.DoubleToVar(Convert.ToDouble(((VariableData)source).Constant));
                    // Hex and Binary variants share the width of the plain unsigned types, so a
                    // 16-bit constant of 0xFFFF (65535) fits here.
                    case DataType.Hex16:
                    case DataType.Binary16:
                        return VarFactory.UShortToVar(Convert.ToUInt16(((VariableData)source).Constant));
                    case DataType.Hex32:
                    case DataType.Binary32:
                        return VarFactory.UIntToVar(Convert.ToUInt32(((VariableData)source).Constant));
                    case DataType.String:
                        // Only path that yields a string Var. Convert.ToString turns a null
                        // constant into an empty string before the flags are applied.
                        return VarFactory.StringToVar(Convert.ToString(((VariableData)source).Constant), firstFlag, secondFlag);
                    case DataType.YMD:
                        // YMD is converted as a signed 16-bit value here, so a constant above
                        // 32767 throws OverflowException. ConvertAddressVariable converts the same
                        // type as unsigned.
                        return VarFactory.ShortToVar(Convert.ToInt16(((VariableData)source).Constant));
                    default:
                        throw new System.ComponentModel.InvalidEnumArgumentException();
                }
            }
            else if (variableType == VariableType.Variable)
            {
                // Unlike ConvertAddressVariable, the variable's own DataType is left untouched, so
                // the requested dataType does not reach BuildAddressValue on this path.
                return RegisterCompiler.BuildAddressValue(((VariableData)source).Variable, arg1, arg2, arg3, arg4, arg5, false);
            }
            else
            {
                throw new System.ComponentModel.InvalidEnumArgumentException();
            }
        }

        /// <summary>
        /// Same constant handling as ConvertVariableData, except that String has no case and falls
        /// to the default throw. For a variable reference, dataType is first written into the
        /// variable, then used to build the address value.
        /// </summary>
        public static Var ConvertAddressVariable(this object source, DataType dataType, Object arg1, Object arg2, Object arg3, Object arg4, Object arg5)
        {
            VariableType variableType = ((VariableData)source).VariableType;

            if (variableType == VariableType.Constant)
            {
                switch (dataType)
                {
                    case DataType.BCD16:
                    case DataType.Word:
                    case DataType.UInt16:
                        return VarFactory.UShortToVar(Convert.ToUInt16(((VariableData)source).Constant));
                    case DataType.Int:
                    case DataType.Int16:
                        return VarFactory.ShortToVar(Convert.ToInt16(((VariableData)source).Constant));
                    case DataType.BCD32:
                    case DataType.DWord:
                    case DataType.UInt32:
                        return VarFactory.UIntToVar(Convert.ToUInt32(((VariableData)source).Constant));
                    case DataType.Int32:
                        return VarFactory.IntToVar(Convert.ToInt32(((VariableData)source).Constant));
                    case DataType.Real:
                    case DataType.Single:
                        return VarFactory.FloatToVar(Convert.ToSingle(((VariableData)source).Constant));
                    case DataType.LReal:
                    case DataType.Double:
                        return VarFactory.DoubleToVar(Convert.ToDouble(((VariableData)source).Constant));
                    case DataType.Hex16:
                    case DataType.Binary16:
                        return VarFactory.UShortToVar(Convert.ToUInt16(((VariableData)source).Constant));
                    case DataType.Hex32:
                    case DataType.Binary32:
                        return VarFactory.UIntToVar(Convert.ToUInt32(((VariableData)source).Constant));
                    case DataType.LWord:
                    case DataType.UInt64:
                        return VarFactory.ULongToVar(Convert.ToUInt64(((VariableData)source).Constant));
                    case DataType.Int64:
                        return VarFactory.LongToVar(Convert.ToInt64(((VariableData)source).Constant));
                    case DataType.YMD:
                        // YMD goes through the unsigned 16-bit factory here, so 0 to 65535 are
                        // accepted.
                        return VarFactory.UShortToVar(Convert.ToUInt16(((VariableData)source).Constant));
                    default:
                        // A String constant reaches this throw, although ConvertVariableData
                        // accepts it.
                        throw new System.ComponentModel.InvalidEnumArgumentException();
                }
            }
            else if (variableType == VariableType.Variable)
            {
                ((VariableData)source).Variable.DataType = dataType;
            }
            else
            {
                // Also reached when VariableType holds a value outside the declared enum members,
                // since enums accept any underlying integer.
                throw new System.ComponentModel.InvalidEnumArgumentException();
            }

            // Only the Variable branch reaches this call, because every constant case returns and
            // every other case throws. The DataType written just above stays on the shared
            // Variable object, so later readers of that object see the last requested type.
            return RegisterCompiler.BuildAddressValue(((VariableData)source).Variable, arg1, arg2, arg3, arg4, arg5, false);
        }
    }
}
