/*
 * Turns a bound register into a bool telling whether it has a sub-address index. Used as a markup
 * extension, it supplies the base class's Instance.
 */
using System;
using System.Globalization;
using System.Windows.Markup;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Device.Configuration;

namespace FenviDor.HMI.Controls.Converters.Address
{
    public class ShowSubAddressIndexConverter : ValueConverter<ShowSubAddressIndexConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // True only for an IRegister whose HasSubIndex is set; null and other objects give
            // false.
            return value is IRegister && ((IRegister)value).HasSubIndex;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
