using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Media;

namespace FenviDor.HMI.Controls.Converters
{
    /// <summary>
    /// The preview's horizontal scaling from the font's flag and percentage (values in that order):
    /// enabled, 150 stretches the text to one and a half times its width; disabled, no transform.
    /// </summary>
    public class HorizontalScalingTransformConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values == null || values.Length != 2 || !(values[0] is bool) || !(bool)values[0] || !(values[1] is int))
                return Transform.Identity;
            return new ScaleTransform((int)values[1] / 100.0, 1.0);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
