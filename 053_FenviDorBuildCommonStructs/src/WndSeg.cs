using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 窗口段
    /// </summary>
    [Serializable]
    public class WndSeg : ReferenceList<WndPrm>
    {
    }
}
