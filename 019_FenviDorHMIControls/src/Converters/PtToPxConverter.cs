using System;
using System.Globalization;
using System.Windows.Data;

namespace FenviDor.HMI.Controls.Converters
{
    /// <summary>
    /// A font size in points as WPF device-independent pixels (1/96 inch): 72 pt is 96 px.
    /// </summary>
    public class PtToPxConverter : IValueConverter
    {
        private const double PixelsPerPoint = 96.0 / 72.0;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value, culture) * PixelsPerPoint;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Convert.ToDouble(value, culture) / PixelsPerPoint;
        }
    }
}
