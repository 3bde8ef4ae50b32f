namespace FenviDor.HMI.SplashScreen
{
    /// <summary>
    /// 显示模式
    /// </summary>
    public enum SplashScreenDisplayType
    {
        /// <summary>
        /// 居中
        /// </summary>
        Center = 0,

        /// <summary>
        /// 全屏
        /// </summary>
        FullScreen = 1,

        /// <summary>
        /// 原图大小
        /// </summary>
        OriginalSize = 2,
    }
}
