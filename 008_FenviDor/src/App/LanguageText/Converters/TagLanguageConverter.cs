/*
 * Builds a text-library item for a tag state: for each configured language, in the language
 * service's order, it adds that tag's matching text converted to a language string, so entry
 * positions follow the configured language list.
 */
using System.Linq;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Configurations.Language;
using BuildContexts;
using TextBuilding;

namespace App.LanguageText.Converters
{
    internal static class TagLanguageConverter
    {
        public static TxtLibItm BuildLanguageStrings(this object a, object b)
        {
            var f = new TxtLibItm() {_lang = new TLangStrOffsTab()};

            var obj = (ITagStateModel) a;

            // Only the first text whose LanguageSN equals the language Id is used; a language with
            // no such text gets an empty string, keeping the entry count equal to the language
            // count.
            foreach (var o in (from conf in ((IBuildContext) b).Services
                    .LanguageService().Languages
                let tj = obj.LanguageTextInfos.FirstOrDefault(t => t.LanguageSN == conf.Id)
                select tj))
            {
                f._lang.References.Add(o == null ? new TLangStr() {_str = string.Empty} : TextStructBuilder.ToLangStr(o.LanguageText, ((IBuildContext) b).Services.TextLibraryContext()));
            }

            return f;
        }
    }
}
