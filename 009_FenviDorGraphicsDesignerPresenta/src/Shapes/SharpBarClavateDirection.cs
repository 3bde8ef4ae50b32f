namespace FenviDor.GraphicsDesigner.Presentation.Shapes
{
    /// <summary>
    /// 棒图棒状方向
    /// </summary>
    public enum SharpBarClavateDirection
    {
        /// <summary>
        /// 往上
        /// </summary>
        Up = 0,

        /// <summary>
        /// 往下
        /// </summary>
        Down,

        /// <summary>
        /// 往左
        /// </summary>
        Left,

        /// <summary>
        /// 往右
        /// </summary>
        Right,
    }
}
