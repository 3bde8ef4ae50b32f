/*
 * Turns the current alignment into a localized label for a tag's margin editor. The parameter
 * picks the axis: exactly "HorizontalAlignment" means horizontal, and any other text means
 * vertical. The inputs are: values[0] is the shared alignment, [1] the allow-different-position
 * flag, [2] the status list, [3] the display language id, and [4] the status id. When the flag is
 * set, the alignment comes from the entry for the current status and language rather than
 * values[0]. Only the two edge alignments on each axis have text, and ConvertBack is not
 * supported.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using FenviDor.Services.Fs;
using TagStatusList = FenviDor.Hmi.Models.Components.Parts.Tag.TagStatusDataList;

namespace FenviDor.Hmi.Components.Parts.Tag.Converters
{
    public class AlignmentToTextConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // ToString is called on the parameter, so the parameter must not be null. The
            // comparison that follows is ordinal and case-sensitive.
            var propertyNotificationText = parameter.ToString();
            if (propertyNotificationText.Equals("HorizontalAlignment"))
            {
                var horizontalAlignment = (HorizontalAlignment)values[0];
                // When the flag is false, only values[0] and values[1] are read, so the status
                // inputs may be unset.
                if ((bool)values[1] == false)
                {
                    return GetHorizontalAlignmentText(horizontalAlignment);
                }
                else
                {
                    var statuses = (TagStatusList)values[2];
                    var displayLanguageId = (int)values[3];
                    var statusId = (int)values[4];
                    // First throws if no status has the given id. A missing language entry instead
                    // yields an empty label.
                    var currentStatusItem = statuses.First(t => t.Id == statusId);
                    var currentLanguageInfo = currentStatusItem.Items.FirstOrDefault(t => t.LanguageId == displayLanguageId);
                    if (currentLanguageInfo == null) return string.Empty;
                    horizontalAlignment = currentLanguageInfo.HorizontalAlignment;
                    return GetHorizontalAlignmentText(horizontalAlignment);
                }
            }
            else
            {
                // Any parameter other than the exact horizontal text lands here, and values[0]
                // must then unbox as a VerticalAlignment.
                var verticalAlignment = (VerticalAlignment)values[0];
                if ((bool)values[1] == false)
                {
                    return GetVerticalAlignmentText(verticalAlignment);
                }
                else
                {
                    var statuses = (TagStatusList)values[2];
                    var displayLanguageId = (int)values[3];
                    var statusId = (int)values[4];
                    var currentStatusItem = statuses.First(t => t.Id == statusId);
                    var currentLanguageInfo = currentStatusItem.Items.FirstOrDefault(t => t.LanguageId == displayLanguageId);
                    if (currentLanguageInfo == null) return string.Empty;
                    verticalAlignment = currentLanguageInfo.VerticalAlignment;
                    return GetVerticalAlignmentText(verticalAlignment);
                }
            }
        }

        /// <summary>
        /// Maps Left and Right to their margin resource keys resolved through StringParser. Center
        /// and Stretch return an empty string, so no label shows.
        /// </summary>
        private static string GetHorizontalAlignmentText(HorizontalAlignment alignment)
        {
            switch (alignment)
            {
                case HorizontalAlignment.Left:
                    return StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.LeftMargin}");
                case HorizontalAlignment.Right:
                    return StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.RightMargin}");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Maps Top and Bottom to their margin resource keys. Center and Stretch return an empty
        /// string.
        /// </summary>
        private static string GetVerticalAlignmentText(VerticalAlignment alignment)
        {
            switch (alignment)
            {
                case VerticalAlignment.Top:
                    return StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.TopMargin}");
                case VerticalAlignment.Bottom:
                    return StringParser.Parse("${res:FenviDor.Components.Parts.TagPropertyView.BottomMargin}");
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// This converter is one-way. A two-way binding would throw here.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
