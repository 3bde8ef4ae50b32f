/*
 * Immutable pair of a search kind and its value, exposed untyped through ISearchInfo.Data for code
 * that does not know T.
 */
namespace FenviDor.Build.Common
{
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
