using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table whose entries are language strings.
    /// </summary>
    [Serializable]
    public partial class TLangStrOffsTab : ObjectOffsetTab<TLangStr>
    {
    }
}
