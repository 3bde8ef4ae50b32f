using System.Windows;
using Torvoto.Cef;

namespace Torvoto.Box.Client.Desktop
{
    /// <summary>
    /// 主窗口：显示浏览器页面，覆盖层在上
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

        public void ShowPage(string url, string title, double width, double height, BrowserWindowOverlayBase overlay)
        {
            Url = url;
            Title = title;
            Width = width;
            Height = height;
            Content = overlay;
            Show();
        }
    }
}
