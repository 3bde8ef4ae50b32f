/*
 * Resolves a text item id and a language serial number to the text stored for that language,
 * fetched through the "HMI.GetTextItemInfoById" application service. When the id is empty, the
 * language number is not positive, or no item is found, the converter parameter's text, or an
 * empty string if it is null, is returned instead.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using Torvoto.Core;
using FenviDor.HMI;

namespace FenviDor.Components.Converter
{
    public class HistoryDataIDToTextItemInfoNameConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Both bound values are unboxed directly, so null or any other type throws.
            var textItemId = (Guid)values[0];
            var languageSn = (int)values[1];
            if (textItemId == Guid.Empty || languageSn <= 0)
                return parameter != null ? parameter.ToString() : string.Empty;

            var stausInfo = AppService.Invoke<TextItemInfo>("HMI.GetTextItemInfoById", textItemId);
            if (stausInfo == null) return parameter != null ? parameter.ToString() : string.Empty;

            // Only the first text status entry is searched. A match by LanguageSN returns its
            // LanguageText, while no match returns an empty string rather than the parameter
            // fallback.
            var tsInfo = stausInfo.TextStatusInfos[0];
            var linfo = from li in tsInfo.LanguageTextInfos where li.LanguageSN == languageSn select li;

            if (linfo.FirstOrDefault() != null)
                return linfo.FirstOrDefault().LanguageText;

            return string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
