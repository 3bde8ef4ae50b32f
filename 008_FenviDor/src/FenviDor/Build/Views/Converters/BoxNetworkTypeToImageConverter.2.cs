/*
 * Picks a network status image for a bound box, first by its NetworkType and then by its Signal
 * value. Each listed network type maps a small set of signal values to pack URIs of images in the
 * build assembly. An unset binding, a null box, an unlisted network type or a signal outside the
 * listed cases all end in null instead of an image.
 */
namespace FenviDor.Build.Views.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;
    using Torvoto.Obdetor.Commons.Windows.Converters;
    using FenviDor.Hmi.FBox;

    public class BoxNetworkTypeToImageConverter : ValueConverter<BoxNetworkTypeToImageConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The unset check comes before the cast, because the unset marker is not a Box and
            // would make the cast throw.
            if (value == DependencyProperty.UnsetValue)
            {
                return null;
            }

            // This direct cast throws if the bound value is some other type; a null reference
            // passes the cast and is caught by the check below.
            var box = (Box)value;
            if (box == null)
            {
                return null;
            }

            var networkType = box.NetworkType;
            var signal = box.Signal;
            // Each inner switch returns at once for a known signal value, and an unknown value
            // breaks out to the final null.
            switch (networkType)
            {
                // Ethernet has only two levels, 0 and 1: signal 1 yields Ehternet-1.png, while
                // signal 2 matches no case and yields null.
                case NetworkType.Ethernet:
                    switch (signal)
                    {
                        case 0:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/Ehternet-0.png");
                        case 1:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/Ehternet-1.png");
                    }

                    break;
                // Wifi accepts signal values 0 through 3; any other value yields null.
                case NetworkType.Wifi:
                    switch (signal)
                    {
                        case 0:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/Wifi-0.png");
                        case 1:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/Wifi-1.png");
                        case 2:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/Wifi-0.png");
                        case 3:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/Wifi-1.png");
                    }

                    break;
                // Each cellular type below takes five levels, 0 through 4, with one image per
                // level named by type and level, so 2G with signal 3 yields 2G-3.png.
                case NetworkType.GPRS2G:
                    switch (signal)
                    {
                        case 0:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/2G-0.png");
                        case 1:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/2G-1.png");
                        case 2:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/2G-2.png");
                        case 3:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/2G-3.png");
                        case 4:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/2G-4.png");
                    }

                    break;
                // Same five-level scheme as 2G; signal 5 or a negative value yields null.
                case NetworkType.NetworkType3G:
                    switch (signal)
                    {
                        case 0:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/3G-0.png");
                        case 1:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/3G-1.png");
                        case 2:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/3G-2.png");
                        case 3:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/3G-3.png");
                        case 4:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/3G-4.png");
                    }

                    break;
                // Same five-level scheme: 4G with signal 4 yields 4G-4.png.
                case NetworkType.LTE4G:
                    switch (signal)
                    {
                        case 0:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/4G-0.png");
                        case 1:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/4G-1.png");
                        case 2:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/4G-2.png");
                        case 3:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/4G-3.png");
                        case 4:
                            return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/4G-4.png");
                    }

                    break;
            }

            // Reached for a network type with no case or a signal level not listed under its type.
            return null;
        }
    }
}
