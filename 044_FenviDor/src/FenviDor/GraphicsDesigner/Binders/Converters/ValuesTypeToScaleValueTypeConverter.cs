using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    /// <summary>
    /// A meter's value type as the scale's value type; the two enums name the same kinds
    /// (Constant, Variables).
    /// </summary>
    public class ValuesTypeToScaleValueTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is ValuesType))
            {
                return DependencyProperty.UnsetValue;
            }
            return (ValuesType)value == ValuesType.Variables ? ScaleValueType.Variables : ScaleValueType.Constant;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
