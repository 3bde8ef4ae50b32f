/*
 * Links a SwitchChangeType property to a pair of radio buttons whose ConverterParameter is "Bit"
 * or "Word". Convert returns true only when the bound value is the member named by the button's
 * parameter. ConvertBack writes that member back when its button becomes checked and returns
 * DependencyProperty.UnsetValue for an unchecked one. The binding source therefore only ever
 * receives the option the user picked.
 */
using FenviDor.Hmi.Components.Parts.SwitchChangePart;
using System;
using System.Windows.Data;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// 切换值部件切换值类别绑定转换
    /// </summary>
    public class SwitchChangeTypeConverter : IValueConverter
    {
        //当绑定数据源发生改变的时候调用
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null source shows the button unchecked instead of failing on the cast below.
            if (value == null)
            {
                return false;
            }

            // This is an unbox cast, so a value of another type throws InvalidCastException. The
            // parameter must be non-null.
            SwitchChangeType type = (SwitchChangeType)value;

            if (parameter.ToString() == "Bit")
            { //判断第一个radiobutton是否被选中
                if (type == SwitchChangeType.Bit)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (parameter.ToString() == "Word")
            { //判断第二个radiobutton是否被选中
                if (type == SwitchChangeType.Word)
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
                // An unrecognised parameter returns null.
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

            if (parameter.ToString() == "Bit")
            { //判断第一个radiobutton是否被选中
                if (selected)
                {
                    return SwitchChangeType.Bit;
                }
            }
            else if (parameter.ToString() == "Word")
            { //判断第二个radiobutton是否被选中
                if (selected)
                {
                    return SwitchChangeType.Word;
                }
            }
            // Example: switching from Bit to Word sends false for "Bit", which returns UnsetValue,
            // so the source keeps Word.
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
