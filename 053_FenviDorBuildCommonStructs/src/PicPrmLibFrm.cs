using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Library of pictures; no extra members.
    /// </summary>
    [Serializable]
    public partial class PicPrmLibFrm : LibFrm<PicPrm>
    {
    }
}
