/*
 * Decides whether a piece of text matches a search term, either as a whole word or as a substring,
 * with or without case sensitivity; the settings are fixed at construction.
 */
using System;
using System.Text.RegularExpressions;
using Torvoto.Annotations;

namespace FenviDor.Hmi.SearchAndReplace
{
    /// <summary>
    /// 文本查找选项
    /// </summary>
    public class TextSearchOption
    {
        /// <summary>
        /// 初始化<see cref="TextSearchOption"/>类的新实例
        /// </summary>
        /// <param name="caseSensitive">是否区分大小写</param>
        /// <param name="fullMatch">是否全匹配</param>
        /// <param name="searchText">搜索内容</param>
        /// <exception cref="ArgumentNullException">参数为null则抛出异常</exception>
        public TextSearchOption(bool caseSensitive, bool fullMatch, [NotNull] string searchText)
        {
            if (searchText == null)
            {
                throw new ArgumentNullException("searchText");
            }
            CaseSensitive = caseSensitive;
            FullMatch = fullMatch;
            SearchText = searchText;
        }

        public bool CaseSensitive { get; }

        public bool FullMatch { get; }

        [NotNull]
        public string SearchText { get; }

        /// <summary>
        /// 指定 是否符合本选项
        /// </summary>
        /// <param name="text">指定文本</param>
        /// <returns>一个匹配本选项返回true 否则返回false</returns>
        public bool IsMatch([NotNull] string text)
        {
            if (text == null)
            {
                throw new ArgumentNullException("text");
            }

            // Whole-word mode escapes the term, so regex characters in it are matched literally,
            // and wraps it in \b word boundaries: "Motor" matches "Motor On" but not "Motors".
            if (FullMatch)
            {
                return CaseSensitive
                               ? Regex.IsMatch(text, @"\b" + Regex.Escape(SearchText) + @"\b")
                               : Regex.IsMatch(text, @"\b" + Regex.Escape(SearchText) + @"\b", RegexOptions.IgnoreCase);
            }

            // Substring mode compares ordinally when case-sensitive and with current-culture
            // ignore-case otherwise. An empty SearchText matches every text on this path.
            return CaseSensitive
                           ? text.Contains(SearchText)
                           : text.IndexOf(SearchText, StringComparison.CurrentCultureIgnoreCase) != -1;
        }
    }
}
