/*
 * Builds a text-library item from a text-library status item, adding each of its language texts
 * converted through the given character map.
 */
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.TextLibrary;
using MirrorText;
using TextBuilding;

namespace App.TextLibrary.Export
{
    internal static class TextLibraryExporter
    {
        public static TxtLibItm BuildTextLibraryItem(this object a, [NotNull] MirrorCharMap reCoderService)
        {
            var b = new TxtLibItm() {_lang = new TLangStrOffsTab()};

            // Sorting by LanguageId fixes entry order; missing languages leave no gap, so the
            // entry count equals the number of texts.
            foreach (var f in from t in ((ITextLibraryStatusItem) a).LanguageTexts
                orderby t.LanguageId
                select t)
            {
                b._lang.References.Add(TextStructBuilder.ToLangStr(f.Text, reCoderService));
            }

            return b;
        }
    }
}
