using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi;

namespace FenviDor.HMI.Converters
{
    /// <summary>
    /// 监控数据类型到小数位显示转换器
    /// </summary>
    public class MonitoringRegiserDataTypeToDacimalNumberVisibilityConverter : IValueConverter
    {
        #region Implemented Interfaces

        #region IValueConverter

        /// <summary>
        /// 将值从绑定源传播给绑定目标。
        /// </summary>
        /// 
        /// <returns>
        /// 转换后的值。 如果该方法返回 null，则会使用有效的 null 值。
        /// </returns>
        /// <param name="value">来自绑定源的值。</param>
        /// <param name="targetType">绑定目标属性的类型。</param>
        /// <param name="parameter">要使用的转换器参数。</param>
        /// <param name="culture">要在转换器中使用的区域性。</param>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Decimal places make sense only for the listed numeric and bit types, so the field
            // shows for those.
            if (value is DataType)
            {
                var dataTypeValue = (DataType)value;
                switch (dataTypeValue)
                {
                    case DataType.Bits:
                    case DataType.Bit:
                    case DataType.Int:
                    case DataType.UInt:
                    case DataType.Real:
                    case DataType.Float:
                    case DataType.Double:
                        return Visibility.Visible;

                    default:
                        // Hidden, not Collapsed, keeps the field's space in the layout so
                        // neighbouring controls do not shift.
                        return Visibility.Hidden;
                }
            }

            // A null or non-DataType value also hides the field.
            return Visibility.Hidden;
        }

        /// <summary>
        /// 将值从绑定目标传播给绑定源。
        /// </summary>
        /// 
        /// <returns>
        /// 转换后的值。 如果该方法返回 null，则会使用有效的 null 值。
        /// </returns>
        /// <param name="value">来自绑定目标的值。</param>
        /// <param name="targetType">要转换为的类型。</param>
        /// <param name="parameter">要使用的转换器参数。</param>
        /// <param name="culture">要在转换器中使用的区域性。</param>
        /// <exception cref="NotSupportedException">不支持反向转换</exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
        #endregion
    }
}
