/*
 * Gives XAML bindings the largest sub-address index of a register. Used as a markup extension, it
 * supplies the base class's Instance instead of building a new converter.
 */
using System;
using System.Globalization;
using System.Windows.Markup;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Device.Configuration;

namespace FenviDor.HMI.Controls.Converters.Address
{
    public class SubAddressIndexMaximumConverter : ValueConverter<SubAddressIndexMaximumConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any value that is not an IRegister yields 0.
            return value is IRegister ? ((IRegister)value).SubIndexMax : 0;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
