namespace FenviDor.Hmi.Device
{
    /// <summary>
    /// Screen orientation; rotation is described from the normal direction.
    /// </summary>
    public enum DisplayType
    {
        /// <summary>
        /// 正常方向
        /// </summary>
        Normal,
        /// <summary>
        /// 顺时针旋转90度
        /// </summary>
        Clockwise,
        /// <summary>
        /// 逆时针旋转90度
        /// </summary>
        Counterclockwise,
        /// <summary>
        /// 逆时针旋转180度
        /// </summary>
        Reverse
    }
}
