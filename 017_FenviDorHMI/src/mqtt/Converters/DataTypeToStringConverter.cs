/*
 * Maps a DataType value to the first entry of DataTypeCollection.Fetch() whose Key equals it, for
 * display in a binding. An unset value shows an empty string.
 */
using System;
using System.Linq;
using System.Windows.Data;
using FenviDor.Hmi.Models.Mqtt;

namespace FenviDor.Hmi.Mqtt.Converters
{
    using DataType = FenviDor.Hmi.Models.Mqtt.DataType;

    /// <summary>
    /// 数据类型 to 字符串
    /// </summary>
    public class DataTypeToStringConverter:IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (System.Windows.DependencyProperty.UnsetValue == value) return string.Empty;
            // Any value that is neither unset nor a DataType fails this cast and throws. A
            // DataType with no matching entry yields null.
            DataType type=(DataType)value;
            return DataTypeCollection.Fetch().FirstOrDefault(p => p.Key == type);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
