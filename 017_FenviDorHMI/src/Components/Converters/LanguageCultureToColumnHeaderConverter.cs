/*
 * Gives a column header for a language. A LanguageItem shows as its culture's DisplayName, and
 * anything else, including null, gives UnsetValue so that the binding uses its fallback.
 */
using System;
using System.Windows;
using Torvoto.Obdetor.Commons.Windows.Converters;
using FenviDor.Hmi.Configurations.Language;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.Components.Converters
{
    public class LanguageCultureToColumnHeaderConverter : ValueConverter<LanguageCultureToColumnHeaderConverter>
    {
        public override object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var languageItem = value as LanguageItem;

            if (languageItem == null)
            {
                return DependencyProperty.UnsetValue;
            }

            return languageItem.Culture.DisplayName;
        }
    }
}
