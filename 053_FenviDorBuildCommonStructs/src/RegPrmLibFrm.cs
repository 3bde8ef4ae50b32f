using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Library of register parameters; no extra members.
    /// </summary>
    [Serializable]
    public partial class RegPrmLibFrm:LibFrm<RegPrm>
    {
    }
}
