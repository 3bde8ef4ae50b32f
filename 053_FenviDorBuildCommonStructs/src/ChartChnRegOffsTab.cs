using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 曲线坐标轴区间引用列表
    /// </summary>
    [Serializable]
    public partial class ChartChnRegOffsTab : ObjectOffsetTab<ChartChnReg> {
    }
}
