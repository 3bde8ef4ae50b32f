/*
 * Binds the four rotation radio buttons to a DisplayType. Each parameter string must equal the
 * member name exactly: "Normal", "Clockwise", "Counterclockwise" or "Reverse". Convert is true
 * only when the bound value is that member. ConvertBack returns the member for a checked button.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using FenviDor.Hmi.Device;

namespace FenviDor.HMI.HMISetting.Converter
{
    public class RotationTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string textValue = (string)parameter;
            // Unboxing throws if value is null or is not a DisplayType.
            DisplayType displayType = (DisplayType)value;
            if (displayType == DisplayType.Normal && textValue.Equals("Normal"))
            {
                return true;
            }
            else if (displayType == DisplayType.Clockwise && textValue.Equals("Clockwise"))
            {
                return true;
            }
            else if (displayType == DisplayType.Counterclockwise && textValue.Equals("Counterclockwise"))
            {
                return true;
            }
            else if (displayType == DisplayType.Reverse && textValue.Equals("Reverse"))
            {
                return true;
            }
            // Every mismatched pair gives false; for example, Clockwise with the parameter
            // "Reverse" is false.
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var textValue = (bool)value;
            string text = (string)parameter;
            if (textValue && text.Equals("Normal"))
            {
                return DisplayType.Normal;
            }
            else if (textValue && text.Equals("Clockwise"))
            {
                return DisplayType.Clockwise;
            }
            else if (textValue && text.Equals("Counterclockwise"))
            {
                return DisplayType.Counterclockwise;
            }
            else if (textValue && text.Equals("Reverse"))
            {
                return DisplayType.Reverse;
            }
            // Unchecked buttons return null, not DependencyProperty.UnsetValue, so the binding
            // still attempts an update with null.
            return null;
        }
    }
}
