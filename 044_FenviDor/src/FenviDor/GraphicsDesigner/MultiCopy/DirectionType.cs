namespace FenviDor.GraphicsDesigner.MultiCopy
{
    /// <summary>
    /// 方向型を指示する
    /// </summary>
    public enum DirectionType
    {
        /// <summary>
        ///  X正方向-Y正方向
        /// </summary>
        XPosYPos = 0,

        /// <summary>
        /// X正方向-Y負の順序
        /// </summary>
        XPosYNeg = 1,

        /// <summary>
        /// X負順序-Y正方向
        /// </summary>
        XNegYPos = 2,

        /// <summary>
        /// X負順序-Y負の順序
        /// </summary>
        XNegYNeg = 3,

        /// <summary>
        /// Y正方向-X正方向
        /// </summary>
        YPosXPos = 4,

        /// <summary>
        /// Y正方向-X負の順序
        /// </summary>
        YPosXNeg = 5,

        /// <summary>
        /// Y負順序-X正方向
        /// </summary>
        YNegXPos = 6,

        /// <summary>
        /// Y負順序-X負の順序
        /// </summary>
        YNegXNeg = 7,
    }
}
