/*
 * Turns a DataType into a Visibility for WPF bindings, one way only. DataTypeToVisibilityConverter
 * picks its rule set from the ConverterParameter string: "Decimal" hides the option for the four
 * integer types, and "Plus" hides it for the BCD, hexadecimal, integer and character types.
 * DataTypeToScientificVisibilityConverter has one fixed list.
 */
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.Hmi.Components.Parts.NumericChar.Converters
{
    public class DataTypeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == DependencyProperty.UnsetValue)
            {
                return Visibility.Visible;
            }
            var dataType = (DataType) value;
            // The binding must supply a ConverterParameter; its string form selects the rule set,
            // and any value other than "Decimal" or "Plus" falls through to Visible.
            var type = parameter.ToString();
            if (type == "Decimal")
            {
                if (dataType == DataType.UnSignedLongInt || dataType == DataType.SignedLongInt ||
                    dataType == DataType.UnSignedShortInt ||
                    dataType == DataType.SignedShortInt)
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }

            if (type == "Plus")
            {
                // Example: Float under "Plus" is not listed and stays Visible, while Hexadecimal
                // is Collapsed; under "Decimal" the same Hexadecimal would be Visible.
                if (dataType == DataType.Bcd ||
                    dataType == DataType.Hexadecimal || dataType == DataType.UnsignedEmbeddedBcd ||
                    dataType == DataType.SignedEmbeddedBcd ||
                    dataType == DataType.UnSignedLongInt ||
                    dataType == DataType.SignedLongInt || dataType == DataType.UnSignedShortInt ||
                    dataType == DataType.SignedShortInt ||
                    dataType == DataType.Character
                )
                {
                    return Visibility.Collapsed;
                }
                else
                {
                    return Visibility.Visible;
                }
            }

            return Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class DataTypeToScientificVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var visibility = Visibility.Visible;
            if (value == DependencyProperty.UnsetValue)
            {
                return visibility;
            }
            var dataType = (DataType) value;
            // Only the embedded-BCD and the four integer types are collapsed; Bcd, Hexadecimal and
            // Character keep the default Visible, unlike the "Plus" list above.
            switch (dataType)
            {
                case DataType.UnsignedEmbeddedBcd:
                case DataType.SignedEmbeddedBcd:
                case DataType.UnSignedLongInt:
                case DataType.UnSignedShortInt:
                case DataType.SignedLongInt:
                case DataType.SignedShortInt:
                    visibility = Visibility.Collapsed;
                    break;
            }

            return visibility;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
