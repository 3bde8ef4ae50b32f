using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    /// <summary>
    /// The type of a number setting (NumberInfo.Type) as the scale's value type: a value read from
    /// a variable (address) gives Variables; a constant, static or BCD value gives Constant.
    /// </summary>
    public class NumberInfoTypeToScaleValueTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is NumberType))
            {
                return DependencyProperty.UnsetValue;
            }
            return (NumberType)value == NumberType.Variable ? ScaleValueType.Variables : ScaleValueType.Constant;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
