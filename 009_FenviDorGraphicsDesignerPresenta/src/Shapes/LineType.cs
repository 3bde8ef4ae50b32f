namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// Constrains the angle of a drawn line.
    /// </summary>
    public enum LineType
    {
        /// <summary>
        /// 任意角度
        /// </summary>
        Any,

        /// <summary>
        /// 横线
        /// </summary>
        Horizontal,

        /// <summary>
        /// 竖线
        /// </summary>
        Vertical,
    }
}
