using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table of state items.
    /// </summary>
    [Serializable]
    public partial class StateItmOffsTab : ObjectOffsetTab<StateItm>
    {
    }
}
