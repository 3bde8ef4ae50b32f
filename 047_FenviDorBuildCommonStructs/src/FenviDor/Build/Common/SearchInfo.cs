/*
 * SearchHelper tags a decoded field with a SearchInfo that records which kind of resource its
 * value refers to: gallery, picture, audio, text or address. The entry is appended to the field's
 * SearchInfos. Every entry stores its id as uint, so 16-bit audio and address ids are widened
 * first. SearchInfo pairs a SearchType with that data and also exposes the data as object through
 * ISearchInfo.
 */
using System;

namespace FenviDor.Build.Common
{
    internal class SearchHelper
    {
        public static void InitSearchGalleryInfo(FieldItem<uint> fieldItem)
        {
            // Each helper throws ArgumentNullException for a null field and otherwise appends, so
            // calling a helper twice on the same field adds a second, identical entry.
            if (fieldItem == null) throw new ArgumentNullException("fieldItem");

            fieldItem.SearchInfos.Add(new SearchInfo<uint>(SearchType.Gallery, fieldItem.Value));
        }

        public static void InitSearchPicInfo(FieldItem<uint> fieldItem)
        {
            if (fieldItem == null) throw new ArgumentNullException("fieldItem");

            fieldItem.SearchInfos.Add(new SearchInfo<uint>(SearchType.Pic, fieldItem.Value));
        }

        public static void InitSearchAudioInfo(FieldItem<ushort> fieldItem)
        {
            if (fieldItem == null) throw new ArgumentNullException("fieldItem");

            fieldItem.SearchInfos.Add(new SearchInfo<uint>(SearchType.Audio, fieldItem.Value));
        }

        public static void InitSearchTextInfo(FieldItem<uint> fieldItem)
        {
            if (fieldItem == null) throw new ArgumentNullException("fieldItem");

            // A text id of 0 adds no search entry; only ids from 1 upward become searchable.
            if (fieldItem.Value < 1)
            {
                return;
            }

            fieldItem.SearchInfos.Add(new SearchInfo<uint>(SearchType.Text, fieldItem.Value));
        }

        public static void InitSearchAddressInfo(FieldItem<ushort> fieldItem)
        {
            if (fieldItem == null) throw new ArgumentNullException("fieldItem");

            fieldItem.SearchInfos.Add(new SearchInfo<uint>(SearchType.Address, fieldItem.Value));
        }
    }

    public class SearchInfo<T> : ISearchInfo
    {
        public SearchInfo(SearchType searchType, T data)
        {
            Data = data;
            SearchType = searchType;
        }

        public SearchType SearchType { get; private set; }

        public T Data { get; private set; }

        object ISearchInfo.Data
        {
            get { return Data; }
        }
    }
}
