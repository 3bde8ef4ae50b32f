/*
 * Turns a text-library entry into display text. values[0] is the text item's Guid, and optional
 * values[1] and values[2] select a language number and a state number. The item is fetched through
 * a named AppService call. The status text whose SN matches the state is chosen, or the first one
 * when no state is bound, then the language text whose LanguageSN matches, or again the first.
 * Every failure returns DependencyProperty.UnsetValue, so the binding uses its fallback value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using Torvoto.Core;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.HMI;

namespace FenviDor.Hmi.Components.Parts.SamplingChannel.Converters
{
    public class TextLibTextConverter : ValueConverter<TextLibTextConverter>
    {
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length == 0 || !(values[0] is Guid))
            {
                return DependencyProperty.UnsetValue;
            }
            var id = (Guid)values[0];
            // Casts to int?, so bound language and state values must be ints or null.
            var lang = (int?)(values.Length > 1 ? values[1] : null);
            var state = (int?)(values.Length > 2 ? values[2] : null);
            TextItemInfo textInfo;
            try
            {
                // Any exception from the lookup is treated the same as a missing item.
                textInfo = AppService.Invoke<TextItemInfo>("HMI.GetTextItemInfoById", id);
            }
            catch (Exception)
            {
                return DependencyProperty.UnsetValue; 
            }
            if (textInfo == null)
            {
                return DependencyProperty.UnsetValue;
            }
            var statusText = state == null ? textInfo.TextStatusInfos.FirstOrDefault() : textInfo.TextStatusInfos.FirstOrDefault(x => x.SN == state);
            if (statusText == null)
            {
                return DependencyProperty.UnsetValue;
            }

            var langText = lang == null ? statusText.LanguageTextInfos.FirstOrDefault() : statusText.LanguageTextInfos.FirstOrDefault(x => x.LanguageSN == lang);

            if (langText != null)
            {
                return langText.LanguageText;
            }
            return DependencyProperty.UnsetValue;
        }

        /// <summary>
        /// Returns the shared Instance, so each use of the converter in markup reuses one object.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
