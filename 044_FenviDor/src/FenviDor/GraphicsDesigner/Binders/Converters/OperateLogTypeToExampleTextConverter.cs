/*
 * Produces sample text for an operation-log entry from a WPF multi-binding of four values, chosen
 * by the entry's log type. Convert returns a fixed placeholder for most types. For Date and Time
 * it formats the current clock through GetDateTime or GetTime, so the sample follows the chosen
 * separator and format. Conversion works in one direction only.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Components.Parts.OperateLogPart;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class OperateLogTypeToExampleTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // If any bound value is still unresolved, null is returned before the casts below run
            // on it.
            if (values.Any(t => t == DependencyProperty.UnsetValue))
            {
                return null;
            }
            var result = string.Empty;
            // The bindings must supply the values in this order: log type, date separator, date
            // format, time format. All four are cast even when the type needs none of the others.
            var type = (OperateLogTypes)values[0];
            var dts = (DateTimeSplit)values[1];
            var df = (DateFormat)values[2];
            var tf = (TimeFormat)values[3];
            switch (type)
            {
                case OperateLogTypes.ReadSid:
                    result = "admin";
                    break;
                case OperateLogTypes.ReadHMILevel:
                    result = "######";
                    break;
                case OperateLogTypes.ReadHardWarePoint:
                    result = "######";
                    break;
                case OperateLogTypes.Variable:
                    result = "1";
                    break;
                case OperateLogTypes.Button:
                    result = "1";
                    break;
                case OperateLogTypes.Date:
                    result = GetDateTime(dts, df);
                    break;
                case OperateLogTypes.Time:
                    result = GetTime(tf);
                    break;
                case OperateLogTypes.ButtonName:
                    result = "Button 1";
                    break;
                case OperateLogTypes.ButtonTrigger:
                    result = "######";
                    break;
                case OperateLogTypes.BitTrigger:
                    result = "Set On";
                    break;
                case OperateLogTypes.SpecialItem:
                    result = "1";
                    break;
                // Types not listed here keep the empty string as their result.
                default:
                    break;
            }
            return result;
        }

        private string GetTime(TimeFormat tf)
        {
            string result;
            DateTime now;
            // Each case reads the clock for itself. An unrecognised format throws instead of
            // returning text, which makes Convert throw for the Time type.
            switch (tf)
            {
                case TimeFormat.HHmmss:
                    now = DateTime.Now;
                    result = now.ToString("HH:mm:ss");
                    break;
                case TimeFormat.HHmm:
                    now = DateTime.Now;
                    result = now.ToString("HH:mm");
                    break;
                case TimeFormat.HHmmssfff:
                    now = DateTime.Now;
                    result = now.ToString("HH:mm:ss:fff");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
            return result;

        }

        private string GetDateTime(DateTimeSplit dts, DateFormat df)
        {
            string result;
            string p;
            DateTime now;
            // The separator is chosen first and then put into the date pattern by string.Format.
            // For example, Period with yyMMdd builds the pattern "yy.MM.dd", which gives two-digit
            // year, month and day. An unrecognised separator or format throws.
            switch (dts)
            {
                case DateTimeSplit.Solidus:
                    p = "/";
                    break;
                case DateTimeSplit.Period:
                    p = ".";
                    break;
                case DateTimeSplit.Line:
                    p = "-";
                    break;
                default:
                    throw new InvalidEnumArgumentException();
            }
            switch (df)
            {
                case DateFormat.ddMMyy:
                    now = DateTime.Now;
                    result = now.ToString(string.Format("dd{0}MM{0}yy", p));
                    break;
                case DateFormat.MMddyy:
                    now = DateTime.Now;
                    result = now.ToString(string.Format("MM{0}dd{0}yy", p));
                    break;
                case DateFormat.yyMMdd:
                    now = DateTime.Now;
                    result = now.ToString(string.Format("yy{0}MM{0}dd", p));
                    break;
                default:
                    throw new InvalidEnumArgumentException();
            }
            return result;
        }

        /// <summary>
        /// The sample text can't be turned back into the bound settings, so this always throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
