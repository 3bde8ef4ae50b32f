/*
 * Shows the address editor that matches a trigger condition's address kind. The ConverterParameter
 * names the editor, "WordAddress" or "BitAddress", and Convert returns Visible only when the bound
 * TriggerConditionInfo's Condition is the matching AddressType; every other case is Hidden.
 * ConvertBack throws, so the binding must be one-way.
 */
using FenviDor.Hmi.Address;
using FenviDor.Models.HMI;
using System;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// 对话框-触发条件类别转可见性
    /// </summary>
    public class DataBlockTriggerTypeToVisibilityConverter : IValueConverter
    {
        //当绑定数据源发生改变的时候调用
        public object Convert(
            object value, Type targetType, 
            object parameter, System.Globalization.CultureInfo culture)
        {
            // No null check: a null or differently typed value throws here or at the Condition
            // read below. The parameter must also be non-null.
            var TriggerConditionInfo = (FenviDor.Models.HMI.TriggerConditionInfo)value;

            var CurrentParameter = parameter.ToString();

            if (TriggerConditionInfo.Condition == AddressType.Word)
            {
                if (CurrentParameter == "WordAddress")
                {
                    return Visibility.Visible;
                }
                else
                {
                    // Hidden, unlike Collapsed, keeps the editor's layout space, so switching the
                    // address kind does not move neighbouring controls.
                    return Visibility.Hidden;
                }
            }
            else if (TriggerConditionInfo.Condition == AddressType.Bit)
            {
                if (CurrentParameter == "BitAddress")
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Hidden;
                }
            }
            else
            {
                // Any other AddressType hides both editors.
                return Visibility.Hidden;
            }
        }

        //当控件的值发生改变的时候调用
        public object ConvertBack(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
