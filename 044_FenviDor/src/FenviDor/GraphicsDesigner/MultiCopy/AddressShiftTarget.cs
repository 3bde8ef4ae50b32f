using Torvoto.Obdetor.Commons.Windows;

namespace FenviDor.GraphicsDesigner.MultiCopy
{
    /// <summary>
    /// ４、5章マルチコピー重複をチェックする時に、次のコピーアドレスのターゲットは何かである。
    /// </summary>
    public enum AddressShiftTarget
    {
        /// <summary>
        /// メインアドレス。
        /// </summary>
        [ResourceKey("AddressShiftTarget.MainAddress")]
        MainAddress,

        /// <summary>
        /// サブアドレス。
        /// </summary>
        [ResourceKey("AddressShiftTarget.SubAddress")]
        SubAddress
    }
}
