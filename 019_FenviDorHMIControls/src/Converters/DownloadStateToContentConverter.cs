/*
 * Turns a DownloadState into a localized status label. Each of the five known states reads its own
 * resource string through StringParser.
 */
using System;
using System.Globalization;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.HMI.Controls.Model;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.Controls.Converters
{
    public class DownloadStateToContentConverter : ValueConverter<DownloadStateToContentConverter>
    {
        public override object Convert(object value, System.Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // A missing or unset value shows an empty label.
            if ((value == null) || value == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }

            // This is an unboxing cast, so the value must be a boxed DownloadState.
            switch ((DownloadState)value)
            {
                case DownloadState.Done :
                    return StringParser.Parse("${res:DownloadStatus_Success}");
                case DownloadState.Failed :
                    return StringParser.Parse("${res:DownloadStatus_Failed}");
                case DownloadState.Downloading :
                    return StringParser.Parse("${res:DownloadStatus_Downloading}");
                case DownloadState.UnEffective :
                    return StringParser.Parse("${res:DownloadStatus_Uneffective}");
                case DownloadState.RollingBack :
                    return StringParser.Parse("${res:DownloadStatus_RollingBack}");
                // An unlisted state also gives an empty label, while the error-code converter
                // shows an unknown-error message in that case.
                default :
                    return string.Empty;
            }
        }
    }
}
