using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table whose entries are word LED items.
    /// </summary>
    [Serializable]
    public partial class TCmpWordLedItemOffsTab : ObjectOffsetTab<WordLedItm>
    {

    }
}
