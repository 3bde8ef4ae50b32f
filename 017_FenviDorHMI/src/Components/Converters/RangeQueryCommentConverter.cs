/*
 * Builds the two-line comment for a range query field. It consists of the address abbreviation
 * from the current project's services, then a localized logic text, a CRLF line break and a
 * localized commit text. Only the Range element type is accepted.
 */
namespace FenviDor.Hmi.Components.Converters
{
    using System;
    using System.ComponentModel;
    using System.Windows.Data;
    using System.Windows;
    using FenviDor.Hmi.Services;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Components.Common;
    using FenviDor.Services.Fs;

    public class RangeQueryCommentConverter : IMultiValueConverter
    {
        // value:keyword value2:address
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length != 2)
            {
                return string.Empty;
            }

            if (values[0] == DependencyProperty.UnsetValue || values[1] == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }

            var guiQueryElementType = (GuiQueryElementType)values[0];
            // A second value that is not a NewAddressInfo becomes null and returns the empty
            // string below.
            var address = values[1] as NewAddressInfo;

            var services = HmiServices.ProjectService.CurrentProject?.Services;
            if (services == null || address == null)
            {
                return string.Empty;
            }

            if (guiQueryElementType == GuiQueryElementType.Range)
            {
                // Suppose the abbreviation is D100 and the resources give L and C. The result is
                // "D100L", then CRLF, then "C", with no space between address and logic text.
                var logic = StringParser.Parse("${res:Hmi.Main.RecipeQuery.ParameterRegisterLogic}");
                var commit = StringParser.Parse("${res:Hmi.Main.RecipeQuery.ParameterRegisterCommit}");
                return AddressHelper.GetAbbreviation(address, services.DeviceService, services.AddressLabelService) + logic + "\r\n" + commit;
            }
            else
            {
                // Any type other than Range throws InvalidEnumArgumentException instead of
                // returning empty text.
                throw new InvalidEnumArgumentException("Unsupported keyword query type: " + guiQueryElementType.ToString());
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
