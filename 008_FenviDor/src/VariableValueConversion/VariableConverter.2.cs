using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Models.Number;
using System;
using System.ComponentModel;

namespace VariableValueConversion
{
    /// <summary>
    /// Turns the configured values of screen elements into runtime Var values, either from a fixed
    /// constant or through the register address builder.
    /// </summary>
    static class VariableConverter
    {
        /// <summary>
        /// Returns null instead of throwing when the number type is neither Variable nor Constant,
        /// or when a constant's data type has no case below.
        /// </summary>
        public static Var ConvertNumberValue(this object number, DataType dataType, object hmi, object hmiConnection, object subUnitLogList, object modelLogList, object context)
        {
            Var result = null;
            NumberModel model = (NumberModel)number;
            NumberType numberType = model.Type;

            if (numberType == NumberType.Variable)
            {
                result = (Var)VariableFactories.RegisterAddressBuilder.lYUmE9O2fx(model.Variable, hmi, hmiConnection, subUnitLogList, modelLogList, context);
            }
            else if (numberType == NumberType.Constant)
            {
                // Convert rounds fractional input to the nearest even integer, so 2.5 becomes 2
                // and 3.5 becomes 4. Values outside the target range throw OverflowException, for
                // example 70000 or -1 for UShort.
                switch (dataType)
                {
                    case DataType.UShort:
                    // BCD16 and BCD32 constants are stored as plain unsigned values here, and no
                    // BCD encoding happens in this method.
                    case DataType.BCD16:
                        result = (Var)VarConversion.ValueConverter2.ToVarFromUInt16(Convert.ToUInt16(model.Constant));
                        break;
                    case DataType.Short:
                        result = (Var)VarConversion.ValueConverter2.ToVarFromInt16(Convert.ToInt16(model.Constant));
                        break;
                    case DataType.UInt:
                    case DataType.BCD32:
                        result = (Var)VarConversion.ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(model.Constant));
                        break;
                    case DataType.Int:
                        result = (Var)VarConversion.ValueConverter2.ToVarFromInt32(Convert.ToInt32(model.Constant));
                        break;
                    case DataType.Float:
                        result = (Var)VarConversion.ValueConverter2.ToVarFromSingle(Convert.ToSingle(model.Constant));
                        break;
                    case DataType.Double:
                        result = (Var)VarConversion.ValueConverter2.ToVarFromDouble(Convert.ToDouble(model.Constant));
                        break;
                    case DataType.ULong:
                        result = (Var)VarConversion.ValueConverter2.ToVarFromUInt64(Convert.ToUInt64(model.Constant));
                        break;
                    case DataType.Long:
                        result = (Var)VarConversion.ValueConverter2.ToVarFromInt64(Convert.ToInt64(model.Constant));
                        break;
                }
            }

            return result;
        }

