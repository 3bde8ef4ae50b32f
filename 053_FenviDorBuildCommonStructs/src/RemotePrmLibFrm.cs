using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Library of remote parameters; no extra members.
    /// </summary>
    [Serializable]
    public partial class RemotePrmLibFrm:LibFrm<RemotePrm>
    {
    }
}
