/*
 * Maps a window function of a switch to the visibility of one settings control, chosen by the
 * converter parameter ("Action", "IsAutoPopup" or anything else). Close hides every control, while
 * OpenDialog and OpenPopup show every control. OpenForm shows only "Action", and OpenWindow shows
 * only "Action" and "IsAutoPopup". ToggleInterface shows everything except "IsAutoPopup".
 * Unrecognized values are collapsed. ConvertBack is not supported.
 */
using FenviDor.Hmi.Components.Parts.SwitchPart;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.Hmi.Components.Parts.Switch.Converters
{
    public class SwitchWindowFuncTypeToVisibleConverter : IValueConverter
    {
        public object Convert(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == DependencyProperty.UnsetValue)
            {
                return true;
            }

            // Comparing names lets the bound value be either the enum or its string form.
            if (value.ToString()==SwitchWindowFuncType.Close.ToString())
            {
                return Visibility.Collapsed;
            }
            else if (value.ToString() == SwitchWindowFuncType.OpenDialog.ToString())
            {
                return Visibility.Visible;
            }
            else if(value.ToString() == SwitchWindowFuncType.OpenForm.ToString())
            {
                // The null-conditional operator makes a missing parameter count as "not Action",
                // so OpenForm hides the control.
                if (parameter?.ToString() == "Action")
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
            else if(value.ToString() == SwitchWindowFuncType.OpenPopup.ToString())
            {
                return Visibility.Visible;
            }
            else if(value.ToString() == SwitchWindowFuncType.OpenWindow.ToString())
            {
                if (parameter?.ToString() == "IsAutoPopup" || parameter?.ToString() == "Action")                
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
            else if(value.ToString() == SwitchWindowFuncType.ToggleInterface.ToString())
            {
                // Only the auto-popup control is hidden for ToggleInterface; a null or other
                // parameter stays visible.
                if (parameter?.ToString() == "IsAutoPopup")
                {
                    return Visibility.Collapsed;
                }
                return Visibility.Visible;
            }
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, System.Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new System.NotSupportedException();
        }
    }
}
