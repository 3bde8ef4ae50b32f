using System;
using System.Collections.Generic;
using System.Windows;
using BuildContexts;
using FenviDor.Build.Common;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;

namespace GraphicParts
{
    /// <summary>
    /// 开关等部件某一状态下的一个图形：按偏移、缩放和扩展颜色生成它的结构体，每项带上部件类型码。
    /// </summary>
    internal interface ISwitchPartLayout
    {
        IEnumerable<Tuple<uint, StructBase>> Build(Vector offset, double scaleX, double scaleY, GraphStateModel extendedColor, IBuildContext buildContext);
    }
}
