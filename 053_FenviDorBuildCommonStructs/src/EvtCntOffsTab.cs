using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table of EvtCnt records.
    /// </summary>
    [Serializable]
    public partial class EvtCntOffsTab : ObjectOffsetTab<EvtCnt>
    {
    }
}
