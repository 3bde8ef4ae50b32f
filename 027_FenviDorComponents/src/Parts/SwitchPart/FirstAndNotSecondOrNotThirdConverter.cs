/*
 * Turns three bound values into a Visibility: Visible only when the first is true and the second
 * false, while the third has to be set but never affects the result.
 */
using System;
using System.Globalization;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.Components.Parts.SwitchPart
{
    public class FirstAndNotSecondOrNotThirdConverter : ValueConverter<FirstAndNotSecondOrNotThirdConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything else, such as a null, a non-bool value or fewer than three values, fails
            // the index or cast and ends in the catch, giving Hidden.
            try
            {
                if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue || values[2] == DependencyProperty.UnsetValue)
                {
                    return Visibility.Hidden;
                }
                return (bool)values[0] && !(bool)values[1] ? Visibility.Visible : Visibility.Hidden;
            }
            catch
            {
                return Visibility.Hidden;
            }
        }
    }
}
