namespace FenviDor.GraphicsDesigner.MultiCopy
{
    /// <summary>
    /// 種類をコピーするコピー型
    /// </summary>
    public enum CopyType
    {
        /// <summary>
        /// 数および構成エレメント
        /// </summary>
        CopyNumAndInner = 0,

        /// <summary>
        /// マウスに基づいて、構成要素の数をコピー
        /// </summary>
        MouseCopyNum = 1,

        /// <summary>
        /// マウスに基づいて、コンスタントをコピー
        /// </summary>
        MouseCopyInner = 2,
    }
}
