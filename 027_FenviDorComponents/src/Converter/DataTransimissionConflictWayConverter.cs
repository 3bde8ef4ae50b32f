/*
 * Links a DataTransmissionDataConflictDecisionWayType property to a pair of radio buttons.
 * ConverterParameter "Source" stands for SourceAddress and "Target" for TargetAddress. Convert
 * checks a button only when the bound value is the option named by its parameter. ConvertBack
 * writes that option back when its button becomes checked and returns
 * DependencyProperty.UnsetValue otherwise, so an unchecked button leaves the source alone.
 */
using FenviDor.Hmi.Components.Parts.DataTransmissionPart;
using System;
using System.Windows.Data;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// 数据交换部件数据完成时冲突决策方式绑定转换
    /// </summary>
    public class DataTransimissionConflictWayConverter : IValueConverter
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
            DataTransmissionDataConflictDecisionWayType type = (DataTransmissionDataConflictDecisionWayType)value;

            if (parameter.ToString() == "Source")
            { 
                if (type == DataTransmissionDataConflictDecisionWayType.SourceAddress)
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
            else if (parameter.ToString() == "Target")
            {
                if (type == DataTransmissionDataConflictDecisionWayType.TargetAddress)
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
                // An unrecognised parameter returns null, leaving the button with no checked state
                // from this binding.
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

            if (parameter.ToString() == "Source")
            { //判断第一个radiobutton是否被选中
                if (selected)
                {
                    return DataTransmissionDataConflictDecisionWayType.SourceAddress;
                }
            }
            else if (parameter.ToString() == "Target")
            { //判断第二个radiobutton是否被选中
                if (selected)
                {
                    return DataTransmissionDataConflictDecisionWayType.TargetAddress;
                }
            }
            // Example: checking "Target" writes TargetAddress, and the "Source" button then turns
            // false and lands here, so the TargetAddress value stays.
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
