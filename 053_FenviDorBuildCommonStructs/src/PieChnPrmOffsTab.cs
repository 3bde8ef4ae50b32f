using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table of pie channel parameters; no extra members.
    /// </summary>
    [Serializable]
    public partial class PieChnPrmOffsTab:ObjectOffsetTab<PieChnPrm>
    {
    }
}