        /// <summary>
        /// isInit and isBindNeeded only reach the String constant path; the Variable path does not
        /// pass them on.
        /// </summary>
        public static Var ConvertVariableValue(this object v, DataType dataType, object hmi, object hmiConnection, object subUnitLogList, object modelLogList, object context, bool isInit = false, bool isBindNeeded = false)
        {
            VariableData data = (VariableData)v;

            switch (data.VariableType)
            {
                case VariableType.Constant:
                    switch (dataType)
                    {
                        case DataType.Short:
                        // Bit constants become signed 16-bit values here, while
                        // ConvertAddressValue makes them unsigned.
                        case DataType.Bit:
                            return (Var)VarConversion.ValueConverter2.ToVarFromInt16(Convert.ToInt16(data.Constant));
                        case DataType.Int:
                            return (Var)VarConversion.ValueConverter2.ToVarFromInt32(Convert.ToInt32(data.Constant));
                        case DataType.UShort:
                        case DataType.BCD16:
                        case DataType.Hex16:
                        case DataType.Binary16:
                            return (Var)VarConversion.ValueConverter2.ToVarFromUInt16(Convert.ToUInt16(data.Constant));
                        case DataType.UInt:
                        case DataType.BCD32:
                        case DataType.Hex32:
                        case DataType.Binary32:
                            return (Var)VarConversion.ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(data.Constant));
                        case DataType.Long:
                            return (Var)VarConversion.ValueConverter2.ToVarFromInt64(Convert.ToInt64(data.Constant));
                        case DataType.ULong:
                            return (Var)VarConversion.ValueConverter2.ToVarFromUInt64(Convert.ToUInt64(data.Constant));
                        case DataType.Float:
                            return (Var)VarConversion.ValueConverter2.ToVarFromSingle(Convert.ToSingle(data.Constant));
                        case DataType.Double:
                            return (Var)VarConversion.ValueConverter2.ToVarFromDouble(Convert.ToDouble(data.Constant));
                        case DataType.String:
                            return (Var)VarConversion.ValueConverter2.ToVarFromText(Convert.ToString(data.Constant), isInit, isBindNeeded);
                    }
                    // A constant whose data type has no case falls through to the exception below,
                    // the same as an unknown variable type.
                    break;
                case VariableType.Variable:
                    return VariableFactories.RegisterAddressBuilder.TQXmrQZSqM(data.Variable, hmi, hmiConnection, subUnitLogList, modelLogList, context, false);
            }

            throw new InvalidEnumArgumentException();
        }

        /// <summary>
        /// A String constant is rejected here and ends in InvalidEnumArgumentException, unlike in
        /// ConvertVariableValue.
        /// </summary>
        public static Var ConvertAddressValue(this object v, DataType dataType, object hmi, object hmiConnection, object subUnitLogList, object modelLogList, object context)
        {
            VariableData data = (VariableData)v;

            switch (data.VariableType)
            {
                case VariableType.Constant:
                    switch (dataType)
                    {
                        case DataType.UShort:
                        case DataType.BCD16:
                        case DataType.Hex16:
                        case DataType.Binary16:
                        case DataType.Bit:
                            return (Var)VarConversion.ValueConverter2.ToVarFromUInt16(Convert.ToUInt16(data.Constant));
                        case DataType.Short:
                            return (Var)VarConversion.ValueConverter2.ToVarFromInt16(Convert.ToInt16(data.Constant));
                        case DataType.UInt:
                        case DataType.BCD32:
                        case DataType.Hex32:
                        case DataType.Binary32:
                            return (Var)VarConversion.ValueConverter2.ToVarFromUInt32(Convert.ToUInt32(data.Constant));
                        case DataType.Int:
                            return (Var)VarConversion.ValueConverter2.ToVarFromInt32(Convert.ToInt32(data.Constant));
                        case DataType.Float:
                            return (Var)VarConversion.ValueConverter2.ToVarFromSingle(Convert.ToSingle(data.Constant));
                        case DataType.Double:
                            return (Var)VarConversion.ValueConverter2.ToVarFromDouble(Convert.ToDouble(data.Constant));
                        case DataType.ULong:
                            return (Var)VarConversion.ValueConverter2.ToVarFromUInt64(Convert.ToUInt64(data.Constant));
                        case DataType.Long:
                            return (Var)VarConversion.ValueConverter2.ToVarFromInt64(Convert.ToInt64(data.Constant));
                        case DataType.String:
                            break;
                    }
                    break;
                // The Variable case sets the requested DataType on the AddressData before the
                // builder is called, and the model object keeps that type afterwards. A Variable
                // that is not AddressData throws InvalidCastException.
                case VariableType.Variable:
                    ((AddressData)data.Variable).DataType = dataType;
                    return VariableFactories.RegisterAddressBuilder.TQXmrQZSqM(data.Variable, hmi, hmiConnection, subUnitLogList, modelLogList, context, false);
            }

            throw new InvalidEnumArgumentException();
        }
    }
}
