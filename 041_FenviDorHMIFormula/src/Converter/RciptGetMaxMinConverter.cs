/*
 * Multi-binding converter that looks up the lower or upper value allowed for a DataType. Convert
 * reads the type from the first bound value, asks GetMaxMinValue for both bounds, and returns the
 * one named by the converter parameter. GetMaxMinValue can also be called on its own. Each bound
 * comes back boxed as the numeric type matching the data width, or as an empty string for types
 * with no numeric range.
 */
using FenviDor.Hmi;
using FenviDor.Hmi.Common;
using System;
using System.Globalization;
using System.Windows.Data;

namespace FenviDor.HMI.Formula.Converter
{
    public class RciptGetMaxMinConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // With no bound values the result is the integer 0, not a bound.
            if (values == null || values.Length == 0)
            {
                return 0;
            }
            var type = (DataType)values[0];
            int index = (int)values[0];
            // The parameter must be non-null and name a MinMaxLength member such as Min or Max;
            // Enum.Parse throws on any other text, and a member other than Min or Max leaves the
            // result null.
            string param = parameter.ToString();

            object minValue, maxValue;
            RciptGetMaxMinConverter.GetMaxMinValue(out minValue, out maxValue, type);

            object result = null;
            switch ((MinMaxLength)Enum.Parse(typeof(MinMaxLength), param))
            {
                case MinMaxLength.Min:
                    result = minValue;
                    break;
                case MinMaxLength.Max:
                    result = maxValue;
                    break;
            }
            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public static void GetMaxMinValue(out object min, out object max, DataType dataType)
        {
            // Both outputs start as empty strings, so String, Boolean and any type without a case
            // report empty-string bounds.
            min = string.Empty;
            max = string.Empty;
            switch (dataType)
            {

                case Hmi.DataType.Word:
                case Hmi.DataType.Reserved:
                case Hmi.DataType.VariantRead:
                    {
                        // Values are boxed with the exact width type, so a Word bound unboxes only
                        // as UInt16, not as int.
                        min = (UInt16)0;
                        max = (UInt16)65535;
                        break;
                    }

                case Hmi.DataType.Integer:
                    {
                        min = (Int16)(-32768);
                        max = (Int16)(32767);
                        break;
                    }

                case Hmi.DataType.DoubleWord:
                case Hmi.DataType.VariantWrite:
                case Hmi.DataType.Rcipt:
                    {
                        min = (UInt32)(0);
                        max = UInt32.MaxValue;
                        break;
                    }

                case Hmi.DataType.DWInteger:
                    {
                        min = Int32.MinValue;
                        max = Int32.MaxValue;
                        break;
                    }

                // BCD keeps four decimal digits in sixteen bits, hence 0 to 9999; DoubleBCD keeps
                // eight digits in thirty-two bits, giving 0 to 99999999.
                case Hmi.DataType.BCD:
                    {
                        min = System.Convert.ToUInt16(0);
                        max = System.Convert.ToUInt16(9999);
                        break;
                    }

                case Hmi.DataType.DoubleBCD:
                    {
                        min = System.Convert.ToUInt32(0);
                        max = System.Convert.ToUInt32(99999999);
                        break;
                    }

                case Hmi.DataType.Float:
                    {
                        // Float uses the Int32 range as single values; int.MaxValue 2147483647
                        // rounds up to 2147483648f in the conversion.
                        min = System.Convert.ToSingle(int.MinValue);
                        max = System.Convert.ToSingle(int.MaxValue);
                        break;
                    }

                case Hmi.DataType.String:
                    {
                        min = string.Empty;
                        max = string.Empty;
                        break;
                    }

                case Hmi.DataType.Double:
                    {
                        // Bounds are minus and plus 1e19.
                        min = -System.Convert.ToDouble(10000000000000000000);
                        max = System.Convert.ToDouble(10000000000000000000);
                        break;
                    }
                case Hmi.DataType.LWord:
                    {
                        min = (UInt64)0;
                        max = UInt64.MaxValue;
                        break;
                    }

                case Hmi.DataType.LInteger:
                    {
                        min = Int64.MinValue;
                        max = Int64.MaxValue;
                        break;
                    }

                case Hmi.DataType.Boolean:
                    {
                        min = string.Empty;
                        max = string.Empty;
                        break;
                    }
            }
        }
    }
}
