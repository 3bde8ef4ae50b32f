using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table of EvtDatInf records.
    /// </summary>
    [Serializable]
    public partial class EvtDatInfOffsTab : ObjectOffsetTab<EvtDatInf>
    {
    }
}
