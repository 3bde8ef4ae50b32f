/*
 * Gives the register abbreviation of a bound AddressInfo, choosing the register index from the
 * binding's converter parameter; anything that is not an AddressInfo gives an empty string.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Models.HMI;

namespace FenviDor.Components.Converter
{
    public class AddressInfoAbbreviationToString : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var model = value as AddressInfo;

            if (model == null)
            {
                return string.Empty;
            }

            // The parameter usually arrives from XAML as a string, which Convert.ToUInt32 parses,
            // so "2" becomes 2u. A null parameter gives 0, and negative or non-numeric text
            // throws.
            var i = System.Convert.ToUInt32(parameter);

            return model.GetRegAbbreviation(i);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
