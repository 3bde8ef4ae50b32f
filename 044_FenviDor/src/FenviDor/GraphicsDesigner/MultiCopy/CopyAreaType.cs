namespace FenviDor.GraphicsDesigner.MultiCopy
{
    /// <summary>
    /// マルチコピー範囲の種類。
    /// </summary>
    public enum CopyAreaType
    {
        /// <summary>
        /// キャンパス選択して、マルチコピー対象となるオブジェクトの範囲が見つかる。
        /// </summary>
        Canvas = 0,

        /// <summary>
        /// 作業領域の選択範囲をマルチコピーの対象の範囲に利用する。
        /// </summary>
        Workspace = 1
    }
}
