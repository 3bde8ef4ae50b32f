using Torvoto.Infrastructure;
using FenviDor.Workbench;

namespace FenviDor.Services.Fs
{
    /// <summary>
    /// Static access to the main window's status bar.
    /// </summary>
    public static class StatusBarService
    {
        public static void SetCursorPostion(double x, double y)
        {
            IoC.Resolve<IStatusBarService>().SetCursorPostion(x, y);
        }

        public static void ClearCursorPostion()
        {
            IoC.Resolve<IStatusBarService>().ClearCursorPostion();
        }
    }
}
