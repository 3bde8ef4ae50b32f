/*
 * Builds TxtLibItm entries whose _lang table holds language strings, each made by
 * TextStructBuilder.ToLangStr with the given mirror map. The three methods differ only in where
 * the strings come from: a dictionary keyed by language id, one string added once, or one string
 * repeated for each configured language.
 */
using System.Collections.Generic;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Configurations.Language;
using MirrorText;
using TextBuilding;

namespace LocalizationTables
{
    internal static class LocalizationTableBuilder
    {
        /// <summary>
        /// References follow the order of the service's Languages, not the dictionary's order, and
        /// dictionary keys that match no configured language id are ignored.
        /// </summary>
        public static TxtLibItm ToTextLibItem(this IDictionary<int, string> texts, object mirrorMap, object languageService)
        {
            var item = new TxtLibItm
            {
                _lang = new TLangStrOffsTab()
            };
            foreach (var language in ((IReadonlyLanguageConfigService)languageService).Languages)
            {
                // Languages with no entry in the dictionary are filled with an empty string, so
                // the table holds exactly one reference per configured language.
                item._lang.References.Add(TextStructBuilder.ToLangStr(texts.ContainsKey(language.Id) ? texts[language.Id] : string.Empty, (MirrorCharMap)mirrorMap));
            }

            return item;
        }

        /// <summary>
        /// The table always gets exactly one reference, however many languages are configured.
        /// </summary>
        public static TxtLibItm ToSingleTextLibItem(this object text, object mirrorMap)
        {
            var item = new TxtLibItm
            {
                _lang = new TLangStrOffsTab()
            };
            item._lang.References.Add(TextStructBuilder.ToLangStr((string)text, (MirrorCharMap)mirrorMap));
            return item;
        }

        /// <summary>
        /// With three configured languages the same converted text is added three times, and with
        /// none the table stays empty.
        /// </summary>
        public static TxtLibItm ToAllLanguagesTextLibItem(this object text, object mirrorMap, object languageService)
        {
            var item = new TxtLibItm
            {
                _lang = new TLangStrOffsTab()
            };
            foreach (var language in ((IReadonlyLanguageConfigService)languageService).Languages)
            {
                item._lang.References.Add(TextStructBuilder.ToLangStr((string)text, (MirrorCharMap)mirrorMap));
            }

            return item;
        }
    }
}
