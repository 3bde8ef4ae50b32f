/*
 * Resolves a nullable id and a language serial number to the matching language text of a text
 * item, fetched through the "HMI.GetTextItemInfoById" application service. A missing input or a
 * missing item returns DependencyProperty.UnsetValue, which makes the binding use its fallback
 * value. A non-positive language number, or no matching language, returns the parameter text or an
 * empty string.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Torvoto.Core;
using FenviDor.HMI;

namespace FenviDor.Components.Converter
{
    public class IDToTextItemInfoNameConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // The as casts turn null or a value of another type into null instead of throwing.
            var id = values[0] as Guid?;
            var languageSn = values[1] as int?;
            var textItemInfo = AppService.Invoke<TextItemInfo>("HMI.GetTextItemInfoById", id);

            if (!id.HasValue || !languageSn.HasValue || textItemInfo == null)
                return DependencyProperty.UnsetValue;


            if (textItemInfo == null || languageSn <= 0)
                return parameter != null ? parameter.ToString() : string.Empty;
            // Only the first text status entry is searched, and the first item with a matching
            // LanguageSN wins.
            foreach (var item in textItemInfo.TextStatusInfos[0].LanguageTextInfos)
            {
                if (item.LanguageSN == languageSn)
                {
                    return item.LanguageText;
                }
            }
            return parameter != null ? parameter.ToString() : string.Empty;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
