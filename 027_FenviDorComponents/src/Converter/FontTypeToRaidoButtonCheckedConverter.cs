/*
 * Drives a pair of radio buttons from one FontType property. Each button binds to the same
 * property and passes its own name, "Vector" or "Lattice", as the ConverterParameter. Convert
 * checks the button whose name matches the current value. ConvertBack writes back only from the
 * button that became checked.
 */
using System;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Font;

namespace FenviDor.Components.Converter
{
    class FontTypeToRaidoButtonCheckedConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {

            // A null source leaves every button unchecked rather than failing the enum cast below.
            if (value == null)
            {
                return false;
            }

            var source = (FontType)value;

            // The parameter text must match the enum member name exactly, including case. Any
            // other text returns null instead of a bool.
            switch (parameter.ToString())
            {
                case "Vector":
                    if (source == FontType.Vector)
                    {
                        return true;
                    }
                    else
                    {
                        return false;
                    }
                case "Lattice":
                    if (source == FontType.Lattice)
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
            // The incoming value is the button's IsChecked state. An unchecked button returns
            // UnsetValue, which leaves the source unchanged, so the property only follows the
            // button that was just checked.
            var isChecked = (bool?)value;

            switch (parameter.ToString())
            {
                case "Vector":
                    if (isChecked.Value)
                    {
                        return FontType.Vector;
                    }
                    break;
                case "Lattice":
                    if (isChecked.Value)
                    {
                        return FontType.Lattice;
                    }
                    break;
                default:
                    break;
            }
            return DependencyProperty.UnsetValue;
        }
    }
}
