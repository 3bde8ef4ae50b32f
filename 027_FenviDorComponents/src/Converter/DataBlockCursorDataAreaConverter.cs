/*
 * Builds the two halves of a cursor data-area range label from a bound AddressInfo, with the
 * binding parameter choosing "First" or "Second". Text is produced only for word-type addresses
 * whose offset-0 register abbreviation is non-empty, and every other case returns an empty string.
 * The three localized notes are resolved through StringParser once per converter instance, when
 * the fields are initialised, and then appended to register abbreviations. Conversion is one-way.
 */
namespace FenviDor.Components.Converter
{
    #region

    using System;
    using System.Globalization;
    using System.Windows.Data;
    using FenviDor.Hmi.Address;
    using FenviDor.Models.HMI;
    using ICSharpCode.Core;

    #endregion

    /// <summary>
    ///     数据块光标窗口属性索引区转换器
    /// </summary>
    public class DataBlockCursorDataAreaConverter : IValueConverter
    {
        /// <summary>
        ///     Str0
        /// </summary>
        private readonly string Str0 =
            StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockNormalView.CursorDataAreaNote0}");

        /// <summary>
        ///     Str1
        /// </summary>
        private readonly string Str1 =
            StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockNormalView.CursorDataAreaNote1}");

        /// <summary>
        ///     Str2
        /// </summary>
        private readonly string Str2 =
            StringParser.Parse("${res:FenviDor.Components.Parts.DataBlockPart.DataBlockNormalView.CursorDataAreaNote2}");

        #region Implementation of IValueConverter

        /// <summary>
        ///     转换
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>第一个参数对应的返回 起始地址~R数据缓存区索引长度-2 否则返回 预读区索引~结束地址</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Starts empty so that a non-word address, or a parameter other than "First" or
            // "Second", falls through to an empty result.
            string returnValue = string.Empty;
            var addressInfo = value as AddressInfo;
            // A null or non-AddressInfo value returns empty before the parameter is read.
            if (addressInfo == null)
            {
                return string.Empty;
            }

            // The two branches are separate ifs, but a parameter cannot equal both strings, so at
            // most one of them runs.
            if (addressInfo.AddressType == AddressType.Word && parameter.ToString() == "First")
            {
                // The offset-0 abbreviation acts as a guard: when it is empty, no range is built
                // and the result stays empty.
                returnValue = addressInfo.GetRegAbbreviation(0);
                if (returnValue != string.Empty)
                {
                    // The first half is the offset-0 abbreviation, a tilde, the offset-1
                    // abbreviation with its first two characters dropped, and then the first note.
                    returnValue = returnValue + "~" + addressInfo.GetRegAbbreviation(1).Substring(2) + Str0;
                }
            }

            if (addressInfo.AddressType == AddressType.Word && parameter.ToString() == "Second")
            {
                returnValue = addressInfo.GetRegAbbreviation(0);
                if (returnValue != string.Empty)
                {
                    // The second half discards the offset-0 text checked above and uses the
                    // offset-2 abbreviation followed by the second and third notes.
                    returnValue = addressInfo.GetRegAbbreviation(2) + Str1 + Str2;
                }
            }

            return returnValue;
        }

        /// <summary>
        ///     ConvertBack
        /// </summary>
        /// <param name="value">The value.</param>
        /// <param name="targetType">Type of the target.</param>
        /// <param name="parameter">The parameter.</param>
        /// <param name="culture">The culture.</param>
        /// <returns>未实现</returns>
        /// <exception cref="NotImplementedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        #endregion
    }
}
