/*
 * Pairs a SearchType category with an untyped Data object, forming the entries of a field's
 * SearchInfos list.
 */
namespace FenviDor.Build.Common
{
    public interface ISearchInfo
    {
        SearchType SearchType { get; }
        object Data { get; }
    }

    public enum SearchType
    {
        Register,
        Gallery,
        Pic,
        Text,
        Rcp,
        Audio,
        TtFont,
        PicFont,
        Address,
        Com,
        GalleryState,
    }
}
