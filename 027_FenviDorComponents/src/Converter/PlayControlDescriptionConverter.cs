/*
 * Produces a description from an AddressInfo's abbreviation by splitting it into a prefix, its
 * last run of digits and a suffix. The binding parameter serves as the format string, with the
 * original abbreviation as {0} and the next five numbered abbreviations as {1} to {5}. A null or
 * empty address, a missing parameter, an abbreviation without digits or a bad format string all
 * make it return null.
 */
namespace FenviDor.Components.Converter
{
    #region

    using System;
    using System.Globalization;
    using Torvoto.Obdetor.Commons.Windows.Converters;
    using FenviDor.Models.HMI;

    #endregion

    /// <summary>
    ///     播放控件页面说明转换器 此转换器将地址信息中的当前footwork简要名加1,返回当前值与下五个值的描述信息.
    /// </summary>
    public class PlayControlDescriptionConverter : ValueConverter<PlayControlDescriptionConverter>
    {
        /// <summary>
        ///     转换.
        /// </summary>
        /// <param name="values">The values.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>转换完成后的结果</returns>
        public override object Convert(object values, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                var destinationString = parameter as string;
                var info = values as AddressInfo;
                if (info == null || destinationString == null || info.IsEmpty)
                {
                    return null;
                }

                string abbreviation = info.Abbreviation;
                int index = abbreviation.Length - 1;
                int length = abbreviation.Length;
                // Scans backwards for the last digit. The loop stops at position 0 without testing
                // it, and the next loop handles that position.
                for (; index > 0; index--)
                {
                    if (Char.IsDigit(abbreviation[index]))
                    {
                        break;
                    }
                }

                // numberStart marks the final digit of the number.
                int numberStart = index;

                // Walks back over the digits, so index ends just before the run, or at -1 when the
                // run starts the string.
                for (; index >= 0; index--)
                {
                    if (!Char.IsDigit(abbreviation[index]))
                    {
                        break;
                    }
                }

                string prefix = abbreviation.Substring(0, index + 1);
                // For "R1005A", numberStart is 4 and index stops at 0, giving prefix "R", number
                // 1005 and suffix "A", so {1} to {5} become "R1006A" to "R1010A". Leading zeros
                // are lost: "R009" gives "R10".
                int currentIndex = int.Parse(abbreviation.Substring(index + 1, numberStart - index));
                string suffix = numberStart + 1 < length
                                ? abbreviation.Substring(numberStart + 1, length - numberStart - 1)
                                : string.Empty;

                return string.Format(
                    destinationString,
                    abbreviation,
                    prefix + (currentIndex + 1) + suffix,
                    prefix + (currentIndex + 2) + suffix,
                    prefix + (currentIndex + 3) + suffix,
                    prefix + (currentIndex + 4) + suffix,
                    prefix + (currentIndex + 5) + suffix);
            }
            catch (Exception)
            {
                // Parse and format failures end here as null, for example "ABC", where the digit
                // substring is empty.
                return null;
            }
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
