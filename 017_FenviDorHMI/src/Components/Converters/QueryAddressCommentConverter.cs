/*
 * Builds the comment shown beside a query address field from the search type and the bound
 * address. Each supported type appends its own localized suffix, resolved through StringParser, to
 * the address abbreviation. The abbreviation comes from the current project's device and
 * address-label services. Only KeyWords, Group and CombinationRange produce text. CombinationRange
 * also needs the converter parameter to say which of its two range fields is meant.
 */
namespace FenviDor.Hmi.Components.Converters
{
    using System;
    using System.ComponentModel;
    using System.Windows.Data;
    using System.Windows;
    using FenviDor.Hmi.Services;
    using FenviDor.Hmi.Address;
    using Parts.HistoryDataPart;
    using ICSharpCode.Core;

    public class QueryAddressCommentConverter : IMultiValueConverter
    {
        // value:searchType value2:address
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

            // The first value must arrive as a boxed SearchType for this unboxing cast.
            var searchType = (SearchType)values[0];
            var address = values[1] as NewAddressInfo;

            // Text depends on an open project, so without one, or without a NewAddressInfo, the
            // result is empty.
            var services = HmiServices.ProjectService.CurrentProject?.Services;
            if (services == null || address == null)
            {
                return string.Empty;
            }

            switch (searchType)
            {
                case SearchType.All:
                case SearchType.One:
                case SearchType.Period:
                case SearchType.Range:
                case SearchType.Recipe:
                    throw new NotImplementedException();
                // KeyWords and Group build the same abbreviation and differ only in the resource
                // suffix appended after it.
                case SearchType.KeyWords:
                    return AddressHelper.GetAbbreviation(address, services.DeviceService, services.AddressLabelService) + StringParser.Parse("${res:Hmi.Main.RecipeQuery.KeywordComments}");
                case SearchType.Group:
                    return AddressHelper.GetAbbreviation(address, services.DeviceService, services.AddressLabelService) + StringParser.Parse("${res:Hmi.Main.RecipeQuery.GroupComments}");
                case SearchType.CombinationRange:
                    // The parameter picks the suffix, and "RangeA" and "RangeB" are matched
                    // exactly and case-sensitively. A null or any other parameter gives an empty
                    // string.
                    var type = parameter?.ToString();
                    if (type == "RangeA")
                    {
                        return AddressHelper.GetAbbreviation(address, services.DeviceService, services.AddressLabelService) + StringParser.Parse("${res:Hmi.Main.RecipeQuery.RangeAComments}");
                    }

                    if (type == "RangeB")
                    {
                        return AddressHelper.GetAbbreviation(address, services.DeviceService, services.AddressLabelService) + StringParser.Parse("${res:Hmi.Main.RecipeQuery.RangeBComments}");
                    }

                    return string.Empty;
                default:
                    // Enum values outside the listed cases raise InvalidEnumArgumentException
                    // instead of returning text.
                    throw new InvalidEnumArgumentException("Unsupported keyword query type: " + searchType.ToString());
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
