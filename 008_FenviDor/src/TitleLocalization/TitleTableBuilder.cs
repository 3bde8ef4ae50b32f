/*
 * Converts a collection of LocalizedTitleDescriptionItem titles into one TxtLibItm, adding one
 * string converted with the mirror map for each title in collection order. An empty collection
 * gives an empty table.
 */
using System.Collections.ObjectModel;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Parts;
using MirrorText;
using TextBuilding;

namespace TitleLocalization
{
    internal static class TitleTableBuilder
    {
        public static TxtLibItm ToTitleTextLibItem(this object titles, object mirrorMap)
        {
            var item = new TxtLibItm
            {
                _lang = new TLangStrOffsTab()
            };
            foreach (var title in (Collection<LocalizedTitleDescriptionItem>)titles)
            {
                var langStr = TextStructBuilder.ToLangStr(title.Value, (MirrorCharMap)mirrorMap);
                item._lang.References.Add(langStr);
            }

            return item;
        }
    }
}
