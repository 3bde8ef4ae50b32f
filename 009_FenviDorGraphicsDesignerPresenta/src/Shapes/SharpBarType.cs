namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Whether a bar starts at its origin or at a custom angle.
    /// </summary>
    public enum SharpBarType
    {
        /// <summary>
        /// 标准类型 从起点开始
        /// </summary>
        Standard,

        /// <summary>
        /// 自定义角度
        /// </summary>
        Declinational,
    }
}
