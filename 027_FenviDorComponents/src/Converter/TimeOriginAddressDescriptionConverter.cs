/*
 * Describes a time-origin address as a range. The localized "TimeOriginAddressDescription"
 * resource text serves as a format, whose {0} and {1} receive the register abbreviations at
 * offsets 0 and 5. An address with an empty abbreviation gives an empty string.
 */
namespace FenviDor.Components.Converter
{
    #region

    using System;
    using System.Globalization;
    using Torvoto.Obdetor.Commons.Windows.Converters;
    using FenviDor.Models.HMI;
    using FenviDor.Services.Fs;

    #endregion

    /// <summary>
    ///     时间原点地址描述转换器 此转换器将地址偏移0和偏移5 处理成 "③R1000-⑧R1005"形式的字符串
    /// </summary>
    public class TimeOriginAddressDescriptionConverter : ValueConverter<TimeOriginAddressDescriptionConverter>
    {
        /// <summary>
        ///     转换.
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>转换完成后的结果</returns>
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is a direct cast, so the bound value must be an AddressInfo.
            var infoAddressInfo = (AddressInfo)value;
            if (infoAddressInfo.Abbreviation != string.Empty)
            {
                // Offsets 0 and 5 give the first and sixth registers, so for a start of R1000 the
                // end is R1005, and the resource text decides how they are laid out.
                return
                    StringParser.Parse("${res:TimeOriginAddressDescription}").FormatWith(
                        infoAddressInfo.GetRegAbbreviation(0),
                        infoAddressInfo.GetRegAbbreviation(5));
            }
            else
            {
                return string.Empty;
            }
        }
    }
}
