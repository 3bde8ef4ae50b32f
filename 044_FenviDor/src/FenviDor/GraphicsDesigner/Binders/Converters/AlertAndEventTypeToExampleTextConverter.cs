/*
 * Produces the sample text that a designer preview shows for an alert-and-event column, using ten
 * bound values: the column type, date and time format choices, display language, and caption and
 * detail keys. Convert first resolves the caption and detail texts through ConvertKeyToValue. It
 * then picks a sample by column type: date and time columns render the current clock through
 * ConvertDate or ConvertTime, text columns take the resolved caption or detail, and all other
 * columns get fixed placeholders. ConvertBack is not supported, so the binding is one-way only.
 */
namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    using System;
    using System.Linq;
    using System.Windows;
    using System.Windows.Data;

    using FenviDor.GraphicsDesigner.Presentation.Shapes;
    using FenviDor.HMI;

    public class AlertAndEventTypeToExampleTextConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // If any value is still unset while the binding is being set up, the result is an
            // empty string, returned before any cast runs.
            if (values.Any(t => t == DependencyProperty.UnsetValue))
            {
                return string.Empty;
            }

            // The positions are fixed: the MultiBinding must supply these ten values in exactly
            // this order and with these types, or the casts below throw InvalidCastException.
            var alertAndEventType = (AlertAndEventTypes)values[0];
            var dateSeparator = (DateSeparator)values[1];
            var dateFormat = (DateFormat)values[2];
            var timeFormat = (TimeFormat)values[3];
            var isDisplayCaptionKey = (bool)values[4];
            var displayLanguage = (int)values[5];
            var captionByCaptionKey = (LocalizedLanguageTextCollection)values[6];
            var captionKey = (Guid)values[7];
            var detailByCaptionKey = (LocalizedLanguageTextCollection)values[8];
            var detailKey = (Guid)values[9];

            // Both texts are resolved before the switch, whatever the column type, so the caption
            // and detail lookups also run for date, time and placeholder columns.
            var caption = (string)ConvertKeyToValue(
                isDisplayCaptionKey, captionByCaptionKey, displayLanguage, captionKey);
            var detail = (string)ConvertKeyToValue(
                isDisplayCaptionKey, detailByCaptionKey, displayLanguage, detailKey);
            
            string result;
            switch (alertAndEventType)
            {
                case AlertAndEventTypes.AlertDate:
                case AlertAndEventTypes.AcknowledgeDate:
                case AlertAndEventTypes.RecoverDate:
                    result = this.ConvertDate(dateSeparator, dateFormat);
                    break;
                case AlertAndEventTypes.AlertTime:
                case AlertAndEventTypes.AcknowledgeTime:
                case AlertAndEventTypes.RecoverTime:
                    result = this.ConvertTime(timeFormat);
                    break;
                case AlertAndEventTypes.Time:
                    result = "1s";
                    break;
                case AlertAndEventTypes.Caption:
                // Caption and Message columns both show the caption text, and only Detail uses the
                // detail key.
                case AlertAndEventTypes.Message:
                    result = caption;
                    break;
                case AlertAndEventTypes.Detail:
                    result = detail;
                    break;
                case AlertAndEventTypes.Sound:
                    result = "##";
                    break;
                case AlertAndEventTypes.None:
                case AlertAndEventTypes.Number:
                case AlertAndEventTypes.Group:
                case AlertAndEventTypes.Level:
                case AlertAndEventTypes.Count:
                case AlertAndEventTypes.State:
                    result = "1";
                    break;
                default:
                    // Any enum value not listed above throws instead of producing text.
                    throw new ArgumentOutOfRangeException();
            }

            return result;
        }

        /// <summary>
        /// The preview text cannot be turned back into the ten inputs, so reverse conversion always
        /// throws.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
        #endregion

        private string ConvertDate(DateSeparator dateSeparator, DateFormat dateFormat)
        {
            // The separator string becomes the {0} in the date patterns below, and an unknown
            // separator throws.
            string dateSeparatorString;
            switch (dateSeparator)
            {
                case DateSeparator.Slash:
                    dateSeparatorString = "/";
                    break;
                case DateSeparator.Dot:
                    dateSeparatorString = ".";
                    break;
                case DateSeparator.Line:
                    dateSeparatorString = "-";
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // DateTime.Now makes the sample show the current local date, so the preview reflects
            // the chosen pattern rather than stored data.
            var now = DateTime.Now;
            string dateString;
            switch (dateFormat)
            {
                case DateFormat.MMDDYY:
                    // For example, Dot with MMDDYY builds the pattern MM.dd.yy, which gives a
                    // two-digit month, day and year joined by dots.
                    dateString = now.ToString(string.Format("MM{0}dd{0}yy", dateSeparatorString));
                    break;
                case DateFormat.DDMMYY:
                    dateString = now.ToString(string.Format("dd{0}MM{0}yy", dateSeparatorString));
                    break;
                case DateFormat.YYMMDD:
                    dateString = now.ToString(string.Format("yy{0}MM{0}dd", dateSeparatorString));
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return dateString;
        }

        private string ConvertTime(TimeFormat timeFormat)
        {
            var now = DateTime.Now;
            string timeString;
            switch (timeFormat)
            {
                case TimeFormat.HHMMSS:
                    timeString = now.ToString("HH:mm:ss");
                    break;
                case TimeFormat.HHMMSSMMM:
                    // The milliseconds follow a colon rather than a dot, so a sample reads like
                    // 14:05:09:123.
                    timeString = now.ToString("HH:mm:ss:fff");
                    break;
                case TimeFormat.HHMM:
                    timeString = now.ToString("HH:mm");
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return timeString;
        }

        /// <summary>
        /// Returns the text for one key in one language. When isDisplayCaptionKey is set, it reads
        /// the designer's local collection by language number. Otherwise it asks the application
        /// service for the text item with the given Guid and searches that item's first status for
        /// the language.
        /// </summary>
        private static object ConvertKeyToValue(bool isDisplayCaptionKey, LocalizedLanguageTextCollection collection, int displayLanguage, Guid key)
        {
            string result;
            if (isDisplayCaptionKey)
            {
                // The collection is indexed by the display language, and this branch ignores the
                // Guid key.
                var item = (LocalizedLanguageTextItem)collection.GetItemByKey(displayLanguage);
                result = item.Value;
            }
            else
            {
                var language = displayLanguage;
                var textItem = Torvoto.Core.AppService.Invoke<TextItemInfo>("HMI.GetTextItemInfoById", key);
                if (textItem != null)
                {
                    // Only the first status entry is consulted, and a missing language or a null
                    // text item gives an empty string.
                    var textState = textItem.TextStatusInfos[0];
                    var languageText = textState.LanguageTextInfos.FirstOrDefault(t => t.LanguageSN == language);
                    if (languageText != null)
                    {
                        result = languageText.LanguageText;
                    }
                    else
                    {
                        result = string.Empty;
                    }
                }
                else
                {
                    result = string.Empty;
                }
            }

            return result;
        }
    }
}
