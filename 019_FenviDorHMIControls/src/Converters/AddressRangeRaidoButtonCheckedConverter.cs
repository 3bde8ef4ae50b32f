/*
 * Maps a StateConditionType value to the checked state of one radio button and back, with the
 * converter parameter ("Range" or "Bit") naming which button the binding belongs to. Convert
 * yields true only when the value equals that button's type, and ConvertBack returns the button's
 * type only when it is checked.
 */
using System;
using System.Windows;
using FenviDor.Hmi.Components.Parts.SwitchPart;

namespace FenviDor.HMI.Controls.Converters
{
    /// <summary>
    /// 地址范围的单选按钮Checked属性转换
    /// </summary>
    public class AddressRangeRaidoButtonCheckedConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null source leaves both buttons unchecked.
            if (value == null)
            {
                return false;
            }

            // The cast unboxes value, so a non-null source must be a StateConditionType.
            var stateSaveType = (StateConditionType)value;

            if (parameter.ToString() == "Range")
            {
                if (stateSaveType == StateConditionType.Range)
                {
                    return true;
                }
                return false;
            }

            if (parameter.ToString() == "Bit")
            {
                if (stateSaveType == StateConditionType.Bit)
                {
                    return true;
                }
                return false;
            }

            // A parameter other than "Range" or "Bit" gives UnsetValue rather than a bool.
            return DependencyProperty.UnsetValue;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var isType = (bool?)value;
            // Only a checked button writes its own type; an unchecked button or an unknown
            // parameter falls through to UnsetValue, so clearing one button never writes a type.
            if (parameter.ToString() == "Bit")
            {
                if (isType.Value)
                {
                    return StateConditionType.Bit;
                }
            }
            if (parameter.ToString() == "Range")
            {
                if (isType.Value)
                {
                    return StateConditionType.Range;
                }
            }

            return DependencyProperty.UnsetValue;
        }
    }
}
