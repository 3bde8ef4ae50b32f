using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 曲线通道参数引用列表
    /// </summary>
    [Serializable]
    public partial class ChartChnPrmOffsTab : ObjectOffsetTab<ChartChnPrm> {
    }
}
