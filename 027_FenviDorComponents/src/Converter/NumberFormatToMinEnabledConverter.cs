/*
 * Yields false for the four unsigned binary data types, and true for every other
 * NumericCharDataType or for null. It is one-way, since ConvertBack returns null.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Components.Parts.NumericCharPart;


namespace FenviDor.Components.Converter
{
    public class NumberFormatToMinEnabledConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // A non-null value must be a boxed NumericCharDataType, because any other type
                // makes this cast throw.
                NumericCharDataType param = (NumericCharDataType)value;

                if (param == NumericCharDataType.UnsignedIntBin8)
                { return false; }

                if (param == NumericCharDataType.UnsignedIntBin16)
                { return false; }

                if (param == NumericCharDataType.UnsignedIntBin32)
                { return false; }

                if (param == NumericCharDataType.UnsignedIntBin64)
                { return false; }

                return true;

            }
            return true;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
