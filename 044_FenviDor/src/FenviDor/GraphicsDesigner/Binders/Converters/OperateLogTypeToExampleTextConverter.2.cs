/*
 * Builds sample preview text for a log column from four bound values, in this order: the log type,
 * the date/time separator, the date format and the time format. It returns null while any binding
 * is unset. The DateTime and Time types are rendered from the current clock through the two
 * helpers, and every other type gets fixed placeholder text. Converting back is not supported, so
 * the binding must be one-way.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class OperateLogTypeToExampleTextConverter : IMultiValueConverter
    {  
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // UnsetValue shows up while a binding has not resolved yet. Returning null here avoids
            // the enum casts below, which would throw on it, and the target simply shows nothing.
            if (values.Any(t => t == DependencyProperty.UnsetValue))
                return null;

            string result;
            // The casts rely on position, so the MultiBinding must supply at least four values in
            // exactly this order.
            var operateLogTypes = (OperateLogPart.OperateLogTypes)values[0];
            var dateTimeSplit = (OperateLogPart.DateTimeSplit)values[1];
            var dateFormat = (OperateLogPart.DateFormat)values[2];
            var timeFormat = (OperateLogPart.TimeFormat) values[3];
            // All four values are cast up front, but the separator and date format only matter for
            // DateTime, and the time format only for Time.
            switch (operateLogTypes)
            {
                case OperateLogPart.OperateLogTypes.Value:
                    result = "1";
                    break;
                case OperateLogPart.OperateLogTypes.DateTime:
                    result = GetDateTimeText(dateTimeSplit, dateFormat);
                    break;
                case OperateLogPart.OperateLogTypes.User:
                    result = "admin";
                    break;
                case OperateLogPart.OperateLogTypes.Control:
                    result = "Button 1";
                    break; 
                case OperateLogPart.OperateLogTypes.Args:
                    result = "Set On";
                    break;
                case OperateLogPart.OperateLogTypes.Date:
                    result = "######";
                    break;
                case OperateLogPart.OperateLogTypes.Time:
                    result = GetTimeTextByTimeFormat(timeFormat);
                    break;
                case OperateLogPart.OperateLogTypes.SerialNumber:
                    result = "1";
                    break;
                // An unlisted log type falls back to the placeholder, while the helpers throw on
                // unlisted separator or format values.
                default:
                    result = "######";
                    break;
            }

            return result;
        }

        /// <summary>
        /// At 14:05:09.123, HourAndMinute gives "14:05" and Millisecond gives "14:05:09:123". Each
        /// ":" is the current culture's time separator, because ToString runs without a culture.
        /// Any other value throws, and the exception escapes Convert.
        /// </summary>
        private string GetTimeTextByTimeFormat(OperateLogPart.TimeFormat timeFormat)
        {
            string result;
            DateTime dateTimeNow;
            switch (timeFormat)
            {
                case OperateLogPart.TimeFormat.HourAndMinute:
                    dateTimeNow = DateTime.Now;
                    result = dateTimeNow.ToString("HH:mm");
                    break;
                case OperateLogPart.TimeFormat.HourAndMintueAndSecond:
                    dateTimeNow = DateTime.Now;
                    result = dateTimeNow.ToString("HH:mm:ss");
                    break;
                case OperateLogPart.TimeFormat.Millisecond:
                    dateTimeNow = DateTime.Now;
                    result = dateTimeNow.ToString("HH:mm:ss:fff");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return result;
        }

        private string GetDateTimeText(OperateLogPart.DateTimeSplit dateTimeSplit, OperateLogPart.DateFormat dateFormat)
        {
            string result;
            var now = DateTime.Now;

            // The default is the Dot separator, which is why the Dot case below only breaks.
            string split = ".";
            switch (dateTimeSplit)
            {
                case OperateLogPart.DateTimeSplit.SlantingLine:
                    split = "/";
                    break;
                case OperateLogPart.DateTimeSplit.Dot:
                    break;
                case OperateLogPart.DateTimeSplit.Horizontal:
                    split = "-";
                    break;
                default:
                    throw new InvalidEnumArgumentException();
            }

            switch (dateFormat)
            {
                case OperateLogPart.DateFormat.MDY:
                    // In a custom format, "/" is replaced by the current thread culture's date
                    // separator, not the culture argument's. "-" and "." are inserted as written,
                    // e.g. "-" gives the pattern "MM-dd-yy".
                    result = now.ToString(string.Format("MM{0}dd{0}yy", split));
                    break;
                case OperateLogPart.DateFormat.DMY:
                    // On day 7 of month 3 in a year ending 24, using "-" gives "07-03-24".
                    result = now.ToString(string.Format("dd{0}MM{0}yy", split));
                    break;
                case OperateLogPart.DateFormat.YDM:
                    // The YDM pattern writes year, month, then day, so the same day gives
                    // "24-03-07".
                    result = now.ToString(string.Format("yy{0}MM{0}dd", split));
                    break;
                default:
                    throw new InvalidEnumArgumentException();
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any two-way use of this converter throws here.
            throw new NotImplementedException();
        }
    }
}
