using System;
using System.IO;

namespace Torvoto.Box.Client.Desktop
{
    /// <summary>
    /// 本地目录：%LOCALAPPDATA%\&lt;ProductName&gt; 及其下的 Logs、Cache、Cookies
    /// </summary>
    public static class PathManager
    {
        public static string AppLocalBaseDir => Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Configurations.ProductName);
        public static string LogsDir => Path.Combine(AppLocalBaseDir, "Logs");
        public static string BrowserCacheDir => Path.Combine(AppLocalBaseDir, "Cache");
        public static string BrowserCookieDir => Path.Combine(AppLocalBaseDir, "Cookies");
    }
}
