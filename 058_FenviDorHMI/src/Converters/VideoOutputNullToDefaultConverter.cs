using System;
using System.Windows.Data;


namespace FenviDor.HMI.Converters
{
    /// <summary>
    /// 视频输出控件 输入框- 当输入空格时与默认值转换
    /// </summary>
    public class VideoOutputNullToDefaultConverter : IValueConverter
    {
        /// <summary>
        /// DataContext 集合转换绑定到值
        /// value 需要转换的值
        /// Parameter 需要转换的默认值
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null falls back to the parameter, which must be a numeric string; any non-numeric
            // input throws FormatException.
            int defValue = 0;
            if (value == null)
            {
                defValue = int.Parse(parameter.ToString());
            }
            else
            {
                defValue = int.Parse(value.ToString());
            }
            return defValue;
        }

        /// <summary>
        /// As Convert, but blank text also falls back, so a cleared box is stored as the parameter's default.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            int defValue = 0;
            if (value == null || string.IsNullOrWhiteSpace(value.ToString()))
            {
                defValue = int.Parse(parameter.ToString());
            }
            else
            {
                defValue = int.Parse(value.ToString());
            }
            return defValue;
        }
    }
}
