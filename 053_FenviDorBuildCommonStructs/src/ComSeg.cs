using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 通讯驱动段数据
    /// </summary>
    [Serializable]
    public partial class ComSeg : ComAndPlcSeg<ComPrm> {
    }
}
