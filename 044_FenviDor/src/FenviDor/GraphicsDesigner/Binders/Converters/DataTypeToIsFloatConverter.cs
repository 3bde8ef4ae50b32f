/*
 * A one-way WPF value converter that reports whether a DataType is a floating-point type.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi;

#region

#endregion

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class DataTypeToIsFloatConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only Float and Double give true. Every other DataType gives false, and a null value
            // throws on unboxing.
            return (DataType)value == DataType.Float || (DataType)value == DataType.Double;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
