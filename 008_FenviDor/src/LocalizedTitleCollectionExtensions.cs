/*
 * Turns a collection of localized title description items into a LocalizedTitleBundle. Each item's
 * string value becomes a text entry through TextStructBuilder.ToTextEntry, using the given
 * CharCodeService.
 */
using FenviDor.Components.Parts;
using FenviDor.Model;
using System.Collections.ObjectModel;
using System.Runtime.CompilerServices;
using TextBuild;

static class LocalizedTitleCollectionExtensions
{
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static LocalizedTitleBundle ToTitleBundle(this object a, object b)
    {
        var result = new LocalizedTitleBundle { BuildFontInfo = new FontList() };
        // Entries are added in collection order. An empty collection leaves the bundle's list
        // without entries.
        foreach (var i in (Collection<LocalizedTitleDescriptionItem>)a)
        {
            ((ObservableItemList<LocalizedTitleItem>)result.BuildFontInfo).GetItems().Add(TextStructBuilder.ToTextEntry(((LocalizedItem<LocalizedTitleDescriptionItem, string>)i).Value, (CharCodeService)b));
        }
        return result;
    }
}
