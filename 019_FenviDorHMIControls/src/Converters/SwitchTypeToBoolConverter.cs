/*
 * Binds a SwitchType to a bool, with the parameter "ON" or "OFF" choosing which state reads as
 * true. A null or any other parameter gives null in both directions.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Hmi.Configurations;

namespace FenviDor.HMI.Controls.Converters
{
    public class SwitchTypeToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (parameter == null)
                return null;

            // value must be a boxed SwitchType, or this cast throws.
            var switchType = (SwitchType) value;
            if (parameter.ToString() == "ON")
            {
                return switchType == SwitchType.ON;
            }
            if (parameter.ToString() == "OFF")
            {
                // With "OFF" the result is exactly the negation of the "ON" test.
                return switchType != SwitchType.ON;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The cast runs before the parameter check, so a value that is not a bool throws even
            // when the parameter is null.
            var isChecked = (bool) value;
            if (parameter == null)
                return null;

            if (parameter.ToString() == "ON")
                return isChecked ? SwitchType.ON : SwitchType.OFF;
            if (parameter.ToString() == "OFF")
                return isChecked ? SwitchType.OFF : SwitchType.ON;

            return null;
        }
    }
}
