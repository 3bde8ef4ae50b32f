/*
 * Builds the comment text beside a query field from the query element type and the bound address.
 * The address is abbreviated through the current project's device and address-label services. A
 * localized suffix resolved by StringParser is then appended. Only the Range type produces text.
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
    using ICSharpCode.Core;

    public class KeywordQueryCommentConverter : IMultiValueConverter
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
            // A second value that is not a NewAddressInfo becomes null and leads to the empty
            // string below.
            var address = values[1] as NewAddressInfo;

            // An unopened project also yields the empty string, and this check runs before the
            // type is switched on.
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            if (services == null || address == null)
            {
                return string.Empty;
            }

            switch (guiQueryElementType)
            {
                case GuiQueryElementType.Keyword:
                    throw new NotImplementedException();
                case GuiQueryElementType.Range:
                    return AddressHelper.GetAbbreviation(address, services.DeviceService, services.AddressLabelService) + StringParser.Parse("${res:HistoryDataQuery_SearchChannelAddressText}");
                // Any type besides the two listed raises InvalidEnumArgumentException rather than
                // returning an empty string.
                default:
                    throw new InvalidEnumArgumentException("Unsupported keyword query type: " + guiQueryElementType.ToString());
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
