namespace FenviDor.Components {
    /// <summary>
    /// 图形项位置类型
    /// </summary>
    public enum GraphicsPositionType {
        /// <summary>
        /// 位置
        /// </summary>
        Position,
        /// <summary>
        /// 旋转中心位置
        /// </summary>
        RotatePoint,
    }
}
