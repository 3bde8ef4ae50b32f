/*
 * Picks the text for a given language from a list of localized entries, for multi-bindings. The
 * first value is either a LocalizedLanguageInfoList or a LocalizedTitleDescriptionCollection, and
 * the second is a 1-based language id. For example, id 2 in a list of three returns the entry at
 * index 1. An id of 0 or less, an id larger than the count, or a first value of any other type
 * gives an empty string.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using FenviDor.Hmi.Components.Common.LocalizedLanguage;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using DataType = FenviDor.Hmi.DataType;
using StringParser = FenviDor.Services.Fs.StringParser;

namespace FenviDor.Hmi.Components.Parts.Recipe.Converters
{
    public class LocalizedTextDisplayConverter : IMultiValueConverter
    {
        /// <summary>
        /// These fields only hold values for the current Convert call and are overwritten on each
        /// call. One converter instance shared by several bindings therefore keeps no useful state
        /// between them.
        /// </summary>
        private LocalizedLanguageInfoList _languageList;
        private FenviDor.Components.Parts.LocalizedTitleDescriptionCollection localizedTitleDescription;
        private int _languageId;

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Bindings that aren't resolved yet give DependencyProperty.UnsetValue. They get an
            // empty string so the text stays blank instead of causing an error.
            if (values.Length != 2 || values[0] == DependencyProperty.UnsetValue ||
                values[1] == DependencyProperty.UnsetValue)
            {
                return string.Empty;
            }
            _languageList = values[0] as LocalizedLanguageInfoList;
            if (_languageList == null)
            {
                // The second value must be a boxed int, otherwise this cast throws.
                _languageId = (int)values[1];
                localizedTitleDescription = values[0] as FenviDor.Components.Parts.LocalizedTitleDescriptionCollection;
                // The range check keeps the id within 1 through Count, so the index used below
                // can't be out of range.
                if (localizedTitleDescription != null&& _languageId > 0 && localizedTitleDescription.Count >= _languageId)
                {
                    return localizedTitleDescription[_languageId - 1].Value;
                }
                return string.Empty;
                
            }
            _languageId = (int)values[1];
            if (_languageList != null && _languageId > 0 && _languageList.Count >= _languageId)
            {
                return _languageList[_languageId - 1].Text;
            }
            return string.Empty;
        }

        /// <summary>
        /// Returns an empty array, so a two-way binding writes nothing back to the sources.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return new object[] { };
        }

    }
}
