using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Reference list of PLC control logs; no extra members.
    /// </summary>
    [Serializable]
    public partial class PlcCtrSeg:ReferenceList<PlcCtrLog>
    {
    }
}
