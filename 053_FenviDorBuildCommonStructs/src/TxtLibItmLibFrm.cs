using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Library frame that holds TxtLibItm records.
    /// </summary>
    [Serializable]
    public partial class TxtLibItmLibFrm : LibFrm<TxtLibItm>
    {
    }
}
