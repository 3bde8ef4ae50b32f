/*
 * Adjusts the startup screen when the display size or orientation changes.
 */
namespace FenviDor.Hmi.Window
{
    /// <summary>
    /// 启动画面操作服务
    /// </summary>
    public interface ISplashScreenService
    {
        /// <summary>
        /// Receives both the old and new dimensions plus horizontal and vertical scale factors.
        /// </summary>
        void ChangeScreenSize(int oldWidth, int oldHeight, int width, int height, double scalex, double scaley);

        /// <summary>
        /// 旋转屏幕
        /// </summary>
        void RotateScreen();
    }
}
