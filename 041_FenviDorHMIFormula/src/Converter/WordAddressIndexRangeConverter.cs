/*
 * Formats the word-index range label from the abbreviation in values[0] and the entry count in
 * values[1]; for example "AB" with 256 gives "RPWI_AB: 0~255".
 */
using Torvoto.Obdetor.Commons.Windows.Converters;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;

namespace FenviDor.HMI.Formula.Converter
{
    /// <summary>
    /// 转换器: 某个字英文缩写 + 配值范围(0~255) -(+) - > 字地址库
    /// </summary>
    public class WordAddressIndexRangeConverter : ValueConverter<WordAddressIndexRangeConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter,
            CultureInfo culture)
        {
            // While any binding is still unresolved, UnsetValue is passed on so the binding falls
            // back instead of the casts below failing.
            if (values.Any(t => Equals(t, DependencyProperty.UnsetValue)))
            {
                return DependencyProperty.UnsetValue;
            }
            var abbreviation = (string)values[0];
            var count = (int)values[1];
            return "RPWI_" + abbreviation + ": " + "0~" + (count - 1);
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
