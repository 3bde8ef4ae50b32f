/*
 * Builds the tooltip or comment text for the recipe operation register. It reads two localized
 * resource strings through StringParser. The first is a heading, placed above a line break. The
 * second is a composite format string, filled with register abbreviations taken from the bound
 * AddressInfo. Conversion back is not supported.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using ICSharpCode.Core;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.Formula.Converter
{
    public class OperatorAddressCommentsConverter : IValueConverter
    {
        #region implement IValueConverter
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            //如果是空字符串，就直接返回"
            AddressInfo addressInfo = value as AddressInfo;
            // A null value, or an AddressInfo flagged IsEmpty, yields an empty string, so an unset
            // operation address shows no comment text.
            if (addressInfo == null || addressInfo.IsEmpty)
            {
                return string.Empty;
            }

            // This resource is used as a format string, so its placeholders {0} to {15} must match
            // the sixteen arguments below. If it needs a higher placeholder, string.Format throws
            // FormatException.
            string theOperationRegister = StringParser.Parse("${res:HMI.Formula.RecipeOperationRegister}");

            // Argument order is fixed: registers 0 to 8, then 6 again at placeholder 9, then 9 to
            // 13, then 20 at placeholder 15. Reordering them changes which register each resource
            // placeholder shows.
            return StringParser.Parse("${res:HMI.Formula.RecipeOperationRegisterComments}") + "\r\n" +
                    string.Format(theOperationRegister,
                                  addressInfo.GetRegAbbreviation(0),
                                  addressInfo.GetRegAbbreviation(1),
                                  addressInfo.GetRegAbbreviation(2),
                                  addressInfo.GetRegAbbreviation(3),
                                  addressInfo.GetRegAbbreviation(4),
                                  addressInfo.GetRegAbbreviation(5),
                                  addressInfo.GetRegAbbreviation(6),
                                  addressInfo.GetRegAbbreviation(7),
                                  addressInfo.GetRegAbbreviation(8),
                                  addressInfo.GetRegAbbreviation(6),
                                  addressInfo.GetRegAbbreviation(9),
                                  addressInfo.GetRegAbbreviation(10),
                                  addressInfo.GetRegAbbreviation(11),
                                  addressInfo.GetRegAbbreviation(12),
                                  addressInfo.GetRegAbbreviation(13),
                                  addressInfo.GetRegAbbreviation(20));
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion
    }
}
