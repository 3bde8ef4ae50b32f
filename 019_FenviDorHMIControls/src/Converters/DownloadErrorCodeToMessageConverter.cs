/*
 * Turns a numeric download error code into a localized message. Codes 0 to 2 and 20 to 24 each
 * have their own resource text. Every other integer gives the unknown-error text.
 */
using System;
using System.Globalization;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Services.Fs;

namespace FenviDor.HMI.Controls.Converters
{
    public class DownloadErrorCodeToMessageConverter : ValueConverter<DownloadErrorCodeToMessageConverter>
    {
        public override object Convert(object value, System.Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            // A null or unset value shows no text at all, unlike an unknown code, which shows the
            // unknown-error message.
            if ((value == null) || value == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }

            // This is an unboxing cast, so the value must be a boxed int. A long or a string
            // throws.
            switch ((int)value)
            {
                case 0:
                    return StringParser.Parse("${res:ServerError_NotCompleted}");
                case 1:
                    return StringParser.Parse("${res:ServerError_Overtime}");
                case 2:
                    return StringParser.Parse("${res:ServerError_UserCancelled}");
                case 20:
                    return StringParser.Parse("${res:ServerError_JsonDownloadFailed}");
                case 21:
                    return StringParser.Parse("${res:ServerError_FileDownloadFailed}");
                case 22:
                    return StringParser.Parse("${res:ServerError_MD5Invalid}");
                case 23:
                    return StringParser.Parse("${res:ServerError_DownloadFailed}");
                case 24:
                    return StringParser.Parse("${res:ServerError_SpaceFull}");
                // Example: the codes 3 and 19 both fall in the gap between the two ranges and show
                // the unknown-error message.
                default:
                    return StringParser.Parse("${res:ServerError_UnknownError}");
            }
        }
    }
}
