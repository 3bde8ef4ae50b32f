/*
 * Converts a NewAddressInfo into its abbreviation text using the current project's device and
 * address-label services. It returns DependencyProperty.UnsetValue, so the binding uses its
 * fallback, when the value is not a NewAddressInfo or no project is open. Converting back is not
 * supported.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.Components.Converters
{
    public class NewAddressToAbbreviationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is NewAddressInfo newAddressInfo))
                return DependencyProperty.UnsetValue;

            var services = HmiServices.ProjectService.CurrentProject?.Services;
            if (services == null)
                return DependencyProperty.UnsetValue;

            return newAddressInfo.GetAbbreviation(services.DeviceService, services.AddressLabelService);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
