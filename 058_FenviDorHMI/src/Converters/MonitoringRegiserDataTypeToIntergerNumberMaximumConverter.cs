/*
 * Computes a digit limit from a register DataType and an int bound alongside it, and returns it as
 * a string. Some types get a fixed limit, and others get a limit reduced by that int.
 */
using System;
using System.Windows.Data;
using System.Windows;
using FenviDor.Hmi;

namespace FenviDor.HMI.Converters
{
    /// <summary>
    /// 根据寄存器数据类型和已有位数计算整数段的最大位数
    /// </summary>
    public class MonitoringRegiserDataTypeToIntergerNumberMaximumConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int result = 0;
            // Any other input, such as a wrong number of values or wrong types, leaves the result
            // at 0, so the binding shows "0".
            if (values.Length == 2 && values[0] is DataType && values[1] is int)
            {
                DataType dataType = (DataType)values[0];
                int valueInt = (int)values[1];
                switch (dataType)
                {
                    case DataType.ShortInt:
                    case DataType.SignedShortInt:
                        result = 4;
                        break;
                    case DataType.Int:
                    case DataType.SignedInt:
                        result = 8;
                        break;
                    case DataType.String:
                        result = 16;
                        break;
                    case DataType.Char:
                    case DataType.SignedChar:
                    case DataType.Float:
                    case DataType.Double:
                        // The limit shrinks as the bound count grows: Float with 3 gives 10 - 3 =
                        // 7. A count above 10 yields a negative number, which is returned as it
                        // is.
                        result = 10 - valueInt;
                        break;
                    case DataType.Long:
                    case DataType.SignedLong:
                        // Same pattern with a base of 5: Long with 2 gives 5 - 2 = 3.
                        result = 5 - valueInt;
                        break;
                    default:
                        result = 0;
                        break;
                }
            }
            return result.ToString();
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
