/*
 * Used as the fallback searcher for graphic types with no registered searcher. SearchText ignores
 * both arguments, null included, and always yields an empty sequence.
 */
using System.Collections.Generic;
using System.Linq;
using FenviDor.Locating;
using FenviDor.Hmi.SearchAndReplace;

namespace FenviDor.Hmi.Models.Text
{
    /// <summary>一个空的文本搜索器。</summary>
    internal class EmptyTextSearcher : ITextSearcher
    {
        /// <summary>返回空的搜索结果。</summary>
        public IEnumerable<TextSearchResult> SearchText(TextSearchOption option, Location parentLocation)
        {
            return Enumerable.Empty<TextSearchResult>();
        }
    }
}
