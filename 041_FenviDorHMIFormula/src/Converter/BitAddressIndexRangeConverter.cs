/*
 * Builds the range label for bit-indexed addresses from two multi-binding values, a prefix string
 * and an int count. The count marks the last word, and the label runs from bit 0.0 to bit 15 of
 * that word.
 */
namespace FenviDor.HMI.Formula.Converter
{
    using Torvoto.Obdetor.Commons.Windows.Converters;
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Markup;

    /// <summary>
    /// 位地址显示格式
    /// </summary>
    public class BitAddressIndexRangeConverter : ValueConverter<BitAddressIndexRangeConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // If any binding has not resolved yet, the converter returns UnsetValue and no label
            // is built.
            if (values.Any(t => t == DependencyProperty.UnsetValue))
            {
                return DependencyProperty.UnsetValue;
            }

            string prefix = (string)values[0];
            int theVal1 = (int)values[1];
            // Example: prefix "A" with count 10 gives "RPBI_A: 0.0~9.15". The casts above throw if
            // values[0] is not a string or values[1] is not a boxed int.
            return "RPBI_" + prefix + ": 0.0~" + (theVal1 - 1)+".15";

        }

        /// <summary>
        /// XAML markup use receives the shared Instance held by the ValueConverter base, so no new
        /// converter is made each time.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return ValueConverter<BitAddressIndexRangeConverter>.Instance;
        }
    }
}
