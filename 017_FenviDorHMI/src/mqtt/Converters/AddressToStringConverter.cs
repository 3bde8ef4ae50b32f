/*
 * Turns a NewAddressInfo into the abbreviated address text for a one-way WPF binding, looked up
 * through the current project's device and address label services. It shows an empty string when
 * no project services are open, when the binding value is unset, or for any other value type.
 */
using System;
using System.Windows.Data;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.Mqtt.Converters
{
    /// <summary>
    /// 地址 to 字符串
    /// </summary>
    public class AddressToStringConverter : IValueConverter
    {
        /// <param name="value">NewAddressInfo</param>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Services are looked up on every call, so the text follows whichever project is
            // current.
            var service = HmiServices.ProjectService.CurrentProject?.Services;
            if (service == null)
            {
                return string.Empty;
            }
            if (System.Windows.DependencyProperty.UnsetValue == value) return string.Empty;
            if (value is NewAddressInfo info)
            {
                return AddressHelper.GetAbbreviation(info, service.DeviceService, service.AddressLabelService);
            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The binding is one-way only, so converting back throws.
            throw new NotSupportedException();
        }
    }
}
