using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Reference list of plan logs; no extra members.
    /// </summary>
    [Serializable]
    public partial class PlanSeg:ReferenceList<PlanLog>
    {
    }
}
