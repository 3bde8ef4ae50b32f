using System.Windows;
using System.Windows.Interop;
using Torvoto.Cef;

namespace Torvoto.Box.Client.Desktop
{
    /// <summary>
    /// 主窗口：显示浏览器页面（浏览器是窗口的子窗口），覆盖层在上
    /// </summary>
    public class MainWindow : Window, ICefBrowserWindow
    {
        private readonly BrowserHostSettings settings;
        private readonly IBrowserWindowFactory browserWindowFactory;
        private readonly BrowserHost browserHost;

        public MainWindow(BrowserHostSettings settings, IBrowserWindowFactory browserWindowFactory, BrowserHost browserHost)
        {
            this.settings = settings;
            this.browserWindowFactory = browserWindowFactory;
            this.browserHost = browserHost;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }

        public string Url { get; private set; }

        /// <summary>The browser of the page, once shown.</summary>
        public BrowserClient Browser { get; private set; }

        public void ShowPage(string url, string title, double width, double height, BrowserWindowOverlayBase overlay)
        {
            Url = url;
            Title = title;
            Width = width;
            Height = height;
            Content = overlay;
            Show();
            Browser = browserHost.CreateBrowser(new WindowInteropHelper(this).Handle, url, width, height);
        }
    }
}
