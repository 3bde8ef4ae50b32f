/*
 * Gives XAML bindings the lower limit of a register's main address. Used as a markup extension, it
 * supplies the base class's Instance instead of building a new converter.
 */
using System;
using System.Globalization;
using System.Windows.Markup;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Device.Configuration;

namespace FenviDor.HMI.Controls.Converters.Address
{
    public class MainAddressMinimumConverter : ValueConverter<MainAddressMinimumConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or any value that is not an IRegister yields 0.
            return value is IRegister ? ((IRegister)value).MinAddress : 0;
        }

        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
