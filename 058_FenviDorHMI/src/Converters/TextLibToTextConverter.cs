/*
 * Resolves a text library entry, given by Guid as the first multi-binding value, to its text for
 * an optional status and language. When either of those is missing, it takes the first status or
 * the first language text. Any failed lookup gives UnsetValue, including an exception from the
 * service call.
 */
using System;
using System.Linq;
using System.Windows;


using Torvoto.Core;
using Torvoto.Obdetor.Commons.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;

namespace FenviDor.HMI.Converters
{
    public class TextLibToTextConverter : ValueConverter<TextLibToTextConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (values.Length == 0 || !(values[0] is Guid))
                return DependencyProperty.UnsetValue;

            Guid textLibSN = (Guid)values[0];
            // values[1] and values[2] must be int or null; a shorter values array treats them as
            // not given.
            int? lang = values.Length > 1 ? (int?)values[1] : null;
            int? state = values.Length > 2 ? (int?)values[2] : null;
            TextItemInfo textItem = null;

            try
            {
                textItem = AppService.Invoke<TextItemInfo>("HMI.GetTextItemInfoById", textLibSN);
            }
            catch (Exception)
            {
                return DependencyProperty.UnsetValue;
            }
            if (textItem == null) return DependencyProperty.UnsetValue;
            var statusInfo = (state != null) ? textItem.TextStatusInfos.FirstOrDefault(x => x.SN == state) : textItem.TextStatusInfos.FirstOrDefault();
            if (statusInfo == null) return DependencyProperty.UnsetValue;
            var langInfo = (lang != null) ? statusInfo.LanguageTextInfos.FirstOrDefault(x => x.LanguageSN == lang) : statusInfo.LanguageTextInfos.FirstOrDefault();
            if (langInfo != null)
                return langInfo.LanguageText;
            return DependencyProperty.UnsetValue;
        }


        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            // Returns Instance rather than this newly created object.
            return Instance;
        }
    }
}
