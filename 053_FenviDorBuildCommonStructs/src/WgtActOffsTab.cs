using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table whose entries point to WgtAct records.
    /// </summary>
    [Serializable]
    public partial class WgtActOffsTab : ObjectOffsetTab<WgtAct>
    {
    }
}
