/*
 * Converts between an AddressType and a bool for the enum name given as the converter parameter,
 * so each bound control shows and sets exactly one value.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Address;

namespace FenviDor.Macro.Converter
{
    public class AddressTypeToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return ((AddressType) value).ToString() == (string) parameter;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Unchecking returns UnsetValue, so the source keeps its value instead of being
            // cleared.
            if (!(bool) value)
                return DependencyProperty.UnsetValue;
            return Enum.Parse(typeof (AddressType), System.Convert.ToString(parameter));
        }
    }
}
