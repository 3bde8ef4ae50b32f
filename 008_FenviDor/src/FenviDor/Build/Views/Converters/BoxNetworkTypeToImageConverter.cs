/*
 * Picks a signal icon for a Box by reading its NetworkType and Signal and returning the pack URI
 * of the matching PNG, or null when no icon fits. Each network type has its own nested switch over
 * the signal level, so the accepted signal range differs per type. Any combination not listed
 * falls out of the switch and ends at the final null return.
 */
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.FBox;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace FenviDor.Build.Views.Converters
{
    public class BoxNetworkTypeToImageConverter : ValueConverter<BoxNetworkTypeToImageConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null and the unset sentinel both mean no Box is bound yet; either would break the
            // cast below, so both give null.
            if (value == null)
                return null;

            if (value == DependencyProperty.UnsetValue)
                return null;

            // The value must be a Box; any other type throws an InvalidCastException here rather
            // than returning null.
            Box box = (Box)value;
            NetworkType networkType = box.NetworkType;
            int signal = box.Signal;

            switch (networkType)
            {
                // Cellular types accept levels 0 to 4; for example a Box on G_3 with Signal 2
                // returns the 3G-2 image, while Signal 5 matches no case, hits break and returns
                // null.
                case NetworkType.G_2:
                    switch (signal)
                    {
                        case 0: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/2G-0.png");
                        case 1: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/2G-1.png");
                        case 2: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/2G-2.png");
                        case 3: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/2G-3.png");
                        case 4: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/2G-4.png");
                    }
                    break;
                case NetworkType.G_3:
                    switch (signal)
                    {
                        case 0: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/3G-0.png");
                        case 1: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/3G-1.png");
                        case 2: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/3G-2.png");
                        case 3: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/3G-3.png");
                        case 4: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/3G-4.png");
                    }
                    break;
                case NetworkType.G_4:
                    switch (signal)
                    {
                        case 0: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/4G-0.png");
                        case 1: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/4G-1.png");
                        case 2: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/4G-2.png");
                        case 3: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/4G-3.png");
                        case 4: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/4G-4.png");
                    }
                    break;
                // Wifi accepts only levels 0 to 3; level 4 or higher returns null.
                case NetworkType.Wifi:
                    switch (signal)
                    {
                        case 0: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/Wifi-0.png");
                        case 1: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/Wifi-1.png");
                        case 2: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/Wifi-0.png");
                        case 3: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/Wifi-1.png");
                    }
                    break;
                // Ethernet accepts only levels 0 and 1; any other signal returns null.
                case NetworkType.Ethernet:
                    switch (signal)
                    {
                        case 0: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/Ehternet-0.png");
                        case 1: return new Uri("pack://application:,,,/FenviDor;component/Views/Images/Ehternet-1.png");
                    }
                    break;
            }

            // Reached for a network type without a case, or for a signal level outside the
            // accepted range of its type.
            return null;
        }
    }
}
