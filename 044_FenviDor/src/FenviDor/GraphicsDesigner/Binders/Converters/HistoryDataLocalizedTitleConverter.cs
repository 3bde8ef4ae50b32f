/*
 * Multi-binding converter that yields the title text for a display language, either from a
 * per-language title collection or from a text item looked up by id through AppService. It expects
 * four bound values in order: the use-localized flag, the language number, the localized
 * collection and the text item Guid.
 */
using Torvoto.Core;
using FenviDor.Components.Parts;
using FenviDor.HMI;
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace FenviDor.GraphicsDesigner.Binders.Converters
{
    public class HistoryDataLocalizedTitleConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any unset input means the binding is not ready yet, so null is returned instead of
            // attempting the casts.
            if (!values.Any(t => t == DependencyProperty.UnsetValue))
            {
                var useLocalizeTitle = (bool)values[0];
                var displayLanguage = (int)values[1];
                var localizedData = (LocalizedTitleDescriptionCollection)values[2];
                var textInfoId = (Guid)values[3];
                var result = string.Empty;

                if (!useLocalizeTitle)
                {
                    //get TextItemInfo with given textInfoId from Hmi process
                    var textItem = AppService.Invoke<TextItemInfo>("HMI.GetTextItemInfoById", textInfoId);

                    if (textItem != null)
                    {
                        // Only the first text status entry is searched, and if no language text
                        // matches the display language, the empty string stays as the result.
                        var languageTextInfo = textItem.TextStatusInfos[0].LanguageTextInfos.FirstOrDefault(t => t.LanguageSN == displayLanguage);

                        if (languageTextInfo != null)
                        {
                            result = languageTextInfo.LanguageText;
                        }
                    }
                }
                else
                {
                    // The display language number is the key into the localized collection.
                    var selectedTitleDescription = localizedData.GetItemByKey(displayLanguage);
                    result = selectedTitleDescription.Value;
                }

                return result;
            }

            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion IMultiValueConverter Members
    }
}
