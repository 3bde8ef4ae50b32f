/*
 * Looks up the text of a TextItemInfo in the current language for a multi-binding. values[0] is
 * the item, values[1] the language number and values[2] the text shown when there is no item. The
 * converter parameter is the fallback when the language number is not positive or no text for it
 * is found.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace FenviDor.Components.Converter
{
    public class UserRightsIDToTextItemInfoNameConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Any exception returns null. This includes a value of the wrong type, fewer than
            // three values, a null values[2] or an item without a first status.
            try
            {
                var textItemInfo = (HMI.TextItemInfo)values[0];
                var languageId = (int)values[1];
                var oldString = values[2].ToString();
                if (textItemInfo == null)
                {
                    return oldString;
                }               
                if (textItemInfo == null || languageId <= 0)
                {
                    if (parameter != null)
                    {
                        return parameter.ToString();
                    }
                    return string.Empty;
                }
                // Only the first entry of TextStatusInfos is searched, and the first language
                // entry whose LanguageSN matches is returned.
                foreach (var languageTextInfo in textItemInfo.TextStatusInfos[0].LanguageTextInfos)
                {
                    if (languageTextInfo.LanguageSN == languageId)
                    {
                        return languageTextInfo.LanguageText;
                    }
                }
                if (parameter != null)
                {
                    return parameter.ToString();
                }
                return string.Empty;
            }
            catch
            {
                return null;
            }
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
