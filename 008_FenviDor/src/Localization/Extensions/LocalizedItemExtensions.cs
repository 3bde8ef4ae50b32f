/*
 * Builds LocalizedValueSet objects whose Values list holds LocalizedText entries that
 * ItemFactory.Create makes from a string and a LocalizationKey. The three extension methods differ
 * only in how many entries they add and with what text: per-language translations, a single entry,
 * or the same text once per configured language. Their parameters are typed object and cast
 * inside, so an argument of the wrong type throws InvalidCastException at its cast.
 */
namespace Localization.Extensions
{
    using System.Collections.Generic;
    using System.Runtime.CompilerServices;
    using FenviDor.Hmi.Configurations.Language;


    internal static class LocalizedItemExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LocalizedValueSet BuildLocalizedItems(
            this IDictionary<int, string> translations, object key,
            object languageService)
        {
            var result = new LocalizedValueSet
            {
                Values = new ValueList()
            };


            // Entries are appended in the order Languages yields them; when no languages are
            // configured, the set stays empty.
            foreach (IReadonlyLanguageConfigItem language in ((IReadonlyLanguageConfigService)languageService).Languages)
            {
                // ContainsKey guards the indexer, which would throw for a configured language that
                // has no translation; such languages get an empty string, so the set holds one
                // entry per language.
                ((EntryList<LocalizedText>)result.Values).GetEntries()
                    .Add(ItemFactory.Create(
                        translations.ContainsKey(language.Id) ? translations[language.Id] : string.Empty,
                        (LocalizationKey)key));
            }

            return result;
        }

        /// <summary>
        /// Adds exactly one entry whatever languages are configured; a non-string text fails its
        /// cast, while a null text is passed on as null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LocalizedValueSet WrapAsSingleItem(
            this object text, object key)
        {
            var result = new LocalizedValueSet
            {
                Values = new ValueList()
            };


            ((EntryList<LocalizedText>)result.Values).GetEntries()
                .Add(ItemFactory.Create(
                    (string)text,
                    (LocalizationKey)key));


            return result;
        }


        [MethodImpl(MethodImplOptions.NoInlining)]
        public static LocalizedValueSet BuildFromLanguages(
            this object text, object key, object languageService)
        {
            var result = new LocalizedValueSet
            {
                Values = new ValueList()
            };

            // The language itself is not read: with three configured languages the set holds three
            // identical entries of the same text and key.
            foreach (IReadonlyLanguageConfigItem language in ((IReadonlyLanguageConfigService)languageService)
                     .Languages)
            {
                ((EntryList<LocalizedText>)result.Values).GetEntries()
                    .Add(ItemFactory.Create((string)text,
                        (LocalizationKey)key));
            }


            return result;
        }
    }
}
