using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Library of remote parameters; no extra members.
    /// </summary>
    [Serializable]
    public class RemotePrmLibFrm:LibFrm<RemotePrm>
    {
    }
}
