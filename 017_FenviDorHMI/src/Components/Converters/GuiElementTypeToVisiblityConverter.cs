/*
 * Shows or hides a panel from a GuiElementType and an optional "db" parameter. Recipe elements are
 * visible except where the parameter is "db". DbOperation elements are visible only where it is
 * "db", and every other type is visible whatever the parameter.
 */
namespace FenviDor.Hmi.Components.Converters
{
    using System;
    using FenviDor.Hmi.Components.Common;
    using System.Windows;
    using System.Windows.Data;

    public class GuiElementTypeToVisiblityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null or unset input collapses, while a known value of any other type falls through
            // to Visible.
            if (value == DependencyProperty.UnsetValue || value == null)
            {
                return Visibility.Collapsed;
            }

            var type = (GuiElementType)value;
            switch (type)
            {
                case GuiElementType.Recipe:
                    if (parameter != null && parameter.ToString() == "db") { return Visibility.Collapsed; }
                    return Visibility.Visible;
                case GuiElementType.DbOperation:
                    if (parameter != null && parameter.ToString() == "db") { return Visibility.Visible; }
                    return Visibility.Collapsed;
            }

            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
