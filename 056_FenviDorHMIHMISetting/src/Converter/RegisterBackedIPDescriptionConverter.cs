/*
 * Describes the register range that backs an IP address. It takes the register abbreviations at
 * offsets 0 and 3 of an AddressInfo and joins them with "~". The result is placed into the format
 * string passed as parameter.
 */
namespace FenviDor.HMI.HMISetting.Converter
{
    using Torvoto.Obdetor.Commons.Windows.Converters;
    using FenviDor.Models.HMI;
    using System;
    using System.Globalization;

    public class RegisterBackedIPDescriptionConverter : ValueConverter<RegisterBackedIPDescriptionConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var format = parameter as string;
                var info = value as AddressInfo;
                // Null or empty info, or a non-string parameter, yields null.
                if (info == null || format == null || info.IsEmpty)
                {
                    return null;
                }
                string regAbbreviationHighAddress = info.GetRegAbbreviation(0U);//高地址
                string regAbbreviationLowAddress = info.GetRegAbbreviation(3U);//低地址
                // With the format "IP: {0}" and abbreviations A and B, the result is "IP: A~B".
                // Any exception, including a bad format string, yields null.
                return string.Format(format, regAbbreviationHighAddress + "~" + regAbbreviationLowAddress);
            }
            catch (Exception)
            {
                return null;
            }

        }
    }
}
