/*
 * Picks the address abbreviation to show for a data-sample channel from three bound values: an
 * enabled flag, an AddressInfo and the channel item collection. With the flag off it shows the
 * first channel item's address, or nothing if there are no items; with it on it shows the
 * AddressInfo's abbreviation, adding its main address for array tags.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using FenviDor.Hmi.Configurations;
using FenviDor.Models.HMI;

namespace FenviDor.HMI.Converters
{
    public class ChannelAddressAbbreviationConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The flag is cast directly, so values[0] must be a bool and at least three values
            // must be bound.
            var isAddrEnabled = (bool)values[0];
            var addrInfo = values[1] as AddressInfo;
            var channelItems = values[2] as DataSampleChannelNonSerialItemCollection;
            if (!isAddrEnabled)
            {
                if (channelItems != null && channelItems.Count >= 1)
                {
                    return channelItems[0].Address.Abbreviation;
                }
                return string.Empty;
            }
            if (addrInfo != null)
            {
                return GetAbbreviation(addrInfo);
            }
            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
        private string GetAbbreviation(AddressInfo addrInfo)
        {
            string itemNameToShow = addrInfo?.Abbreviation;
            if (addrInfo != null && addrInfo.IsVariableTagDeviceAndTagIsArray)
            {
                itemNameToShow = $"{addrInfo.Abbreviation}{addrInfo.MainAddress}";
            }
            return itemNameToShow;
        }
    }
}
