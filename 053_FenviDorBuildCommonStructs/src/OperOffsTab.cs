using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table of operations; no extra members.
    /// </summary>
    [Serializable]
    public partial class OperOffsTab:ObjectOffsetTab<Oper>
    {
    }
}
