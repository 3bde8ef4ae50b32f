using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table of EvtLog records.
    /// </summary>
    [Serializable]
    public partial class EvtLogOffsTab : ObjectOffsetTab<EvtLog>
    {
    }
}
