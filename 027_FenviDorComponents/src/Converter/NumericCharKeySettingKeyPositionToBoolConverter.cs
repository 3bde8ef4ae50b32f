/*
 * Drives a three-button radio group from a NumericCharPart.SettingKeyPosition property. Each
 * button passes "Auto", "General" or "Assigned" as its ConverterParameter. Convert reports whether
 * the bound value equals that named member. ConvertBack returns the member only for the button
 * that became checked. The parameter strings must be identical in both directions because both
 * switch on the same literal text.
 */
using System;
using System.Windows;
using System.Windows.Data;
using NumericCharPart = FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// Holds no state; it is safe to share one instance across the three buttons of the group.
    /// </summary>
    public class NumericCharKeySettingKeyPositionToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }

            var source = (NumericCharPart.SettingKeyPosition)value;

            // For example, a value of General with parameter "Assigned" gives false, and with
            // parameter "General" gives true.
            switch (parameter.ToString())
            {
                case "Auto":
                    if (source == NumericCharPart.SettingKeyPosition.Auto)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "General":
                    if (source == NumericCharPart.SettingKeyPosition.General)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "Assigned":
                    if (source == NumericCharPart.SettingKeyPosition.Assigned)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                // Unrecognised parameter text yields null instead of a bool.
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The value is the button's IsChecked state, read as a nullable bool.
            var source = (bool?)value;

            switch (parameter.ToString())
            {
                case "Auto":
                    if (source.Value)
                    {
                        return NumericCharPart.SettingKeyPosition.Auto;
                    }
                    break;
                case "General":
                    if (source.Value)
                    {
                        return NumericCharPart.SettingKeyPosition.General;
                    }
                    break;
                case "Assigned":
                    if (source.Value)
                    {
                        return NumericCharPart.SettingKeyPosition.Assigned;
                    }
                    break;
                default:
                    break;
            }

            // Reached when the button was unchecked or the parameter is unknown. UnsetValue makes
            // the binding skip the source update, so the deselected button does not overwrite the
            // new choice.
            return DependencyProperty.UnsetValue;
        }
    }
}
