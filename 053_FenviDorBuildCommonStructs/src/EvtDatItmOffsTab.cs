using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table of EvtDatItm records.
    /// </summary>
    [Serializable]
    public partial class EvtDatItmOffsTab : ObjectOffsetTab<EvtDatItm>
    {
    }
}
