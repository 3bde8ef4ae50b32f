/*
 * Maps a box state value to a pack URI of a status image in the FenviDor.Build assembly's
 * Views/Images folder, for binding to image sources; each of the four known states has its own
 * image.
 */
using System;
using System.Globalization;

using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.FBox;

namespace FenviDor.Build.Views.Converters
{
    public class BoxStatusToStatusImageConverter: ValueConverter<BoxStatusToStatusImageConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // The value is unboxed straight to BoxState, so a value of another boxed type makes
            // this throw rather than return null.
            switch((BoxState)value)
            {
            case BoxState.Online:
                    return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/online.png");
            case BoxState.Useage:
                    return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/UseageOnline.png");
            case BoxState.Unknown:
                    return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/UnKnown.png");
            case BoxState.Offline:
                  return new Uri("pack://application:,,,/FenviDor.Build;component/Views/Images/offline.png");
                  // Numeric values outside the four named states land here and give null, so no
                  // image is shown.
                  default:
                    return null;
            }
        }
    }
}
