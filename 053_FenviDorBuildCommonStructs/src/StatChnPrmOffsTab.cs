using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table of statistic channel parameters.
    /// </summary>
    [Serializable]
    public class StatChnPrmOffsTab : ObjectOffsetTab<StatChnPrm>
    {
    }
}
