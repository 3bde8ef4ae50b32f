/*
 * Turns a digit count into the widest signed range that fits in that many decimal digits, to bound
 * a scale's minimum or maximum. ConverterParameter "Min" selects the lower bound and "Max" the
 * upper bound. Counts 1 to 9 give minus or plus 10^n − 1. Any other count, including 0, negatives
 * or 10 and above, falls back to Int32.MinValue or Int32.MaxValue.
 */
using System;
using System.Windows.Data;

namespace FenviDor.Components.Converter
{
    [ValueConversion(typeof(int),typeof(int))]
    public class ScaleMinMaxLimitConverter : IValueConverter
    {
        /// <summary>
        /// Example: 3 digits gives -999, and 0 or 12 digits give Int32.MinValue.
        /// </summary>
        public static int GetMinValueByBits(int value)
        {
            switch (value)
            {
                case 1:
                    return -9;
                case 2:
                    return -99;
                case 3:
                    return -999;
                case 4:
                    return -9999;
                case 5:
                    return -99999;
                case 6:
                    return -999999;
                case 7:
                    return -9999999;
                case 8:
                    return -99999999;
                case 9:
                    return -999999999;
                default:
                    return Int32.MinValue;
            }
        }

        /// <summary>
        /// Example: 5 gives 99999. Ten nines would exceed Int32.MaxValue (2147483647), so counts
        /// from 10 take the default branch.
        /// </summary>
        public static int GetMaxValueByBits(int value)
        {
            switch (value)
            {
                case 1:
                    return 9;
                case 2:
                    return 99;
                case 3:
                    return 999;
                case 4:
                    return 9999;
                case 5:
                    return 99999;
                case 6:
                    return 999999;
                case 7:
                    return 9999999;
                case 8:
                    return 99999999;
                case 9:
                    return 999999999;
                default:
                    return Int32.MaxValue;
            }
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The parameter must be non-null, or this ToString call throws.
            string method = parameter.ToString();

            switch (method)
            {
                case "Min":
                    // The value must be a boxed int; a long, a double or a string throws
                    // InvalidCastException on unboxing.
                    return GetMinValueByBits((int)value);
                case "Max":
                    return GetMaxValueByBits((int)value);
                default:
                    // Any parameter other than "Min" or "Max" throws, with a message saying the
                    // parameter type is invalid.
                    throw new System.Reflection.TargetParameterCountException("参数类型不合法");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ConvertBack throws, so bindings must be one-way.
            throw new NotImplementedException();
        }
    }
}
