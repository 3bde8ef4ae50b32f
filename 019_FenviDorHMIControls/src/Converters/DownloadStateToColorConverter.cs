/*
 * Chooses the brush for a download state: each of the five known DownloadState values has its own
 * color. Null, unset and unrecognized states are drawn in black.
 */
using System;
using System.Globalization;
using System.Windows.Media;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.HMI.Controls.Model;

namespace FenviDor.HMI.Controls.Converters
{
    public class DownloadStateToColorConverter : ValueConverter<DownloadStateToColorConverter>
    {
        public override object Convert(object value, System.Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // A null or unset value is drawn in black, the same as the default case.
            if ((value == null) || value == DependencyProperty.UnsetValue)
            {
                return Brushes.Black;
            }

            // This is an unboxing cast, so the value must be a boxed DownloadState.
            switch ((DownloadState)value)
            {
                case DownloadState.Done:
                    return Brushes.LimeGreen;
                case DownloadState.Failed:
                    return Brushes.OrangeRed;
                case DownloadState.Downloading:
                    return Brushes.DodgerBlue;
                case DownloadState.UnEffective:
                    return Brushes.Aquamarine;
                case DownloadState.RollingBack:
                    return Brushes.PaleVioletRed;
                // Any DownloadState not listed above shares black with a missing value.
                default:
                    return Brushes.Black;
            }
        }
    }
}
