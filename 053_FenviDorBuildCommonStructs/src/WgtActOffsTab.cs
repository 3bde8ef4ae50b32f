using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table whose entries point to WgtAct records.
    /// </summary>
    [Serializable]
    public class WgtActOffsTab : ObjectOffsetTab<WgtAct>
    {
    }
}
