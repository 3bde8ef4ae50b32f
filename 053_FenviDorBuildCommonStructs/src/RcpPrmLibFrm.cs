using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Library of recipes; no extra members.
    /// </summary>
    [Serializable]
    public partial class RcpPrmLibFrm:LibFrm<RcpPrm>
    {
    }
}
