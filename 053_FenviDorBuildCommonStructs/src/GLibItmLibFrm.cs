using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Library frame of GLibItm entries.
    /// </summary>
    [Serializable]
    public class GLibItmLibFrm : LibFrm<GLibItm>
    {
    }
}
