/*
 * Maps a bool to WPF Visibility for one-way bindings: true shows and false collapses, and a
 * parameter whose text is "Reversal" swaps the two outcomes.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.GraphicsDesigner.Converters
{
    public class BoolToVisiblityMutualToConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if ((bool) value)
            {
                if (parameter == null)
                    return Visibility.Visible;
                if (parameter.ToString() == "Reversal")
                    return Visibility.Collapsed;
                // Any parameter text other than "Reversal" keeps the plain mapping, e.g. true with
                // "Foo" gives Visible here.
                return Visibility.Visible;
            }
            else
            {
                if (parameter != null)
                {
                    if (parameter.ToString() == "Reversal")
                        return Visibility.Visible;
                }
            }
            // Reached for false with no parameter or with a parameter other than "Reversal".
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
