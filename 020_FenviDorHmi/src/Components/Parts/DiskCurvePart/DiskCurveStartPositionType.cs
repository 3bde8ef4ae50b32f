namespace FenviDor.Hmi.Components.Parts.DiskCurvePart
{
    /// <summary>
    ///     表示迷你趋势图起始点位置的枚举。
    /// </summary>
    public enum DiskCurveStartPositionType
    {
        /// <summary>
        /// Clockwise order starting from the top, values 0 to 3.
        /// </summary>
        Up = 0,
        Right = 1,
        Down = 2,
        Left = 3,
        /// <summary>
        /// The start position that 018's DiskCurveNormalInfo gives a new curve (another version's name): the build gives it Up's
        /// side flags (no side bits) and the canvas starts it at the top, as Up.
        /// </summary>
        Point = 4
    }
}
