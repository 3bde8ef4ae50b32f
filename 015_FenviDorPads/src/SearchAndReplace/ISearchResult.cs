/*
 * Describes one search hit: its index, location text and content, plus the target, owner and
 * property name used to navigate to it; NewLocation and Content are declared non-null.
 */
#region Using Directives

using System;
using Torvoto.Annotations;
using FenviDor.Locating;

#endregion

namespace FenviDor.Pads.SearchAndReplace {
    /// <summary>
    /// 搜索结果
    /// </summary>
    public interface ISearchResult {
        int Index { get; }
        string Location { get; }
        /// <summary>
        /// 定位的目标
        /// </summary>
        object TargetForLocating { get; }
        object OwnerForLocating { get; }
        /// <summary>
        /// 定位的目标的属性名
        /// </summary>
        string PropertyNameForLocating { get; }
        [NotNull]Location NewLocation { get; }
        [NotNull] string Content { get; }
    }
}
