/*
 * Links a TrendChartModeType property to a pair of radio buttons, with ConverterParameter
 * "RealTime" or "History". Convert checks a button only when the bound mode equals the member
 * named by its parameter. ConvertBack returns that member when its button is checked and
 * DependencyProperty.UnsetValue when it is unchecked. Switching modes therefore writes the new
 * mode once and never resets it from the other button.
 */
using FenviDor.Components.Parts.TrendChartPart;
using System;

namespace FenviDor.Components.Converter
{
    public class TrendChartModeConverter : System.Windows.Data.IValueConverter
    {
        //当绑定数据源发生改变的时候调用
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null source shows the button unchecked before the unbox cast can throw.
            if (value == null)
            {
                return false;
            }
            // This is an unbox cast, so any other boxed type throws InvalidCastException. The
            // parameter must be non-null for the ToString calls below.
            TrendChartModeType radioButtonType = (TrendChartModeType)value;
            if (parameter.ToString() == "RealTime")
            { //判断第一个radiobutton是否被选中
                if (radioButtonType == TrendChartModeType.RealTime)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (parameter.ToString() == "History")
            { //判断第二个radiobutton是否被选中
                if (radioButtonType == TrendChartModeType.History)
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
                // A parameter naming neither mode returns null.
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
            // The value must be a boxed bool; null throws here.
            bool useTheStates = (bool)value;
            if (parameter.ToString() == "RealTime")
            { //判断第一个radiobutton是否被选中
                if (useTheStates)
                {
                    return TrendChartModeType.RealTime;
                }
            }
            else if (parameter.ToString() == "History")
            { //判断第二个radiobutton是否被选中
                if (useTheStates)
                {
                    return TrendChartModeType.History;
                }
            }
            // Example: checking "History" makes the "RealTime" button turn false and return
            // UnsetValue, so History stays stored.
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
