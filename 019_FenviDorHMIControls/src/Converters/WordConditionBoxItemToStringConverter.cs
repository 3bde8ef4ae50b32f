/*
 * Formats a condition item as text. values[0] is a NumberType that decides whether the string in
 * values[1] or the double in values[2] goes into the format string taken from the
 * ConverterParameter. ConvertBack is unsupported.
 */
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using System;
using System.Windows.Data;

namespace FenviDor.HMI.Controls.Converters
{
    public class WordConditionBoxItemToStringConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType,
                              object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or non-string parameter falls back to "{0}", which prints the value alone.
            var format = parameter as string ?? ("{0}");
            if (values.Length >= 3 &&
                values[0] is NumberType &&
                values[1] is string &&
                values[2] is double)
            {
                switch ((NumberType)values[0])
                {
                    case NumberType.Variable:
                        return string.Format(format, (string)values[1]);

                    case NumberType.Constant:
                        // double.ToString() uses the current thread culture, not the culture
                        // argument, so 1.5 may print as "1,5".
                        return string.Format(format, ((double)values[2]).ToString());
                }
            }
            // Fewer than three values, wrong value types, or any other NumberType all give empty
            // text.
            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
