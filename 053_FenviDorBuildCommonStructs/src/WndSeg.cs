using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 窗口段
    /// </summary>
    [Serializable]
    public partial class WndSeg : ReferenceList<WndPrm>
    {
    }
}
