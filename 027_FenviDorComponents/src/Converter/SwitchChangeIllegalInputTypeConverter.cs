/*
 * Links a SwitchChangeIllegalInputType property to a pair of radio buttons. Each button's
 * ConverterParameter is its member name, "ShowErrorState" or "KeepCurrentState". Convert returns
 * true only when the bound value matches the button's member. ConvertBack writes that member when
 * its button becomes checked and returns DependencyProperty.UnsetValue when it becomes unchecked,
 * so only the newly chosen option updates the source.
 */
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using System;
using System.Windows.Data;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// 切换值部件不合法输入类别绑定转换
    /// </summary>
    public class SwitchChangeIllegalInputTypeConverter : IValueConverter
    {
        //当绑定数据源发生改变的时候调用
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null source shows the button unchecked instead of failing on the cast below.
            if (value == null)
            {
                return false;
            }

            // This is an unbox cast, so any other boxed type throws InvalidCastException. The
            // parameter must be non-null for the ToString calls below.
            SwitchChangeIllegalInputType type = (SwitchChangeIllegalInputType)value;

            if (parameter.ToString() == "ShowErrorState")
            {
                if (type == SwitchChangeIllegalInputType.ShowErrorState)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (parameter.ToString() == "KeepCurrentState")
            {
                if (type == SwitchChangeIllegalInputType.KeepCurrentState)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else
            {
                // A parameter naming neither member returns null.
                return null;
            }
        }

        //当控件的值发生改变的时候调用
        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="value">数据源</param>
        /// <param name="targetType">绑定控件</param>
        /// <param name="parameter">绑定控件的标识，就是你在radiobutton中设置的那个Content</param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed bool; null throws here.
            bool selected = (bool)value;

            if (parameter.ToString() == "ShowErrorState")
            {
                if (selected)
                {
                    return SwitchChangeIllegalInputType.ShowErrorState;
                }
            }
            else if (parameter.ToString() == "KeepCurrentState")
            { 
                if (selected)
                {
                    return SwitchChangeIllegalInputType.KeepCurrentState;
                }
            }
            // Example: unchecking "ShowErrorState" while "KeepCurrentState" becomes checked
            // returns UnsetValue here, so KeepCurrentState stays stored.
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
