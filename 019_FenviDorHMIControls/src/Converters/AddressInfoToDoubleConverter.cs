/*
 * Converts a bound AddressInfo into a setting for a numeric editor, chosen by the string converter
 * parameter. "Max" and "Min" give the range of the address's data type, "Inc" gives a step size,
 * and "Int" or "Dou" give a Visibility. Every integer and BCD type shows the "Int" target and
 * hides the "Dou" target, while Single and Double do the reverse. A null parameter throws, a
 * missing AddressInfo or an unknown parameter or data type yields DependencyProperty.UnsetValue,
 * and conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.Controls.Converters
{
    public class AddressInfoToDoubleConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The parameter is checked before the value, so a null parameter throws
            // ArgumentNullException even when the bound value is also null.
            if (parameter == null)
            {
                throw new ArgumentNullException();
            }
            // The "as" cast turns both null and a value of another type into null, and both cases
            // then return UnsetValue.
            AddressInfo address = value as AddressInfo;
            string type = parameter.ToString();
            if (address == null)
            {
                // With UnsetValue, WPF treats the binding as producing no value and uses the
                // fallback or default of the target property.
                return DependencyProperty.UnsetValue;
            }
            // Each case returns a boxed value of that type's own CLR type (ushort, uint, short,
            // int, float or double), so a "Max" result is not always a double. "Inc" is a boxed
            // int 1 for integer and BCD types and a boxed double 0.1 for floating types.
            switch (address.DataType)
            {
                // For the parameter "Max", UInt16 yields 65535 and "Min" yields 0.
                case DataType.UInt16:
                    if (type == "Max")
                    {
                        return UInt16.MaxValue;
                    }
                    else if (type == "Min")
                    {
                        return UInt16.MinValue;
                    }
                    else if (type == "Inc")
                    {
                        // An integer address steps by whole units.
                        return 1;
                    }
                    else if (type == "Int")
                    {
                        // "Int" and "Dou" act as a pair: for each type exactly one of them is
                        // Visible, so two editors bound with these parameters are never shown
                        // together.
                        return Visibility.Visible;
                    }
                    else if (type == "Dou")
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return DependencyProperty.UnsetValue;
                    }
                case DataType.UInt32:
                    if (type == "Max")
                    {
                        return UInt32.MaxValue;
                    }
                    else if (type == "Min")
                    {
                        return UInt32.MinValue;
                    }
                    else if (type == "Inc")
                    {
                        return 1;
                    }
                    else if (type == "Int")
                    {
                        return Visibility.Visible;
                    }
                    else if (type == "Dou")
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return DependencyProperty.UnsetValue;
                    } case DataType.Int16:
                    if (type == "Max")
                    {
                        return short.MaxValue;
                    }
                    else if (type == "Min")
                    {
                        return short.MinValue;
                    }
                    else if (type == "Inc")
                    {
                        return 1;
                    }
                    else if (type == "Int")
                    {
                        return Visibility.Visible;
                    }
                    else if (type == "Dou")
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return DependencyProperty.UnsetValue;
                    }
                case DataType.Int32:
                    if (type == "Max")
                    {
                        return Int32.MaxValue;
                    }
                    else if (type == "Min")
                    {
                        return Int32.MinValue;
                    }
                    else if (type == "Inc")
                    {
                        return 1;
                    }
                    else if (type == "Int")
                    {
                        return Visibility.Visible;
                    }
                    else if (type == "Dou")
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return DependencyProperty.UnsetValue;
                    }
                // Single and Double swap the Visibility pair and use a fractional step of 0.1,
                // which is returned as a double even for Single.
                case DataType.Single:
                    if (type == "Max")
                    {
                        return float.MaxValue;
                    }
                    else if (type == "Min")
                    {
                        return float.MinValue;
                    }
                    else if (type == "Inc")
                    {
                        // The step is the double literal 0.1, not a float.
                        return 0.1;
                    }
                    else if (type == "Int")
                    {
                        return Visibility.Collapsed;
                    }
                    else if (type == "Dou")
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return DependencyProperty.UnsetValue;
                    }
                case DataType.Double:
                    if (type == "Max")
                    {
                        return double.MaxValue;
                    }
                    else if (type == "Min")
                    {
                        return double.MinValue;
                    }
                    else if (type == "Inc")
                    {
                        return 0.1;
                    }
                    else if (type == "Int")
                    {
                        return Visibility.Collapsed;
                    }
                    else if (type == "Dou")
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return DependencyProperty.UnsetValue;
                    }
                // A 16-bit BCD value packs four decimal digits of four bits each, so its largest
                // value is 9999 and not 65535.
                case DataType.BCD16:
                    if (type == "Max")
                    {
                        return 9999;
                    }
                    else if (type == "Min")
                    {
                        return 0;
                    }
                    else if (type == "Inc")
                    {
                        return 1;
                    }
                    else if (type == "Int")
                    {
                        return Visibility.Visible;
                    }
                    else if (type == "Dou")
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return DependencyProperty.UnsetValue;
                    }
                // A 32-bit BCD value holds eight decimal digits, so its range is 0 to 99999999.
                case DataType.BCD32:
                    if (type == "Max")
                    {
                        return 99999999;
                    }
                    else if (type == "Min")
                    {
                        return 0;
                    }
                    else if (type == "Inc")
                    {
                        return 1;
                    }
                    else if (type == "Int")
                    {
                        return Visibility.Visible;
                    }
                    else if (type == "Dou")
                    {
                        return Visibility.Collapsed;
                    }
                    else
                    {
                        return DependencyProperty.UnsetValue;
                    }
                // Any DataType without its own case gets no setting from this converter.
                default:
                    return DependencyProperty.UnsetValue;

            }
        }

        /// <summary>
        /// Only one-way bindings are supported, and a two-way binding that writes back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
