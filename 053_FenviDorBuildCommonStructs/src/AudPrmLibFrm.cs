using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// 音频参数列表
    /// </summary>
    [Serializable]
    public class AudPrmLibFrm : LibFrm<AudPrm> {
    }
}
