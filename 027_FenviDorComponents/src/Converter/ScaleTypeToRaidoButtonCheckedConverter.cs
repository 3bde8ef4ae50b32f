/*
 * Lets a set of radio buttons select a ScaleType for a scale shape. Each button binds the shape's
 * ScaleType and passes "Horizontal", "Vertical", "Arc" or "Circle" as the ConverterParameter.
 * Convert checks the button whose parameter names the current type. ConvertBack sends that type
 * back when the button becomes checked. An unchecked button returns UnsetValue, so the source is
 * not overwritten when a selection moves between buttons.
 */
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// 刻度方向shape转checkbox转换类
    /// </summary>
    public class ScaleTypeToRaidoButtonCheckedConverter : IValueConverter
    {
        /// <summary>
        /// A button is checked only when its parameter names the bound value. For example, with a
        /// value of Arc, the "Arc" button gets true and the "Circle" button gets false.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return false;
            }

            // The value must be a boxed ScaleType, because this is an unboxing cast.
            var source = (ScaleType)value;

            // The comparison is a case-sensitive match on the literal member names.
            switch (parameter.ToString())
            {
                case "Horizontal":
                    if (source == ScaleType.Horizontal)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "Vertical":
                    if (source == ScaleType.Vertical)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "Arc":
                    if (source == ScaleType.Arc)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "Circle":
                    if (source == ScaleType.Circle)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                // A parameter other than the four names yields null, not false.
                default:
                    return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // IsChecked arrives as a nullable bool. Its value selects whether this button's type
            // is returned.
            var isChecked = (bool?)value;
            switch (parameter.ToString())
            {
                case "Horizontal":
                    if (isChecked.Value)
                    {
                        return ScaleType.Horizontal;
                    }
                    break;
                case "Vertical":
                    if (isChecked.Value)
                    {
                        return ScaleType.Vertical;
                    }
                    break;
                case "Arc":
                    if (isChecked.Value)
                    {
                        return ScaleType.Arc;
                    }
                    break;
                case "Circle":
                    if (isChecked.Value)
                    {
                        return ScaleType.Circle;
                    }
                    break;
                default:
                    break;
            }
            // Reached for an unchecked button or an unknown parameter. UnsetValue tells the
            // binding to skip updating the source.
            return DependencyProperty.UnsetValue;
        }
    }
}
