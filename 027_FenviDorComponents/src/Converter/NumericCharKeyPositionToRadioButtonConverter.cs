/*
 * Maps a nine-way KeyPopPosition value onto a grid of nine radio buttons that all bind the same
 * property. Each button supplies its position name as the ConverterParameter. Convert compares the
 * bound value with that name to decide whether the button is checked. ConvertBack turns a newly
 * checked button back into its enum value. The two directions must use the same nine parameter
 * strings, because both switches match on the literal text.
 */
using System;
using System.Windows;
using System.Windows.Data;
using NumericCharPart = FenviDor.Hmi.Components.Parts.NumericCharPart;

namespace FenviDor.Components.Converter
{
    /// <summary>
    /// Converter to convert Hmi.Components.Parts.NumericCharPart.KeyPopPosition to bool
    /// </summary>
    public class NumericCharKeyPositionToRadioButtonConverter : IValueConverter
    {
        /// <summary>
        /// Returns true only for the button whose parameter names the current position. For
        /// example, if the value is Center_Down, the "Center_Down" button gets true and the
        /// "Right_Up" button gets false.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // With no value bound yet, every button reports unchecked.
            if (value == null)
            {
                return false;
            }

            // The value must be a boxed NumericCharPart.KeyPopPosition, because this is an
            // unboxing cast.
            var source = (NumericCharPart.KeyPopPosition)value;

            // The parameter names follow the pattern column_row: Left, Center or Right, then Up,
            // Center or Down. They are compared case-sensitively against these literals.
            switch (parameter.ToString())
            {
                case "Left_Up":
                    if (source == NumericCharPart.KeyPopPosition.Left_Up)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "Left_Center":
                    if (source == NumericCharPart.KeyPopPosition.Left_Center)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "Left_Down":
                    if (source == NumericCharPart.KeyPopPosition.Left_Down)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "Center_Up":
                    if (source == NumericCharPart.KeyPopPosition.Center_Up)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "Center_Center":
                    if (source == NumericCharPart.KeyPopPosition.Center_Center)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "Center_Down":
                    if (source == NumericCharPart.KeyPopPosition.Center_Down)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "Right_Up":
                    if (source == NumericCharPart.KeyPopPosition.Right_Up)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "Right_Center":
                    if (source == NumericCharPart.KeyPopPosition.Right_Center)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "Right_Down":
                    if (source == NumericCharPart.KeyPopPosition.Right_Down)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                // A parameter outside the nine known names yields null rather than a bool, so such
                // a button gets no checked state from this converter.
                default:
                    return null;
            }
        }

        /// <summary>
        /// Called when a button's IsChecked changes. Each case returns the position for its own
        /// parameter, and only when the button is now checked.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The target value is read as a nullable bool, matching the type of a radio button's
            // IsChecked.
            var source = (bool?)value;

            // Only a button that became checked produces a value. The button that was unchecked at
            // the same moment falls through to UnsetValue.
            switch (parameter.ToString())
            {
                case "Left_Up":
                    if (source.Value)
                    {
                        return NumericCharPart.KeyPopPosition.Left_Up;
                    }
                    break;
                case "Left_Center":
                    if (source.Value)
                    {
                        return NumericCharPart.KeyPopPosition.Left_Center;
                    }
                    break;
                case "Left_Down":
                    if (source.Value)
                    {
                        return NumericCharPart.KeyPopPosition.Left_Down;
                    }
                    break;
                case "Center_Up":
                    if (source.Value)
                    {
                        return NumericCharPart.KeyPopPosition.Center_Up;
                    }
                    break;
                case "Center_Center":
                    if (source.Value)
                    {
                        return NumericCharPart.KeyPopPosition.Center_Center;
                    }
                    break;
                case "Center_Down":
                    if (source.Value)
                    {
                        return NumericCharPart.KeyPopPosition.Center_Down;
                    }
                    break;
                case "Right_Up":
                    if (source.Value)
                    {
                        return NumericCharPart.KeyPopPosition.Right_Up;
                    }
                    break;
                case "Right_Center":
                    if (source.Value)
                    {
                        return NumericCharPart.KeyPopPosition.Right_Center;
                    }
                    break;
                case "Right_Down":
                    if (source.Value)
                    {
                        return NumericCharPart.KeyPopPosition.Right_Down;
                    }
                    break;
                default:
                    break;
            }

            // UnsetValue tells the binding not to write to the source. This keeps the deselected
            // button from overwriting the position chosen by the newly selected one.
            return DependencyProperty.UnsetValue;
        }
    }


}
