using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Library frame of GLibItm entries.
    /// </summary>
    [Serializable]
    public partial class GLibItmLibFrm : LibFrm<GLibItm>
    {
    }
}
