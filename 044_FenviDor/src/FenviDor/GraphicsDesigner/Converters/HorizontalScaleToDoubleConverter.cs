using System;
using System.Windows.Data;

namespace FenviDor.GraphicsDesigner.Converters
{
    /// <summary>
    /// The text shape's horizontal scale from the font's flag and percentage (values in that order):
    /// enabled, 150 gives 1.5; disabled, 1 (the shape's default, no scaling).
    /// </summary>
    public class HorizontalScaleToDoubleConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values == null || values.Length != 2 || !(values[0] is bool) || !(bool)values[0] || !(values[1] is int))
                return 1d;
            return (int)values[1] / 100d;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
