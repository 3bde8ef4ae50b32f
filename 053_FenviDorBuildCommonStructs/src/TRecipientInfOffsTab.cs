using System;

namespace FenviDor.Build.Common.Structs
{
    /// <summary>
    /// Offset table whose entries are recipients.
    /// </summary>
    [Serializable]
    public partial class TRecipientInfOffsTab : ObjectOffsetTab<TRecipientInf>
    {
    }
}
