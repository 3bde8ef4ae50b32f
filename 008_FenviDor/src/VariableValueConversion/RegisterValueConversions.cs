/*
 * Turns number and variable models into register descriptors for a requested DataType. Each public
 * entry point reads the model's kind through small internal accessors. A constant is converted
 * with System.Convert to the CLR type matching the DataType, passed to the matching
 * ArrayHelpers.ArrayUtility call and cast to RegisterDescriptor. A variable reference is instead
 * forwarded, with the four pass-through arguments, to RegisterAddressing.AddressRegisterBuilder.
 * ConvertNumberModel returns null for cases it does not handle, whereas ConvertVariableValue and
 * ConvertAddressValue throw InvalidEnumArgumentException, and ConvertAddressValue also writes the
 * requested DataType into the referenced AddressData before forwarding it.
 */
using System;
using System.ComponentModel;
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Number;


namespace VariableValueConversion
{
    /// <summary>
    /// Holds no state; the three public methods are extension methods on object, so they are
    /// offered on any value, but they cast it to NumberModel or VariableData and throw
    /// InvalidCastException for any other type.
    /// </summary>
    static class RegisterValueConversions
    {
        /// <summary>
        /// NoInlining keeps each public conversion as its own frame under the JIT, so it stays
        /// visible in stack traces.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static RegisterModels.RegisterDescriptor ConvertNumberModel(this object model, DataType dataType, object arg1, object arg2, object arg3, object arg4)
        {
            RegisterModels.RegisterDescriptor result = null;
            // A null model throws NullReferenceException when the Type property is read here.
            NumberType numberType = GetNumberType(model);
            if (numberType == NumberType.Variable)
            {
                // In this branch dataType is not consulted; the referenced variable and the four
                // arguments go unchanged to the builder.
                result = (RegisterModels.RegisterDescriptor)InvokeHostConversion(GetNumberVariable(model), arg1, arg2, arg3, arg4);
            }
            else if (numberType == NumberType.Constant)
            {
                switch (dataType)
                {
                    // BCD16 takes the same unsigned 16-bit path as UInt16 in this method.
                    case DataType.UInt16:
                    case DataType.BCD16:
                        // Convert.ToUInt16 rounds to the nearest integer with ties to even and
                        // throws OverflowException outside 0..65535; for example 2.5 becomes 2,
                        // 3.5 becomes 4, and -1.0 throws.
                        result = (RegisterModels.RegisterDescriptor)BoxUInt16(ToUInt16Value(GetNumberConstant(model)));
                        break;
                    case DataType.Int16:
                        // Same rounding as above within -32768..32767, so 32767.4 gives 32767
                        // while 32767.6 throws OverflowException.
                        result = (RegisterModels.RegisterDescriptor)BoxInt16(ToInt16Value(GetNumberConstant(model)));
                        break;
                    case DataType.UInt32:
                    case DataType.BCD32:
                        // Valid range is 0..4294967295, and negative constants throw
                        // OverflowException.
                        result = (RegisterModels.RegisterDescriptor)BoxUInt32(ToUInt32Value(GetNumberConstant(model)));
                        break;
                    case DataType.Int32:
                        result = (RegisterModels.RegisterDescriptor)BoxInt32(ToInt32Value(GetNumberConstant(model)));
                        break;
                    case DataType.Single:
                        // Narrowing to float can lose precision, and values beyond float range
                        // become infinity instead of throwing.
                        result = (RegisterModels.RegisterDescriptor)BoxSingle(ToSingleValue(GetNumberConstant(model)));
                        break;
                    case DataType.Double:
                        result = (RegisterModels.RegisterDescriptor)BoxDouble(ToDoubleValue(GetNumberConstant(model)));
                        break;
                    // Hex, Binary, String and any other data type leave result null, so the caller
                    // receives null rather than an exception.
                    default:
                        break;
                }
            }

            // Also null when the number type is neither Variable nor Constant.
            return result;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static RegisterModels.RegisterDescriptor ConvertVariableValue(this object variable, DataType dataType, object arg1, object arg2, object arg3, object arg4, bool stringOption1 = false, bool stringOption2 = false)
        {
            VariableType variableType = GetVariableType(variable);
            switch (variableType)
            {
                case VariableType.Number:
                    // Unlike ConvertNumberModel, Hex16, Binary16, Hex32 and Binary32 are accepted
                    // here and share the unsigned paths.
                    switch (dataType)
                    {
                        case DataType.UInt16:
                        case DataType.BCD16:
                        case DataType.Hex16:
                        case DataType.Binary16:
                            // Convert.ToUInt16 on an object goes through IConvertible: a null
                            // constant gives 0, a numeric string is parsed, a double rounds with
                            // ties to even, and out-of-range values throw OverflowException.
                            return (RegisterModels.RegisterDescriptor)BoxUInt16(ToUInt16Object(GetVariableConstant(variable)));
                        case DataType.Int16:
                            return (RegisterModels.RegisterDescriptor)BoxInt16(ToInt16Object(GetVariableConstant(variable)));
                        case DataType.UInt32:
                        case DataType.BCD32:
                        case DataType.Hex32:
                        case DataType.Binary32:
                            return (RegisterModels.RegisterDescriptor)BoxUInt32(ToUInt32Object(GetVariableConstant(variable)));
                        case DataType.Int32:
                            return (RegisterModels.RegisterDescriptor)BoxInt32(ToInt32Object(GetVariableConstant(variable)));
                        case DataType.Single:
                            return (RegisterModels.RegisterDescriptor)BoxSingle(ToSingleObject(GetVariableConstant(variable)));
                        case DataType.Double:
                            return (RegisterModels.RegisterDescriptor)BoxDouble(ToDoubleObject(GetVariableConstant(variable)));
                        case DataType.String:
                            // Of the three public methods, only this one handles String;
                            // Convert.ToString turns a null constant into an empty string, and
                            // both flags pass straight through to the ArrayUtility call.
                            return (RegisterModels.RegisterDescriptor)BoxStringValue(ToStringValue(GetVariableConstant(variable)), stringOption1, stringOption2);
                        default:
                            // Unlisted data types throw here instead of returning null.
                            throw new InvalidEnumArgumentException();
                    }
                case VariableType.Variable:
                    // dataType is not used for variable references; the reference and the four
                    // arguments go to the builder.
                    return (RegisterModels.RegisterDescriptor)ResolveVariableCall(GetVariableReference(variable), arg1, arg2, arg3, arg4);
            }

            // Reached for any variable type other than Number or Variable.
            throw new InvalidEnumArgumentException();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static RegisterModels.RegisterDescriptor ConvertAddressValue(this object variable, DataType dataType, object arg1, object arg2, object arg3, object arg4)
        {
            // Follows ConvertVariableValue case for case, except that String has no case here and
            // so throws.
            VariableType variableType = GetVariableType(variable);
            switch (variableType)
            {
                case VariableType.Number:
                    switch (dataType)
                    {
                        case DataType.UInt16:
                        case DataType.BCD16:
                        case DataType.Hex16:
                        case DataType.Binary16:
                            return (RegisterModels.RegisterDescriptor)BoxUInt16(ToUInt16Object(GetVariableConstant(variable)));
                        case DataType.Int16:
                            return (RegisterModels.RegisterDescriptor)BoxInt16(ToInt16Object(GetVariableConstant(variable)));
                        case DataType.UInt32:
                        case DataType.BCD32:
                        case DataType.Hex32:
                        case DataType.Binary32:
                            return (RegisterModels.RegisterDescriptor)BoxUInt32(ToUInt32Object(GetVariableConstant(variable)));
                        case DataType.Int32:
                            return (RegisterModels.RegisterDescriptor)BoxInt32(ToInt32Object(GetVariableConstant(variable)));
                        case DataType.Single:
                            return (RegisterModels.RegisterDescriptor)BoxSingle(ToSingleObject(GetVariableConstant(variable)));
                        case DataType.Double:
                            return (RegisterModels.RegisterDescriptor)BoxDouble(ToDoubleObject(GetVariableConstant(variable)));
                        default:
                            throw new InvalidEnumArgumentException();
                    }
                case VariableType.Variable:
                    ((AddressData)GetVariableReference(variable)).DataType = dataType;
                    return (RegisterModels.RegisterDescriptor)ResolveVariableCall(GetVariableReference(variable), arg1, arg2, arg3, arg4);
            }

            throw new InvalidEnumArgumentException();
        }

        /// <summary>
        /// Casts without a type check, so a model of another type throws InvalidCastException.
        /// </summary>
        internal static NumberType GetNumberType(object model)
        {
            return ((NumberModel)model).Type;
        }

        internal static double GetNumberConstant(object model)
        {
            return ((NumberModel)model).Constant;
        }

        /// <summary>
        /// The double overloads serve NumberModel constants in ConvertNumberModel; the object
        /// overloads further down serve VariableData constants.
        /// </summary>
        internal static short ToInt16Value(double value)
        {
            return Convert.ToInt16(value);
        }

        /// <summary>
        /// Each Box helper returns object, and callers cast it to RegisterDescriptor, which throws
        /// InvalidCastException if the ArrayUtility call returns another type.
        /// </summary>
        internal static object BoxInt16(short value)
        {
            return ArrayHelpers.ArrayUtility.QhaAkcmFyl(value);
        }

        internal static int ToInt32Value(double value)
        {
            return Convert.ToInt32(value);
        }

        internal static object BoxInt32(int value)
        {
            return ArrayHelpers.ArrayUtility.DuPAwWRrOy(value);
        }

        internal static ushort ToUInt16Value(double value)
        {
            return Convert.ToUInt16(value);
        }

        internal static object BoxUInt16(ushort value)
        {
            return ArrayHelpers.ArrayUtility.v4gARlvFh1(value);
        }

        internal static uint ToUInt32Value(double value)
        {
            return Convert.ToUInt32(value);
        }

        internal static object BoxUInt32(uint value)
        {
            return ArrayHelpers.ArrayUtility.M00AQjkTP8(value);
        }

        internal static float ToSingleValue(double value)
        {
            return Convert.ToSingle(value);
        }

        internal static object BoxSingle(float value)
        {
            return ArrayHelpers.ArrayUtility.x1WASHpwyC(value);
        }

        internal static double ToDoubleValue(double value)
        {
            return Convert.ToDouble(value);
        }

        internal static object BoxDouble(double value)
        {
            return ArrayHelpers.ArrayUtility.gFNAHX2LX2(value);
        }

        /// <summary>
        /// Returned untyped; ConvertNumberModel forwards it to the builder without inspecting it.
        /// </summary>
        internal static object GetNumberVariable(object model)
        {
            return ((NumberModel)model).Variable;
        }

        /// <summary>
        /// Used only for NumberModel variables; VariableData references go through
        /// ResolveVariableCall and a different builder method.
        /// </summary>
        internal static object InvokeHostConversion(object variable, object arg1, object arg2, object arg3, object arg4)
        {
            return RegisterAddressing.AddressRegisterBuilder.K4TXjJEU0a(variable, arg1, arg2, arg3, arg4);
        }

        internal static VariableType GetVariableType(object variable)
        {
            return ((VariableData)variable).VariableType;
        }

        /// <summary>
        /// The constant is held as object, so its runtime type decides how the Convert calls below
        /// interpret it.
        /// </summary>
        internal static object GetVariableConstant(object variable)
        {
            return ((VariableData)variable).Constant;
        }

        internal static short ToInt16Object(object value)
        {
            return Convert.ToInt16(value);
        }

        internal static int ToInt32Object(object value)
        {
            return Convert.ToInt32(value);
        }

        internal static ushort ToUInt16Object(object value)
        {
            return Convert.ToUInt16(value);
        }

        internal static uint ToUInt32Object(object value)
        {
            return Convert.ToUInt32(value);
        }

        internal static float ToSingleObject(object value)
        {
            return Convert.ToSingle(value);
        }

        internal static double ToDoubleObject(object value)
        {
            return Convert.ToDouble(value);
        }

        /// <summary>
        /// Returns object although the value is a string, matching the object parameter of
        /// BoxStringValue.
        /// </summary>
        internal static object ToStringValue(object value)
        {
            return Convert.ToString(value);
        }

        internal static object BoxStringValue(object value, bool stringOption1, bool stringOption2)
        {
            return ArrayHelpers.ArrayUtility.xefAGZdCXs(value, stringOption1, stringOption2);
        }

        /// <summary>
        /// Passed both to the AddressData cast in ConvertAddressValue and to ResolveVariableCall.
        /// </summary>
        internal static object GetVariableReference(object variable)
        {
            return ((VariableData)variable).Variable;
        }

        internal static object ResolveVariableCall(object variable, object arg1, object arg2, object arg3, object arg4)
        {
            return RegisterAddressing.AddressRegisterBuilder.xFxXprIeSp(variable, arg1, arg2, arg3, arg4);
        }
    }
}
