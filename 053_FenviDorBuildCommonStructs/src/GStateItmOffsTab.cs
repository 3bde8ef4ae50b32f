using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table of GStateItm records.
    /// </summary>
    [Serializable]
    public partial class GStateItmOffsTab : ObjectOffsetTab<GStateItm>
    {
    }
}
