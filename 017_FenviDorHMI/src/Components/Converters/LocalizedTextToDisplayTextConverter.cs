/*
 * Produces read-only display text for a localized text in the language the item itself records as
 * current. Unlike the editable converter, the text-library id and the language come from the
 * LocalizedTextsInfo's own properties. The other three bound values only make the text refresh
 * when they change.
 */
using System;
using System.Linq;
using Torvoto.Obdetor.Commons.Windows.Converters;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Components.Common.LocalizedLanguage;
using FenviDor.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.TextLibrary;
using FenviDor.Hmi.Services;
using LocalizedTextsInfo = FenviDor.Hmi.Components.Common.LocalizedLanguage.LocalizedTextsInfo;

namespace FenviDor.Hmi.Components.Converters
{
    public class LocalizedTextToDisplayTextConverter : ValueConverter<LocalizedTextToDisplayTextConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Any other count, or an unresolved value, shows empty text.
            if (values.Length != 4 || values.Any(t => t == System.Windows.DependencyProperty.UnsetValue))
            {
                return string.Empty;
            }

            var textLibraryService = HmiServices.ProjectService.CurrentProject?.Services.TextLibService;

            var localizedTextInfo = values[0] as LocalizedTextsInfo;

            if (textLibraryService == null || localizedTextInfo == null)
            {
                return string.Empty;
            }

            if (localizedTextInfo.UsingType == FenviDor.Hmi.Components.Text.TextUsingType.TextLib)
            {
                // A missing library id becomes Guid.Empty, which then goes through the same
                // existence check as any other id.
                var id = localizedTextInfo.LocalizedTextLibId ?? Guid.Empty;

                if (!textLibraryService.TextItemExists(id))
                {
                    return string.Empty;
                }

                var editorTexts = textLibraryService.GetTextLibItem(id).StateTextCollection.SingleOrDefault(t => t.StateId == 0);

                // Only state 0 texts are used, matched on CurrentLanguage. No match in either path
                // gives empty text.
                return editorTexts?.Text.SingleOrDefault(t => t.LanguageId == localizedTextInfo.CurrentLanguage)?.Text ?? string.Empty;
            }
            else
            {
                return localizedTextInfo.LocalizedLanguageList?.FirstOrDefault(t => t.LanguageId == localizedTextInfo.CurrentLanguage)?.Text ?? string.Empty;
            }
        }
    }
}
