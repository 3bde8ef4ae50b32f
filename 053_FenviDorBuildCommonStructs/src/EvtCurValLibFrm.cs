using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Library frame of EvtCurVal entries.
    /// </summary>
    [Serializable]
    public class EvtCurValLibFrm : LibFrm<EvtCurVal>
    {
    }
}
