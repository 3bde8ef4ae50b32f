using System;
using System.Collections.Generic;
using System.Windows;
using BuildContexts;
using FenviDor.Build.Common;

namespace LayoutBuild
{
    /// <summary>
    /// 画面上一个图形的构建项：按图形在画面中的偏移生成它的结构体，每项带上部件类型码。
    /// </summary>
    internal interface ILayoutBuildItems
    {
        /// <summary>
        /// 生成构建项。
        /// </summary>
        /// <param name="offset">图形在画面中的偏移。</param>
        /// <param name="buildContext">构建上下文。</param>
        /// <returns>部件类型码与其结构体。</returns>
        IEnumerable<Tuple<uint, StructBase>> CollectBuildItems(Vector offset, IBuildContext buildContext);
    }
}
