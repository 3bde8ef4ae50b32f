/*
 * Decides whether a query-editor field is shown for a given GuiQueryElementType. The bound value
 * is the element type and the converter parameter names the field, so one converter serves many
 * fields. A Range element shows the Group, Range and Keyword fields and hides the rest. Other
 * types show Date, Order, Register and Time. They also show Keyword unless the type is Register or
 * Order.
 */
namespace FenviDor.Hmi.Components.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;

    public class ElementTypeToVisiblityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == DependencyProperty.UnsetValue || value == null || parameter == null)
            {
                return Visibility.Collapsed;
            }

            // The parameter is matched by exact, case-sensitive string comparison against the
            // seven case labels.
            string elementType = parameter.ToString();
            // The bound value must be a boxed GuiQueryElementType for this unboxing cast.
            var val = (Common.GuiQueryElementType)value;

            switch (elementType)
            {
                case "Date":
                    if (val == Common.GuiQueryElementType.Range) { return Visibility.Collapsed; }
                    return Visibility.Visible;
                case "Group":
                    if (val == Common.GuiQueryElementType.Range) { return Visibility.Visible; }
                    return Visibility.Collapsed;
                case "Keyword":
                    if (val == Common.GuiQueryElementType.Register || val == Common.GuiQueryElementType.Order) { return Visibility.Collapsed; }
                    return Visibility.Visible;
                case "Order":
                    if (val == Common.GuiQueryElementType.Range) { return Visibility.Collapsed; }
                    return Visibility.Visible;
                case "Register":
                    if (val == Common.GuiQueryElementType.Range) { return Visibility.Collapsed; }
                    return Visibility.Visible;
                case "Time":
                    if (val == Common.GuiQueryElementType.Range) { return Visibility.Collapsed; }
                    return Visibility.Visible;
                case "Range":
                    if (val == Common.GuiQueryElementType.Range) { return Visibility.Visible; }
                    return Visibility.Collapsed;
            }

            // Reached only when the parameter matches none of the field names, so an unknown field
            // stays hidden.
            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
