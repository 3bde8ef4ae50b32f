/*
 * Maps a DataType to the largest or smallest value it can hold, chosen by a converter parameter of
 * "Max" or "Min", so a binding can show range limits. BCD types take their maximum from
 * VariableHelper and a minimum of 0, and the other types use the limits of the matching .NET
 * numeric type.
 */
using System;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Components.Common.Variable;

namespace FenviDor.Hmi.Components.Common.Variable.Converter
{
    public class VariableValueScopeConverter : ValueConverter<VariableValueScopeConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null parameter throws here; any text other than the two names reaches the final
            // throw.
            var paraStr = parameter.ToString();
            // The bound value must unbox to DataType, otherwise the cast throws.
            var dataType = (DataType)value;

            if (paraStr == "Max")
            {
                switch (dataType)
                {
                    case DataType.BCD16:
                        return VariableHelper.MaximumBCD16;
                    case DataType.BCD32:
                        return VariableHelper.MaximumBCD32;
                    case DataType.Short:
                        return short.MaxValue;
                    case DataType.UShort:
                        return ushort.MaxValue;
                    case DataType.Int:
                        return Int32.MaxValue;
                    case DataType.UInt:
                        return UInt32.MaxValue;
                    case DataType.FParameter:
                        // float.MinValue below is the most negative float, not the smallest
                        // positive one, so the float range runs from -float.MaxValue to
                        // float.MaxValue.
                        return float.MaxValue;
                    default:
                        // Types without a case, such as String, throw instead of getting a limit.
                        throw new System.ComponentModel.InvalidEnumArgumentException(string.Format("unknown type {0}", dataType));
                }
            }
            if (paraStr == "Min")
            {
                switch (dataType)
                {
                    case DataType.BCD16:
                        return 0;
                    case DataType.BCD32:
                        return 0;
                    case DataType.Short:
                        return short.MinValue;
                    case DataType.UShort:
                        return ushort.MinValue;
                    case DataType.Int:
                        return Int32.MinValue;
                    case DataType.UInt:
                        return UInt32.MinValue;
                    case DataType.FParameter:
                        return float.MinValue;
                    default:
                        throw new System.ComponentModel.InvalidEnumArgumentException(string.Format("unknown type {0}", dataType));
                }
            }
            throw new System.IO.InvalidDataException(string.Format("unknown parameter {0}", paraStr));
        }
    }
}
