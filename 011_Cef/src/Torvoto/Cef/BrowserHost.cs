using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows;
using Xilium.CefGlue;

namespace Torvoto.Cef
{
    /// <summary>
    /// The browser process: starts the CEF runtime with the settings (sub-processes run CefWorker.exe beside this
    /// library) and opens browser windows through the registered factory.
    /// </summary>
    public class BrowserHost : IDisposable
    {
        private readonly BrowserHostSettings settings;
        private IBrowserWindowFactory windowFactory;
        private bool initialized;

        public BrowserHost(BrowserHostSettings settings)
        {
            this.settings = settings;
        }

        public void RegisterBrowserWindowFactory(IBrowserWindowFactory factory)
        {
            windowFactory = factory;
        }

        public ICefBrowserWindow ShowWindow(string url, double width, double height, IntPtr owner, Stream iconStream, bool taskbarIcon,
            string taskbarIconLabels, string title, IDictionary<string, string> extraHttpHeaders, bool? openWithDevTools, Action<object> customDownloaderInitializer)
        {
            if (windowFactory == null)
                throw new InvalidOperationException("No browser window factory is registered.");
            if (!initialized)
            {
                CefRuntime.Load();
                var worker = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "CefWorker.exe");
                CefRuntime.Initialize(new CefMainArgs(new[] { "--trace-log-prefix=" + settings.SubProcessLogFilePrefix }),
                    new CefSettings { BrowserSubprocessPath = worker, SingleProcess = settings.SingleProcess, MultiThreadedMessageLoop = true, NoSandbox = true },
                    null, IntPtr.Zero);
                initialized = true;
            }
            var window = windowFactory.CreateDialogWindow(settings, windowFactory, this);
            var overlay = windowFactory.CreateBrowserWindowOverlay(window as Window);
            window.ShowPage(settings.ResponseFilter?.Redirect(url) ?? url, title, width, height, overlay);
            return window;
        }

        public void Dispose()
        {
            if (initialized)
                CefRuntime.Shutdown();
            initialized = false;
        }
    }
}
