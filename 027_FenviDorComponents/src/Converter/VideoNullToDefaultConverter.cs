using System;
using System.Windows.Data;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// Passes an integer through, falling back to the integer in the converter parameter when the
    /// value is null, and in ConvertBack also when it is blank text.
    /// </summary>
    public class VideoNullToDefaultConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int parInt = 0;

            if (value == null)
            {
                // The parameter must be an integer string, otherwise Parse throws FormatException.
                parInt = Int32.Parse(parameter.ToString());
            }
            else
            {
                // The value goes through ToString, so a string such as "30" and a boxed int both
                // parse.
                parInt = Int32.Parse(value.ToString());
            }

            return parInt;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int parInt = 0;

            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
            {
                parInt = Int32.Parse(parameter.ToString());
            }
            else
            {
                parInt = Int32.Parse(value.ToString());
            }

            return parInt;
        }
    }
}
