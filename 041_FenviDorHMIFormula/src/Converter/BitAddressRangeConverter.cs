/*
 * Builds the bit address range label from three multi-binding values: a prefix, and two ints whose
 * product gives the number of words. The label runs from 0.0 to bit 15 of the last word.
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
    public class BitAddressRangeConverter : ValueConverter<BitAddressRangeConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // An unresolved binding in any slot leaves the target unset and builds no label.
            if (values.Any(t => t == DependencyProperty.UnsetValue))
            {
                return DependencyProperty.UnsetValue;
            }

            string prefix = (string)values[0];
            int theVal1 = (int)values[1];
            int theVal2 = (int)values[2];
            // Example: prefix "B" with values 4 and 8 gives 32 words, so the label is "RPB_B:
            // 0.0~31.15".
            return "RPB_" + prefix + ": 0.0~" + (theVal1 * theVal2 - 1)+".15";

        }

        /// <summary>
        /// Returns the shared base-class Instance when the converter is used as a markup extension.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return ValueConverter<BitAddressRangeConverter>.Instance;
        }
    }
}
