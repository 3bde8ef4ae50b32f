/*
 * Turns an operand model into a Var for a target data type. A variable operand is handed to the
 * register address builder along with the five constant objects the caller passes in. A constant
 * operand has its text parsed as the numeric type that dataType selects, and the matching
 * ValueConverter2 method wraps the result in a Var. Any other operand kind, or a data type without
 * a case, raises InvalidOperationException.
 */
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Data;
using System;

namespace DataValueConversion
{
    internal static partial class DataValueConverter
    {
        public static Var ConvertConstantToVar(this DataInfoBaseModel cModel, DataType dataType, object constInt16, object constInt32, object constInt64, object constFloat, object constDouble)
        {
            Var var = default;

            var numberType = cModel.Type;

            // Variable operands return before the dataType switch, so dataType is never checked on
            // this path.
            if (numberType == NumberType.Variable)
            {
                var handleModel = cModel;
                return VariableFactories.RegisterAddressBuilder.ToVar(handleModel.Variable, constInt16, constInt32, constInt64, constFloat, constDouble);
            }

            if (numberType != NumberType.Constant)
            {
                throw new InvalidOperationException("NumberType数据异常" + cModel.Type.ToString());
            }

            // Each case casts Constant to string, so a non-string value throws
            // InvalidCastException. TryParse results are ignored, so null, empty or out-of-range
            // text gives zero: "70000" under UINT16 becomes 0.
            switch (dataType)
            {
                // BINARY uses the same 16-bit unsigned conversion, just as BIN shares the 32-bit
                // one below.
                case DataType.UINT16:
                case DataType.BINARY:
                    ushort.TryParse((string)cModel.Constant, out ushort constVal6);
                    var = VarConversion.ValueConverter2.ToVarFromUInt16(constVal6);
                    break;
                case DataType.INT16:
                    short.TryParse((string)cModel.Constant, out short constVal2);
                    var = VarConversion.ValueConverter2.ToVarFromInt16(constVal2);
                    break;
                case DataType.UINT32:
                case DataType.BIN:
                    uint.TryParse((string)cModel.Constant, out uint constVal7);
                    var = VarConversion.ValueConverter2.ToVarFromUInt32(constVal7);
                    break;
                case DataType.UINT64:
                    ulong.TryParse((string)cModel.Constant, out ulong constVal10);
                    var = VarConversion.ValueConverter2.ToVarFromUInt64(constVal10);
                    break;
                case DataType.INT32:
                    int.TryParse((string)cModel.Constant, out int constVal4);
                    var = VarConversion.ValueConverter2.ToVarFromInt32(constVal4);
                    break;
                // Float and double text is parsed with the current culture, so the decimal
                // separator accepted depends on the machine's settings.
                case DataType.FLOAT:
                    float.TryParse((string)cModel.Constant, out float constVal8);
                    var = VarConversion.ValueConverter2.ToVarFromSingle(constVal8);
                    break;
                case DataType.DOUBLE:
                    double.TryParse((string)cModel.Constant, out double constVal5);
                    var = VarConversion.ValueConverter2.ToVarFromDouble(constVal5);
                    break;
                case DataType.LONG:
                    long.TryParse((string)cModel.Constant, out long constVal);
                    var = VarConversion.ValueConverter2.ToVarFromInt64(constVal);
                    break;
                default:
                    throw new InvalidOperationException("DataType数据异常" + dataType.ToString());
            }

            return var;
        }
    }
}
