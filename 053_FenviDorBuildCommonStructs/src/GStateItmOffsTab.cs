using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table of GStateItm records.
    /// </summary>
    [Serializable]
    public class GStateItmOffsTab : ObjectOffsetTab<GStateItm>
    {
    }
}
