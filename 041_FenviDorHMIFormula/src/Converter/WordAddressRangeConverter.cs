/*
 * Formats the word-address range label from the abbreviation, entry count and words per entry in
 * values[0], [1] and [2]; the top address is count times width minus one, so "AB", 10 and 4 give
 * "RPW_AB: 0~39".
 */
using Torvoto.Obdetor.Commons.Windows.Converters;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace FenviDor.HMI.Formula.Converter
{
    /// <summary>
    /// 转换器: 某个字英文缩写 + 配值范围(0~255) -(+) - >  字地址库
    /// </summary>
    public class WordAddressRangeConverter: ValueConverter<WordAddressRangeConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {
            // Unresolved inputs pass UnsetValue straight through before any cast runs.
            if (values.Any(t => Equals(t, DependencyProperty.UnsetValue)))
            {
                return DependencyProperty.UnsetValue;
            }
            var width = (int)values[2];
            var abbreviation = (string)values[0];
            var count = (int)values[1];
            return "RPW_" + abbreviation + ": " + "0~" + (count * width - 1);
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
