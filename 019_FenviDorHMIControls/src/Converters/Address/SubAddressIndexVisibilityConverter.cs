/*
 * Shows or hides sub-address index controls depending on whether the bound register has a
 * sub-index. Used as a markup extension, it supplies the base class's Instance.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Markup;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Device.Configuration;

namespace FenviDor.HMI.Controls.Converters.Address
{
    public class SubAddressIndexVisibilityConverter : ValueConverter<SubAddressIndexVisibilityConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Anything but an IRegister with HasSubIndex gives Hidden, not Collapsed, so the
            // hidden control still takes its layout space.
            return value is IRegister && ((IRegister)value).HasSubIndex ? Visibility.Visible : Visibility.Hidden;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
