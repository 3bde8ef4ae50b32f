/*
 * Turns an HMI number or variable model into an AddressValueRecord for a given register DataType.
 * A constant is read from the model, converted with System.Convert to the CLR type that matches
 * the data type, and then wrapped by AddressCreation.AddressFactory. A variable is instead passed
 * to RegisterMapper together with four arguments that are forwarded unchanged. ConvertNumberValue
 * works on a NumberModel and returns null for an unknown data type or number type, while
 * ConvertVariableValue works on VariableData and throws InvalidEnumArgumentException in those
 * cases. The helpers take the model as object and cast it inside, so a model of the wrong type
 * fails with InvalidCastException at the first accessor.
 */
using FenviDor.Hmi;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Number;
using Records.AddressValues;
using RegisterAddressing;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
namespace Hmi.ValueConversion
{
    internal static class ValueConverter
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double GetNumberConstant(object model)
        {
            // A null model fails here with NullReferenceException, because the cast lets null
            // through and the member access then throws.
            return ((NumberModel)model).Constant;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static NumberType GetNumberType(object model)
        {
            return ((NumberModel)model).Type;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static AddressValueRecord ConvertNumberValue(this object model, DataType dataType, object mapperArg1, object mapperArg2, object mapperArg3, object mapperArg4)
        {
            AddressValueRecord p;
            // GetNumberType can be called twice in this method, and each call casts the model
            // again; a type that is neither Constant nor Variable falls through to null.
            if (GetNumberType(model) == NumberType.Constant)
            {
                switch (dataType)
                {
                    // Word and Bcd16 share the plain unsigned 16-bit path, and this method applies
                    // no BCD encoding to the constant.
                    case DataType.Word:
                    case DataType.Bcd16:
                        {
                            // Convert.ToUInt16 rounds half to even, so 2.5 gives 2 and 3.5 gives
                            // 4; values outside 0..65535, such as -1 or 70000, throw
                            // OverflowException.
                            p = (AddressValueRecord)BoxUShort(DoubleToUShort(GetNumberConstant(model)));
                            break;
                        }
                    case DataType.Short:
                        {
                            // Values outside -32768..32767 throw OverflowException, so a constant
                            // of 40000 fails here even though it would fit the Word path.
                            p = (AddressValueRecord)BoxShort(DoubleToShort(GetNumberConstant(model)));
                            break;
                        }
                    case DataType.DWord:
                    case DataType.Bcd32:
                        {
                            // Rounding works the same way here; negatives and values above
                            // 4294967295 throw OverflowException.
                            p = (AddressValueRecord)BoxUInt(DoubleToUInt(GetNumberConstant(model)));
                            break;
                        }
                    case DataType.Int:
                        {
                            p = (AddressValueRecord)BoxInt(DoubleToInt(GetNumberConstant(model)));
                            break;
                        }
                    case DataType.Float:
                        {
                            // Narrowing to float loses precision rather than throwing; for example
                            // 0.1 becomes the nearest single-precision value.
                            p = (AddressValueRecord)BoxFloat(DoubleToFloat(GetNumberConstant(model)));
                            break;
                        }
                    case DataType.Double:
                        {
                            // NormalizeDouble returns the constant unchanged.
                            p = (AddressValueRecord)BoxDouble(NormalizeDouble(GetNumberConstant(model)));
                            break;
                        }
                    // An unlisted DataType produces a null record here rather than an exception,
                    // unlike ConvertVariableValue.
                    default:
                        p = null;
                        break;
                }
            }
            else if (GetNumberType(model) == NumberType.Variable)
                p = (AddressValueRecord)ReadNumberVariable(GetNumberVariable(model), mapperArg1, mapperArg2, mapperArg3, mapperArg4);
            else
                p = null;
            return p;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static AddressValueRecord ConvertVariableValue(this object model, DataType dataType, object mapperArg1, object mapperArg2, object mapperArg3, object mapperArg4)
        {
            // The variable type is read once and reused in both branch tests.
            VariableType p = GetVariableType(model);
            if (p == VariableType.Constant)
            {
                switch (dataType)
                {
                    case DataType.Word:
                    case DataType.Bcd16:
                        // Here the constant is an object, so the result depends on its runtime
                        // type: a null constant gives 0, a string is parsed with the current
                        // culture, and a double rounds half to even as in ConvertNumberValue.
                        return (AddressValueRecord)BoxUShort(ConvertToUInt16(GetVariableConstant(model)));
                    case DataType.Short:
                        return (AddressValueRecord)BoxShort(ConvertToInt16(GetVariableConstant(model)));
                    case DataType.DWord:
                    case DataType.Bcd32:
                        return (AddressValueRecord)BoxUInt(ConvertToUInt32(GetVariableConstant(model)));
                    case DataType.Int:
                        return (AddressValueRecord)BoxInt(ConvertToInt32(GetVariableConstant(model)));
                    case DataType.Float:
                        return (AddressValueRecord)BoxFloat(ConvertToFloat(GetVariableConstant(model)));
                    case DataType.Double:
                        return (AddressValueRecord)BoxDouble(ConvertToDouble(GetVariableConstant(model)));
                }
                // This line is reached only for a DataType that no case returns for.
                throw new InvalidEnumArgumentException();
            }
            else if (p == VariableType.Variable)
            {
                ((AddressData)GetVariableReference(model)).DataType = dataType;
                // The reference is fetched again after its DataType has been set to the requested
                // type, and that object is what goes to the mapper. The cast to AddressData in the
                // step before throws InvalidCastException if the reference is of another type.
                return (AddressValueRecord)ReadVariableValue(GetVariableReference(model), mapperArg1, mapperArg2, mapperArg3, mapperArg4);
            }
            else
                throw new InvalidEnumArgumentException();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static short DoubleToShort(double value)
        {
            // Rounds half to even, for example -1.5 gives -2, and throws OverflowException outside
            // the short range.
            return Convert.ToInt16(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BoxShort(short value)
        {
            // Despite the Box prefix, this returns the factory's result as object, and callers
            // cast it to AddressValueRecord.
            return AddressCreation.AddressFactory.CreateShort(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int DoubleToInt(double value)
        {
            return Convert.ToInt32(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BoxInt(int value)
        {
            return AddressCreation.AddressFactory.CreateInt(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ushort DoubleToUShort(double value)
        {
            return Convert.ToUInt16(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BoxUShort(ushort value)
        {
            return AddressCreation.AddressFactory.CreateUShort(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint DoubleToUInt(double value)
        {
            return Convert.ToUInt32(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BoxUInt(uint value)
        {
            return AddressCreation.AddressFactory.CreateUInt(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float DoubleToFloat(double value)
        {
            // Doubles beyond the float range become infinity instead of throwing.
            return Convert.ToSingle(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BoxFloat(float value)
        {
            return AddressCreation.AddressFactory.CreateFloat(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double NormalizeDouble(double value)
        {
            return Convert.ToDouble(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object BoxDouble(double value)
        {
            return AddressCreation.AddressFactory.CreateDouble(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetNumberVariable(object model)
        {
            return ((NumberModel)model).Variable;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadNumberVariable(object variable, object mapperArg1, object mapperArg2, object mapperArg3, object mapperArg4)
        {
            // The four mapper arguments reach RegisterMapper.MapNumberVariable unchanged and in
            // the same order.
            return RegisterMapper.MapNumberVariable(variable, mapperArg1, mapperArg2, mapperArg3, mapperArg4);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVariableConstant(object model)
        {
            // Constant is returned as object without conversion; the typed ConvertTo helpers below
            // do the conversion later.
            return ((VariableData)model).Constant;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static VariableType GetVariableType(object model)
        {
            return ((VariableData)model).VariableType;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static short ConvertToInt16(object value)
        {
            // Convert.ToInt16 of an object returns 0 for null and throws InvalidCastException if
            // the value does not implement IConvertible.
            return Convert.ToInt16(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int ConvertToInt32(object value)
        {
            return Convert.ToInt32(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static ushort ConvertToUInt16(object value)
        {
            return Convert.ToUInt16(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint ConvertToUInt32(object value)
        {
            // A string such as "-1" or a double above 4294967295 throws OverflowException here.
            return Convert.ToUInt32(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static float ConvertToFloat(object value)
        {
            return Convert.ToSingle(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static double ConvertToDouble(object value)
        {
            // Boxed numeric values of any width are accepted here, and a null constant becomes
            // 0.0.
            return Convert.ToDouble(value);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetVariableReference(object model)
        {
            return ((VariableData)model).Variable;
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ReadVariableValue(object variable, object mapperArg1, object mapperArg2, object mapperArg3, object mapperArg4)
        {
            // The result is the mapper's object, which ConvertVariableValue casts to
            // AddressValueRecord.
            return RegisterMapper.MapVariable(variable, mapperArg1, mapperArg2, mapperArg3, mapperArg4);
        }
    }
}
