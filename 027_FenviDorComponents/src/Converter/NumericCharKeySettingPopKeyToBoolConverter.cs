/*
 * Connects a Yes/No pair of radio buttons to a NumericCharPart.SettingPopKey property. The
 * ConverterParameter "Yes" or "No" tells each button which member it represents. Convert checks
 * the button whose name equals the bound value. ConvertBack returns that member only when the
 * button has just been checked, and UnsetValue otherwise.
 */
using System;
using System.Windows;
using System.Windows.Data;
using NumericCharPart = FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.Components.Converter
{
    public class NumericCharKeySettingPopKeyToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }

            var source = (NumericCharPart.SettingPopKey)value;

            // Only the exact texts "Yes" and "No" are recognised. Anything else returns null. A
            // null bound value has already returned false above.
            switch (parameter.ToString())
            {
                case "Yes":
                    if (source == NumericCharPart.SettingPopKey.Yes)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "No":
                    if (source == NumericCharPart.SettingPopKey.No)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Read as a nullable bool, matching IsChecked on the radio button.
            var source = (bool?)value;

            switch (parameter.ToString())
            {
                case "Yes":
                    if (source.Value)
                    {
                        return NumericCharPart.SettingPopKey.Yes;
                    }
                    break;
                case "No":
                    if (source.Value)
                    {
                        return NumericCharPart.SettingPopKey.No;
                    }
                    break;
                default:
                    break;
            }

            // UnsetValue leaves the source untouched, so the source follows only the button that
            // became checked.
            return DependencyProperty.UnsetValue;
        }
    }
}
