/*
 * Shows and edits one language's text for a localized text in a multi-binding. Convert reads
 * either a text-library entry or the item's own per-language list, and it remembers the last text
 * info and language it saw. ConvertBack writes edits into that remembered list, so it depends on
 * Convert having run first for the same item.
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
    public class LanguageToLocalizedTextConverter : ValueConverter<LanguageToLocalizedTextConverter>
    {
        /// <summary>
        /// Both fields hold what the most recent MultiConvert call on this instance saw, and
        /// MultiConvertBack edits that.
        /// </summary>
        private FenviDor.Hmi.Configurations.Language.LanguageItem _lastLanguageItem;
        private FenviDor.Hmi.Components.Common.LocalizedLanguage.LocalizedTextsInfo _lastLocalizedTextsInfo;

        public override object MultiConvert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Five bound values are expected: the text info at 0, a text-library id at 2 and the
            // language at 4. Slots 1 and 3 are not read, but a change in them still re-runs the
            // conversion.
            if (values.Length != 5 || values.Any(t => t == System.Windows.DependencyProperty.UnsetValue))
            {
                return string.Empty;
            }

            var textLibraryService = HmiServices.ProjectService.CurrentProject?.Services.TextLibService;

            var localizedTextsInfo = values[0] as LocalizedTextsInfo;

            // This is stored before the null checks, so a call that returns early still replaces
            // the remembered info, possibly with null.
            _lastLocalizedTextsInfo = localizedTextsInfo;

            if (textLibraryService == null || localizedTextsInfo == null)
            {
                return string.Empty;
            }

            var languageCulture = (LanguageItem)values[4];

            _lastLanguageItem = languageCulture;

            if (localizedTextsInfo.UsingType == FenviDor.Hmi.Components.Text.TextUsingType.TextLib)
            {
                var id = (Guid?)values[2] ?? Guid.Empty;

                if (!textLibraryService.TextItemExists(id))
                {
                    return string.Empty;
                }

                // Only state 0's texts are shown. Because of SingleOrDefault, more than one state
                // 0 entry, or more than one entry for a language, throws.
                var editorTexts = textLibraryService.GetTextLibItem(id).StateTextCollection.SingleOrDefault(t => t.StateId == 0);

                return editorTexts?.Text.SingleOrDefault(t => t.LanguageId == languageCulture.Id)?.Text ?? string.Empty;
            }
            else
            {
                // The own-list path uses FirstOrDefault, so duplicate language entries resolve to
                // the first one.
                return localizedTextsInfo.LocalizedLanguageList?.FirstOrDefault(t => t.LanguageId == languageCulture.Id)?.Text ?? string.Empty;
            }
        }

        public override object[] MultiConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            // Every slot starts as DoNothing, so sources not set below are left untouched.
            var returnValue = new object[] { System.Windows.Data.Binding.DoNothing, System.Windows.Data.Binding.DoNothing, System.Windows.Data.Binding.DoNothing, System.Windows.Data.Binding.DoNothing, System.Windows.Data.Binding.DoNothing };

            if (_lastLocalizedTextsInfo == null || _lastLanguageItem == null)
            {
                return returnValue;
            }
            if (_lastLocalizedTextsInfo.UsingType != FenviDor.Hmi.Components.Text.TextUsingType.LocalizedLanguageList || _lastLocalizedTextsInfo.LocalizedLanguageList == null)
            {
                return returnValue;
            }

            if (_lastLocalizedTextsInfo.LocalizedLanguageList.All(t => t.LanguageId != _lastLanguageItem.Id))
            {
                // Creates an empty entry for a language not yet in the list, so the first edit has
                // somewhere to go.
                _lastLocalizedTextsInfo.LocalizedLanguageList.Add(Torvoto.Infrastructure.IoC.Resolve<LocalizedLanguageInfo>()
                    .Load(new FenviDor.Hmi.Models.Components.Common.LocalizedLanguage.LocalizedLanguageData(new LocalizedLanguageDto { LanguageId = _lastLanguageItem.Id, Text = string.Empty })));
            }

            var textInfo = _lastLocalizedTextsInfo.LocalizedLanguageList?.FirstOrDefault(t => t.LanguageId == _lastLanguageItem.Id);

            if (textInfo == null)
            {
                return returnValue;
            }

            // The edit goes into the list entry object itself. Slot 0 then hands back the same
            // info object, so only the first source receives a value.
            textInfo.Text = value.ToString();

            returnValue[0] = _lastLocalizedTextsInfo;

            return returnValue;
        }
    }
}
