using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Library frame that holds TtFontPrm records.
    /// </summary>
    [Serializable]
    public partial class TtFontPrmLibFrm : LibFrm<TtFontPrm>
    {
    }
}
