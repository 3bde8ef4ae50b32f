/*
 * Hides a tag's margin input when the text is centred on the chosen axis and shows it otherwise.
 * The parameter text "HorizontalAlignment" selects the horizontal axis, and any other text selects
 * the vertical axis. The inputs are: values[0] is the shared alignment, [1] the
 * allow-different-position flag, [2] the status list, [3] the display language id, and [4] the
 * status id. With the flag set, the per-status, per-language alignment replaces values[0]. Hidden
 * is used rather than Collapsed, so the input keeps its layout space.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using TagStatusList = FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusDataList;

namespace FenviDor.Hmi.Components.Parts.Tag.Converters
{
    public class MarginVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var propertyNotificationText = parameter.ToString();
            if (propertyNotificationText.Equals("HorizontalAlignment"))
            {
                var horizontalAlignment = (HorizontalAlignment)values[0];
                if ((bool)values[1] == false)
                {
                    // Only Center hides the input. Left, Right and Stretch all give Visible.
                    return horizontalAlignment == HorizontalAlignment.Center ? Visibility.Hidden : Visibility.Visible;
                }
                else
                {
                    var statuses = (TagStatusList)values[2];
                    var displayLanguageId = (int)values[3];
                    var statusId = (int)values[4];
                    // First throws when no status has the given id. A missing language entry hides
                    // the input instead.
                    var currentStatusItem = statuses.First(t => t.Id == statusId);
                    var currentLanguageInfo = currentStatusItem.Items.FirstOrDefault(t => t.LanguageId == displayLanguageId);
                    if (currentLanguageInfo == null) return Visibility.Hidden;
                    horizontalAlignment = currentLanguageInfo.HorizontalAlignment;
                    return horizontalAlignment == HorizontalAlignment.Center ? Visibility.Hidden : Visibility.Visible;
                }
            }
            else
            {
                var verticalAlignment = (VerticalAlignment)values[0];
                if ((bool)values[1] == false)
                {
                    // On the vertical axis, only Center hides the input. Top, Bottom and Stretch
                    // show it.
                    return verticalAlignment == VerticalAlignment.Center ? Visibility.Hidden : Visibility.Visible;
                }
                else
                {

                    var statuses = (TagStatusList)values[2];
                    var displayLanguageId = (int)values[3];
                    var statusId = (int)values[4];
                    // The same lookup as the horizontal branch, with the same throw on an unknown
                    // status id.
                    var currentStatusItem = statuses.First(t => t.Id == statusId);
                    var currentLanguageInfo = currentStatusItem.Items.FirstOrDefault(t => t.LanguageId == displayLanguageId);
                    if (currentLanguageInfo == null) return Visibility.Hidden;
                    verticalAlignment = currentLanguageInfo.VerticalAlignment;
                    return verticalAlignment == VerticalAlignment.Center ? Visibility.Hidden : Visibility.Visible;
                }
            }
        }

        /// <summary>
        /// This converter is one-way only.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
