namespace FenviDor.GraphicsDesigner.Operations
{
    /// <summary>
    /// コンテンツを操作するには、タイプ。
    /// </summary>
    public enum DragDropDataType
    {
        /// <summary>
        /// コンテンツを移動する
        /// </summary>
        Move = 0,
        
        /// <summary>
        /// コンテンツをコピーする。
        /// </summary>
        Copy = 1,
    }
}
