/*
 * Decides whether a bit-address control is shown, using two bound values: the address type and the
 * data type. The converter parameter chooses between two complementary rules.
 */
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Models.Mqtt;

namespace FenviDor.Hmi.Mqtt.Converters
{
    /// <summary>
    /// 多值转换器，支持小数点数值和小数点按钮的多值组合显示功能
    /// </summary>
    public class MutiVisibleConverter : IMultiValueConverter
    {
        /// <summary>
        /// 用于实现多值组合显示效果
        /// </summary>
        /// <param name="values">需要转换的多个属性值的数组,位置0是地址种类,位置1是数据类型</param>
        /// <param name="targetType">目标属性类型</param>
        /// <param name="parameter">转换操作的传递参数</param>
        /// <param name="culture">区域设置,代表具体的特定语言文化信息的类</param>
        /// <returns>修改后的数据结果</returns>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Fewer than two values, or either value still unset, hides the control instead of
            // letting the casts below fail.
            if (values.Length < 2 || values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return Visibility.Collapsed;
            }
            var p = (AddressType)values[0];
            var d = (DataType)values[1];
            // With parameter DecimalBit the control shows for a Bit address of any data type but
            // Hex, and any other parameter shows it only for Bit with Hex. For example, Bit with
            // Hex gives Collapsed under DecimalBit and Visible otherwise, and a non-Bit address is
            // Collapsed either way. A null parameter throws here.
            if (parameter.ToString() == "DecimalBit")
            {
                return p == AddressType.Bit && d != DataType.Hex ? Visibility.Visible : Visibility.Collapsed;
            }
            return p == AddressType.Bit && d == DataType.Hex ? Visibility.Visible : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
