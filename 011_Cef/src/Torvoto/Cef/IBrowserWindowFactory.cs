using System.ComponentModel;
using System.Windows;

namespace Torvoto.Cef
{
    /// <summary>
    /// A top-level window that shows a browser.
    /// </summary>
    public interface ICefBrowserWindow
    {
        event CancelEventHandler Closing;

        /// <summary>Shows the window with the page at the address.</summary>
        void ShowPage(string url, string title, double width, double height, BrowserWindowOverlayBase overlay);
    }

    /// <summary>
    /// Supplies the application's browser windows and their overlays to the host.
    /// </summary>
    public interface IBrowserWindowFactory
    {
        ICefBrowserWindow CreateDialogWindow(BrowserHostSettings settings, IBrowserWindowFactory browserWindowFactory, BrowserHost browserHost);

        BrowserWindowOverlayBase CreateBrowserWindowOverlay(Window window);
    }
}
