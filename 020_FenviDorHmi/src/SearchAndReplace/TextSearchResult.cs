using Torvoto.Annotations;
using FenviDor.Locating;

namespace FenviDor.Hmi.SearchAndReplace
{
    /// <summary>
    /// 文本搜索结果
    /// </summary>
    public class TextSearchResult
    {
        /// <summary>
        /// 初始化<see cref="TextSearchResult"/>类的新实例
        /// </summary>
        /// <param name="location">位置视图</param>
        /// <param name="text">搜索到的文本</param>
        public TextSearchResult(Location location, string text)
        {
            // Neither argument is checked here, unlike in SearchResult. The NotNull mark on
            // Location relies on callers to pass a location.
            Location = location;
            Text = text;
        }

        /// <summary>
        /// 获取搜索结果的位置信息视图
        /// </summary>
        [NotNull]
        public Location Location { get; }

        /// <summary>
        /// 获取 搜索到的文本
        /// </summary>
        public string Text { get; }
    }
}
