using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Library frame of EvtCurVal entries.
    /// </summary>
    [Serializable]
    public partial class EvtCurValLibFrm : LibFrm<EvtCurVal>
    {
    }
}
