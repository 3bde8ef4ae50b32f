using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table of LstChnPrm records.
    /// </summary>
    [Serializable]
    public partial class LstChnPrmOffsTab : ObjectOffsetTab<LstChnPrm>
    {
    }
}
