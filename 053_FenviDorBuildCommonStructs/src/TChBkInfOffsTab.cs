using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table of channel block info records.
    /// </summary>
    [Serializable]
    public partial class TChBkInfOffsTab : ObjectOffsetTab<TChBkInf>
    {
    }
}
