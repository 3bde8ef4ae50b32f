using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 音频参数列表
    /// </summary>
    [Serializable]
    public partial class AudPrmLibFrm : LibFrm<AudPrm> {
    }
}
