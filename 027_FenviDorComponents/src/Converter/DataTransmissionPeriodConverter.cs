/*
 * Converts a period stored as a float into an integer count of tenths and back: 1.5f becomes 15,
 * and 15 becomes 0.1F * 15 = 1.5f. Values of any other type pass through unchanged.
 */
using System;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Components.Converter
{
    public class DataTransmissionPeriodConverter : ValueConverter<DataTransmissionPeriodConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (!(value is float)) return value;
            // Convert.ToInt32 rounds to the nearest integer and sends ties to the even one, so a
            // product of 2.5 becomes 2.
            return System.Convert.ToInt32((float)value * 10);
        }

        public override object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (!(value is int)) return value;
            var vale = (int)value;
            return 0.1F * vale;
        }

        /// <summary>
        /// Returns the base class's Instance rather than a new object.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
