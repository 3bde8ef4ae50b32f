using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table whose entries are event data.
    /// </summary>
    [Serializable]
    public partial class TObjOffsTab : ObjectOffsetTab<EvtDatInf>
    {

    }
}
