/*
 * Turns a bound AddressInfo into its abbreviation followed by a localized hint text that is looked
 * up by resource key.
 */
using System;
using System.Globalization;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Models.HMI;
using FenviDor.Services.Fs;

namespace FenviDor.Components.Converter
{
    public class AddressAbbreviationValueConverter : ValueConverter<AddressAbbreviationValueConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A value that is not an AddressInfo gives null here, and string concatenation treats
            // null as empty, so the result is then just the hint text.
            return (value as AddressInfo)?.Abbreviation + StringParser.Parse("${res:PDF_AdapterHint}");
        }
    }
}
