/*
 * Formats a number of seconds as an hh:mm:ss string for display.
 */
namespace FenviDor.Hmi.Components.Converters
{
    using System;
    using System.Globalization;
    using System.Windows;

    using Torvoto.Obdetor.Commons.Windows.Converters;

    using ICSharpCode.Core;

    using FenviDor.Hmi.Components.Parts;
    using FenviDor.Hmi.Services;
    using FenviDor.Services.Fs;

    public class TimeSpanToTimeConverter : ValueConverter<TimeSpanToTimeConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null || value == DependencyProperty.UnsetValue)
            {
                // Null or unset input shows a zero time.
                return "00:00:00";
            }
            else
            {
                // The value is parsed from its string form, so boxed numbers and numeric strings
                // both work, and any fraction is truncated toward zero.
                var time = (int)double.Parse(value.ToString());
                // For example, 3725.9 truncates to 3725, which gives hour 1, min 2 and sc 5, so
                // the result is "01:02:05". Hours do not wrap at 24, so 360000 gives "100:00:00".
                var hour = time / 3600;
                var min = ((time - (hour * 3600)) / 60);
                var sc = time - (hour * 3600) - (min * 60);
                // Each part is padded with a leading zero only when it is below 10.
                string strHour = hour < 10 ? "0" + hour.ToString() : hour.ToString();
                string strmin = min < 10 ? "0" + min.ToString() : min.ToString();
                string strsc = sc < 10 ? "0" + sc.ToString() : sc.ToString();
                return strHour + ":" + strmin + ":" + strsc;
            }
        }
    }
}
