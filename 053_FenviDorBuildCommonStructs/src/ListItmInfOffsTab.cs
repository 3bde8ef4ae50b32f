using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table of ListItmInf records.
    /// </summary>
    [Serializable]
    public class ListItmInfOffsTab : ObjectOffsetTab<ListItmInf>
    {
    }
}
