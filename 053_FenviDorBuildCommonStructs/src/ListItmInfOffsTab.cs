using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table of ListItmInf records.
    /// </summary>
    [Serializable]
    public partial class ListItmInfOffsTab : ObjectOffsetTab<ListItmInf>
    {
    }
}
