/*
 * Binds brand radio buttons to a BrandType, with the button's string parameter naming the brand.
 * Convert reports whether the bound brand matches that button. ConvertBack returns the brand for a
 * checked button.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

using FenviDor.Hmi.Device;

namespace FenviDor.HMI.HMISetting.Converter
{
    public class BrandTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string textValue = (string)parameter;
            // Only TORVOTO and FLEXEMATIC are matched; any other brand shows every button
            // unchecked.
            BrandType brandType = (BrandType)value;
            if (brandType == BrandType.TORVOTO && textValue.Equals("TORVOTO"))
            {
                return true;
            }
            // The "FLEXEMATIC" parameter pairs with BrandType.DALVATO in both directions.
            if (brandType == BrandType.DALVATO && textValue.Equals("FLEXEMATIC"))
            {
                return true;
            }
            return false;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var textValue = (bool)value;
            string text = (string)parameter;
            if (textValue && text.Equals("TORVOTO"))
            {
                return BrandType.TORVOTO;
            }
            if (textValue && text.Equals("FLEXEMATIC"))
            {
                return BrandType.DALVATO;
            }
            // An unchecked button or an unknown parameter yields null; a null value throws on the
            // (bool) cast.
            return null;
        }
    }
}
