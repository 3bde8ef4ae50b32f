using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// DataField's label margin from its ControlInterval (the gap between the label and its control):
    /// the interval becomes the label's right margin. DataField binds it one way only.
    /// </summary>
    public class DoubleToDataFieldIntervalConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is double interval ? new Thickness(0, 0, interval, 0) : new Thickness(0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
