using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table of statistic channel parameters.
    /// </summary>
    [Serializable]
    public partial class StatChnPrmOffsTab : ObjectOffsetTab<StatChnPrm>
    {
    }
}
