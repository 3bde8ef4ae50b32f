/*
 * Links a DataTransmissionTwoWayType property to a pair of radio buttons. The ConverterParameter
 * is the enum member's own name, "DataConflictDecisionWay" or "DataTransmissionDirectionControl".
 * Convert returns true only for the button whose parameter matches the bound value. ConvertBack
 * returns that member when its button is checked and DependencyProperty.UnsetValue when it is
 * unchecked. The unchecked button of the pair therefore never overwrites the value the checked one
 * set.
 */
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using System;
using System.Windows.Data;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// 数据交换部件数据交换为双向绑定转换
    /// </summary>
    public class DataTransmissionTwoWayConverter : IValueConverter
    {
        //当绑定数据源发生改变的时候调用
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null source shows the button unchecked before the unbox cast can throw.
            if (value == null)
            {
                return false;
            }

            // This is an unbox cast, so a value of another type throws InvalidCastException. The
            // parameter must be non-null for the ToString calls below.
            DataTransmissionTwoWayType type = (DataTransmissionTwoWayType)value;

            if (parameter.ToString() == "DataConflictDecisionWay")
            { 
                if (type == DataTransmissionTwoWayType.DataConflictDecisionWay)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (parameter.ToString() == "DataTransmissionDirectionControl")
            {
                if (type == DataTransmissionTwoWayType.DataTransmissionDirectionControl)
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
                // A parameter that matches neither member returns null.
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

            if (parameter.ToString() == "DataConflictDecisionWay")
            { //判断第一个radiobutton是否被选中
                if (selected)
                {
                    return DataTransmissionTwoWayType.DataConflictDecisionWay;
                }
            }
            else if (parameter.ToString() == "DataTransmissionDirectionControl")
            { //判断第二个radiobutton是否被选中
                if (selected)
                {
                    return DataTransmissionTwoWayType.DataTransmissionDirectionControl;
                }
            }
            // Example: unchecking the "DataConflictDecisionWay" button returns UnsetValue, so the
            // source keeps DataTransmissionDirectionControl.
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
