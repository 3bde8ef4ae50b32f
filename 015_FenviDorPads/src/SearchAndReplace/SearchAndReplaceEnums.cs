#region Using Directives

using System;
using Torvoto.Obdetor.Commons.Windows;

#endregion

namespace FenviDor.Pads.SearchAndReplace {
    /// <summary>
    /// Operating modes
    /// </summary>
    public enum SearchOrReplace {
        /// <summary>
        /// Values 0 and 1 let the mode convert to and from a bool.
        /// </summary>
        Search=0, // for easier switching in bool
        Replace=1,
    }

    /// <summary>
    /// The search modes
    /// </summary>
    public enum SearchAndReplaceModes {
        /// <summary>
        /// Each ResourceKey names the localized text shown for the mode.
        /// </summary>
        [ResourceKey("查找位地址")] BitAddress,
        [ResourceKey("查找字地址")] WordAddress,
        [ResourceKey("查找文本")] Text
    }

    /// <summary>
    /// The search scope
    /// </summary>
    [Flags]
    public enum TextSearchScope {

        /// <summary>
        /// Scopes are single bits, so any mix can be searched at once, e.g. TextLib | TextLabel =
        /// 3.
        /// </summary>
        [ResourceKey("文本库")] TextLib = 1 << 0,
        [ResourceKey("标签")] TextLabel = 1 << 1,
        [ResourceKey("元件描述")] ComponentDescription = 1 << 2,
    }
}
