/*
 * Links a VisibilityType to two radio-button-style checks whose converter parameters are "Always"
 * and "Condition". Convert compares the int values of the bound value and the member a button
 * names, and reports whether they match. ConvertBack returns that member only when the button is
 * checked.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Graphicses;
using FenviDor.Hmi.Components.Parts;


namespace FenviDor.Components.Converter
{
    public class VisibilityTypeToRaidoButtonCheckedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {

                // Null counts as unchecked for both buttons.
                return false;
            }
            VisibilityType btnValue = (VisibilityType)value;
            
            if (parameter.ToString() == "Always")
            {
                if ((int)btnValue == (int)VisibilityType.Always)
                {
                    return true;
                }
                return false;
            }
            else if (parameter.ToString() == "Condition")
            {
                if ((int)btnValue == (int)VisibilityType.Condition)
                {
                    return true;
                }
                return false;
            }
            // Any other parameter text yields null instead of a bool.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            bool? IsChecked = (bool?)value;

            if (parameter.ToString() == "Always")
            {
                if ((bool)IsChecked)
                {
                    return VisibilityType.Always;
                }
            }
            else if (parameter.ToString() == "Condition")
            {
                if ((bool)IsChecked)
                {
                    return VisibilityType.Condition;
                }
            }

            // Returning UnsetValue for an unchecked button stops it from overwriting the member
            // that the newly checked button has just stored.
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
}
