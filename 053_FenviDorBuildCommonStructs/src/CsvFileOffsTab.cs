using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table whose entries are TStr values.
    /// </summary>
    [Serializable]
    public partial class CsvFileOffsTab : ObjectOffsetTab<TStr> {

    }
}
