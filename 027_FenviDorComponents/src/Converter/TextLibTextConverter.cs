/*
 * Resolves the display text of a text-library entry for a multi-binding. The first bound value is
 * the entry's Guid, the optional second is a language number, and the optional third is a state
 * number. The entry is fetched through AppService. The matching status is chosen, then the
 * matching language text within it. Any missing piece or lookup failure yields UnsetValue, so the
 * binding falls back to its own fallback value.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using Torvoto.Core;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.HMI;

namespace FenviDor.Components.Converter
{
    /// <summary>文本库翻译转换器</summary>
    public class TextLibTextConverter : ValueConverter<TextLibTextConverter>
    {
        /// <summary>
        /// Requires at least one value and a Guid in the first slot. Otherwise there is nothing to
        /// look up.
        /// </summary>
        public override object MultiConvert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Checking
            if (values.Length == 0 || !(values[0] is Guid)) return DependencyProperty.UnsetValue;

            // Value
            var textId = (Guid)values[0];
            // Absent slots, or slots bound to null, become null. Null language and null state mean
            // "take the first available" in the lookups below.
            var language = (int?)(values.Length > 1 ? values[1] : null);
            var state = (int?)(values.Length > 2 ? values[2] : null);

            // Get Text Item
            TextItemInfo item;
            try
            {
                // Fetches the entry by name through the application's service registry. Any
                // exception from the call is turned into UnsetValue rather than propagating into
                // the binding.
                item = AppService.Invoke<TextItemInfo>("HMI.GetTextItemInfoById", textId);
            }
            catch (Exception)
            {
                return DependencyProperty.UnsetValue;
            }
            if (item == null) return DependencyProperty.UnsetValue;

            // Get Text Item Status
            var itemStatus = state == null ? item.TextStatusInfos.FirstOrDefault() : item.TextStatusInfos.FirstOrDefault(x => x.SN==state);
            if (itemStatus == null) return DependencyProperty.UnsetValue;

            // Get Text Item Status Language Text
            var itemLangText = language == null ? itemStatus.LanguageTextInfos.FirstOrDefault() : itemStatus.LanguageTextInfos.FirstOrDefault(x => x.LanguageSN==language);
            return itemLangText == null ? DependencyProperty.UnsetValue : itemLangText.LanguageText;
        }

        /// <summary>
        /// When the converter is used as a markup extension in XAML, this hands back the base
        /// class's Instance member instead of the extension object itself.
        /// </summary>
        public override object ProvideValue(IServiceProvider serviceProvider)
        {
            return Instance;
        }
    }
}
