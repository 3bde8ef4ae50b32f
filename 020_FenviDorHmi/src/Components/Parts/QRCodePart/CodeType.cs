namespace FenviDor.Hmi.Components.Parts.QRCodePart
{
    /// <summary>
    /// 条码类型枚举
    /// </summary>
    public enum CodeType
    {
        /// <summary>
        /// QR码
        /// </summary>
        QRCode = 0, // "QR码"

        /// <summary>
        /// 条形码
        /// </summary>
        BarCode = 1, // "条形码"
    }
}
