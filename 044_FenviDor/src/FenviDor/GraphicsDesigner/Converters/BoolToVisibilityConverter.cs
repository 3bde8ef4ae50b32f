/*
 * Shows an element when the bound bool equals the value given by the converter parameter, or true
 * when there is no parameter, and hides it otherwise. Hidden keeps the element's layout space.
 * Converting back is not supported.
 */
using System;
using System.Windows.Data;
using System.Windows;

namespace FenviDor.GraphicsDesigner.Converters
{
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool checkValue = true;

            if (parameter != null)
            {
                // A parameter that does not parse as a bool leaves checkValue false, so Visible
                // then means the bound value is false.
                bool.TryParse(parameter.ToString(), out checkValue);
            }

            if (checkValue == (bool)value)
            {
                return  Visibility.Visible;
            }
            else
            {
                return Visibility.Hidden;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
