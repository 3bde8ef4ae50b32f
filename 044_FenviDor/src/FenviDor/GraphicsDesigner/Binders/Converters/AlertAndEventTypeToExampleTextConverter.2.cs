/*
 * Produces the sample text shown for an alert or event display field from ten bound values: the
 * field kind, date separator, date and time formats, a display-language flag and language number,
 * and a localized text plus id for both alert and event. Convert resolves both texts through
 * GetText, then returns one of them, a current-time or current-date string from ByTimeFormat or
 * ByDateFormat, or a fixed placeholder, depending on the field kind. Only one-way binding is
 * supported.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class AlertAndEventTypeToExampleTextConverter : IMultiValueConverter
    {
        #region Implementation of IMultiValueConverter

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // While any binding is still unresolved, the casts below would fail on UnsetValue, so
            // an empty sample is shown instead.
            if (values.Any(t => t == DependencyProperty.UnsetValue))
                return string.Empty;

            // The casts fix the binding order: values must arrive in exactly this sequence of ten,
            // and a wrong type or count throws.
            var types = (AlertAndEventTypes)values[0];
            DateSeparator separator = (DateSeparator)values[1];
            DateFormat dateFormat = (DateFormat)values[2];
            TimeFormat timeFormat = (TimeFormat)values[3];
            bool isDisplayLanguage = (bool)values[4];
            int displayLanguage = (int)values[5];
            FenviDor.HMI.LocalizedLanguageTextCollection alertExampleText = (FenviDor.HMI.LocalizedLanguageTextCollection)values[6];
            Guid alertId = (Guid)values[7];
            FenviDor.HMI.LocalizedLanguageTextCollection eventExampleText = (FenviDor.HMI.LocalizedLanguageTextCollection)values[8];
            Guid eventId = (Guid)values[9];

            // Both texts are looked up on every call, even when the field kind uses neither, so
            // the text service may be queried twice per conversion.
            string forAlert = (string)GetText(isDisplayLanguage, alertExampleText, displayLanguage, alertId);
            string forEvent = (string)GetText(isDisplayLanguage, eventExampleText, displayLanguage, eventId);

            string result;
            // Any field kind not listed below throws ArgumentOutOfRangeException rather than
            // falling back to empty text.
            switch (types)
            {
                case AlertAndEventTypes.AlertId:
                case AlertAndEventTypes.AlertIdName:
                    result = forAlert;
                    break;
                case AlertAndEventTypes.EventId:
                    result = forEvent;
                    break;
                case AlertAndEventTypes.Time:
                case AlertAndEventTypes.AcknowledgeTime:
                case AlertAndEventTypes.RecoverTime:
                    result = ByTimeFormat(timeFormat);
                    break;
                case AlertAndEventTypes.Date:
                case AlertAndEventTypes.AcknowledgeDate:
                case AlertAndEventTypes.RecoverDate:
                    result = ByDateFormat(dateFormat, separator);
                    break;
                case AlertAndEventTypes.Sequence:
                    result = "##";
                    break;
                case AlertAndEventTypes.GroupNumber:
                case AlertAndEventTypes.AlertLevel:
                case AlertAndEventTypes.AlertCount:
                case AlertAndEventTypes.AcknowledgeCount:
                case AlertAndEventTypes.RecoverCount:
                case AlertAndEventTypes.EventLevel:
                    result = "1";
                    break;
                case AlertAndEventTypes.Duration:
                    result = "1s";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return result;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Maps the separator to "/", "-" or "." and puts it between two-digit fields of the
        /// current local date; for DayMonthYear with FullStop the pattern becomes "dd.MM.yy". An
        /// unknown separator or format throws.
        /// </summary>
        string ByDateFormat(DateFormat format, DateSeparator separator)
        {
            DateTime dt;
            string sep;
            switch (separator)
            {
                case DateSeparator.Slash:
                    sep = "/";
                    break;
                case DateSeparator.Strikethrough:
                    sep = "-";
                    break;
                case DateSeparator.FullStop:
                    sep = ".";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            switch (format)
            {
                case DateFormat.MonthDayYear:
                    dt = DateTime.Now;
                    return dt.ToString(string.Format("MM{0}dd{0}yy", sep));
                case DateFormat.DayMonthYear:
                    dt = DateTime.Now;
                    return dt.ToString(string.Format("dd{0}MM{0}yy", sep));
                case DateFormat.YearMonthDay:
                    dt = DateTime.Now;
                    return dt.ToString(string.Format("yy{0}MM{0}dd", sep));
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Renders the current local time: Hour24 gives e.g. "14:05:09", Hour12 gives hours and
        /// minutes such as "14:05", and Millisecond adds milliseconds after a colon, as in
        /// "14:05:09:123".
        /// </summary>
        string ByTimeFormat(TimeFormat format)
        {
            DateTime dt;
            switch (format)
            {
                case TimeFormat.Hour24:
                    dt = DateTime.Now;
                    return dt.ToString("HH:mm:ss");
                case TimeFormat.Hour12:
                    dt = DateTime.Now;
                    return dt.ToString("HH:mm");
                case TimeFormat.Millisecond:
                    dt = DateTime.Now;
                    return dt.ToString("HH:mm:ss:fff");
                default:
                    throw new ArgumentOutOfRangeException();;
            }
        }

        /// <summary>
        /// Returns the text for language number displayLanguage, or empty when nothing matches; the
        /// flag chooses between the bound localized collection and the text item registered under
        /// the id.
        /// </summary>
        private static object GetText(bool isDisplayLanguage, FenviDor.HMI.LocalizedLanguageTextCollection alert, int displayLanguage, Guid eventId)
        {
            string text = string.Empty;

            if (!isDisplayLanguage)
            {
                // The id is passed to the application service command "HMI.GetTextItemInfoById"; a
                // null result leaves the text empty.
                var item = Torvoto.Core.AppService.Invoke<FenviDor.HMI.TextItemInfo>("HMI.GetTextItemInfoById", eventId);
                if (item != null)
                {
                    // Only the first status entry is searched, and the first language entry whose
                    // LanguageSN equals displayLanguage wins.
                    var lt = item.TextStatusInfos[0].LanguageTextInfos.FirstOrDefault(t => t.LanguageSN == displayLanguage);
                    if (lt != null)
                        text = lt.LanguageText;
                }
            }
            else
            {
                // With the flag set, the text comes straight from the bound collection keyed by
                // the language number.
                text = alert.GetItemByKey(displayLanguage).Value;
            }
            return text;
        }

        #endregion
    }
}
