using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Library of register parameters; no extra members.
    /// </summary>
    [Serializable]
    public class RegPrmLibFrm:LibFrm<RegPrm>
    {
    }
}
