/*
 * Shows the shared integer-part display for the ten numeric register data types. It hides the
 * display for String, for any other DataType, and for input that is not a DataType.
 */
using System;
using System.Windows.Data;
using System.Windows;
using FenviDor.Hmi;

namespace FenviDor.HMI.Converters
{
    /// <summary>
    /// 寄存器数据类型 和 整数段共有显示部分的可见性
    /// </summary>
    public class MonitoringRegiserDataTypeToIntergerNumberVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is DataType)
            {
                switch ((DataType)value)
                {
                    case DataType.ShortInt:
                    case DataType.Char:
                    case DataType.Int:
                    case DataType.Long:
                    case DataType.Float:
                    case DataType.Double:
                    case DataType.SignedShortInt:
                    case DataType.SignedChar:
                    case DataType.SignedInt:
                    case DataType.SignedLong:
                        return Visibility.Visible;

                    case DataType.String:
                    default:
                        // Hidden rather than Collapsed keeps the element's layout space, so
                        // surrounding controls do not shift when the type changes to String.
                        return Visibility.Hidden;
                }
            }
            // A null or non-DataType binding value also hides it.
            return Visibility.Hidden;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
