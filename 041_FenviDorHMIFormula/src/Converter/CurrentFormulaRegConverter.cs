/*
 * Multi-value converter that shows the current formula register as "RPI_" plus the prefix and a
 * fixed ": 0".
 */
namespace FenviDor.HMI.Formula.Converter
{
    using System;
    using System.Globalization;
    using System.Linq;
    using System.Windows;
    using System.Windows.Markup;
    using Torvoto.Obdetor.Commons.Windows.Converters;

    /// <summary>
    /// IPC FORMULA 信息
    /// </summary>
    class CurrentFormulaRegConverter : ValueConverter<CurrentFormulaRegConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Every binding is checked for UnsetValue, even though only values[0] is read.
            if (values.Any(t => t == DependencyProperty.UnsetValue))
            {
                return DependencyProperty.UnsetValue;
            }

            string prefix = (string)values[0];
            // Example: prefix "C" gives "RPI_C: 0". The cast throws if values[0] is not a string.
            return "RPI_"+prefix + ": 0";
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return ValueConverter<CurrentFormulaRegConverter>.Instance;
        }
    }
}
