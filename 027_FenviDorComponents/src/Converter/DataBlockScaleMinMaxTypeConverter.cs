/*
 * Links a DataBlockScaleMinMaxType property to one radio button per option. The binding's
 * ConverterParameter names the option that button stands for, either "UseExist" or "CustomSet".
 * Convert reports the button as checked only when the bound value equals that option. ConvertBack
 * turns a checked button into its enum value and answers an unchecked one with
 * DependencyProperty.UnsetValue. As a result, only the button that became checked writes to the
 * source.
 */
using FenviDor.Hmi.Components.Parts.DataBlockPart;
using System;
using System.Windows.Data;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// DataBlockScaleMinMaxType相关控件的绑定
    /// </summary>
    public class DataBlockScaleMinMaxTypeConverter : IValueConverter
    {
        //当绑定数据源发生改变的时候调用
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null source shows the button unchecked instead of failing on the cast below.
            if (value == null)
            {
                return false;
            }
            // This is an unbox cast, so a boxed value of any other type throws
            // InvalidCastException. The parameter must be non-null, because its ToString call
            // below would throw.
            DataBlockScaleMinMaxType radioButtonType = (DataBlockScaleMinMaxType)value;
            if (parameter.ToString() == "UseExist")
            { //判断第一个radiobutton是否被选中
                if (radioButtonType == DataBlockScaleMinMaxType.UseExist)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (parameter.ToString() == "CustomSet")
            { //判断第二个radiobutton是否被选中
                if (radioButtonType == DataBlockScaleMinMaxType.CustomSet)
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
                // A parameter naming neither option yields null, so the button gets no checked
                // state from this binding.
                return null;
            }
        }

        //当控件的值发生改变的时候调用
        /// <summary>
        /// 转换
        /// </summary>
        /// <param name="value">数据源；这里是两个checkbox的值</param>
        /// <param name="targetType">绑定控件；这里就是两个radiobutton</param>
        /// <param name="parameter">绑定控件的标识，就是你在radiobutton中设置的那个Content</param>
        /// <param name="culture"></param>
        /// <returns></returns>
        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // The value must be a boxed bool; null or any other type throws here.
            bool useTheStates = (bool)value;
            if (parameter.ToString() == "UseExist")
            { //判断第一个radiobutton是否被选中
                if (useTheStates)
                {
                    return DataBlockScaleMinMaxType.UseExist;
                }
            }
            else if (parameter.ToString() == "CustomSet")
            { //判断第二个radiobutton是否被选中
                if (useTheStates)
                {
                    return DataBlockScaleMinMaxType.CustomSet;
                }
            }
            // Example: when "CustomSet" is checked, the "UseExist" button turns false and returns
            // UnsetValue, so the CustomSet value already written to the source stays.
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
