namespace FenviDor.GraphicsDesigner.Operations.Paste.PastePreProcess
{
    /// <summary>
    /// テキストライブラリの複製時置き換え表す実装。
    /// </summary>
    public enum TextLibraryItemReplacementType
    {
        /// <summary>
        /// 改名する。
        /// </summary>
        Rename,
        /// <summary>
        /// 置き換える。
        /// </summary>
        Replace,
        /// <summary>
        /// 変更しない。
        /// </summary>
        NoChanges,
    }
}
