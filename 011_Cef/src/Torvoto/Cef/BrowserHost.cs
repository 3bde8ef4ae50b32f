using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using Xilium.CefGlue;

namespace Torvoto.Cef
{
    /// <summary>
    /// The browser process: starts the CEF runtime with the settings (sub-processes run CefWorker.exe beside the
    /// program), creates the browsers of the windows that the registered factory supplies, and ends their renderers.
    /// </summary>
    public class BrowserHost : IDisposable
    {
        private readonly BrowserHostSettings settings;
        private readonly List<BrowserClient> clients = new List<BrowserClient>();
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
            var window = windowFactory.CreateDialogWindow(settings, windowFactory, this);
            var overlay = windowFactory.CreateBrowserWindowOverlay(window as Window);
            window.ShowPage(url, title, width, height, overlay);
            return window;
        }

        /// <summary>
        /// Creates a browser for the address as a child of the window; its requests go through the settings' store and
        /// filter. The runtime runs its own message loop, whose thread alone may create a browser: it is created there
        /// and reaches the client when made (<see cref="BrowserClient.Browser"/>).
        /// </summary>
        public BrowserClient CreateBrowser(IntPtr parentWindow, string url, double width, double height)
        {
            Initialize();
            var windowInfo = CefWindowInfo.Create();
            windowInfo.SetAsChild(parentWindow, new CefRectangle(0, 0, (int)width, (int)height));
            var client = new BrowserClient(settings);
            CefBrowserHost.CreateBrowser(windowInfo, client, new CefBrowserSettings
            {
                WebGL = CefUtilities.MakeCefState(settings.WebGL),
                AcceleratedCompositing = CefUtilities.MakeCefState(settings.AcceleratedCompositing),
                ApplicationCache = settings.DisableApplicationCache ? CefState.Disabled : CefState.Default,
            }, url);
            clients.Add(client);
            return client;
        }

        private void Initialize()
        {
            if (initialized)
                return;
            CefRuntime.Load();
            var worker = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CefWorker.exe");
            CefRuntime.Initialize(new CefMainArgs(new string[0]), new CefSettings
            {
                BrowserSubprocessPath = worker,
                SingleProcess = settings.SingleProcess,
                MultiThreadedMessageLoop = true,
                NoSandbox = true,
                CachePath = settings.CacheDir,
                LogFile = settings.LogFilePath,
                LogSeverity = ToLogSeverity(settings.LogSeverity),
                RemoteDebuggingPort = settings.RemoteDebuggingPort,
                Locale = settings.Locale,
            }, new BrowserApp(settings), IntPtr.Zero);
            if (settings.CookieDir != null)
                CefCookieManager.GetGlobal(null).SetStoragePath(settings.CookieDir, true, null);
            initialized = true;
        }

        private static CefLogSeverity ToLogSeverity(TraceLevel level)
        {
            switch (level)
            {
                case TraceLevel.Off:
                    return CefLogSeverity.Disable;
                case TraceLevel.Error:
                    return CefLogSeverity.Error;
                case TraceLevel.Warning:
                    return CefLogSeverity.Warning;
                case TraceLevel.Verbose:
                    return CefLogSeverity.Verbose;
                default:
                    return CefLogSeverity.Info;
            }
        }

        /// <summary>Tells each created browser's renderer to quit, then shuts the runtime down.</summary>
        public void Dispose()
        {
            foreach (var client in clients.Where(c => c.Browser != null))
                client.SendMessage("kill-yourself");
            clients.Clear();
            if (initialized)
                CefRuntime.Shutdown();
            initialized = false;
        }

        /// <summary>The browser process's application: its switches, and the log prefix each sub-process starts with.</summary>
        private sealed class BrowserApp : CefApp
        {
            private readonly BrowserHostSettings settings;
            private readonly ProcessHandler processHandler;

            public BrowserApp(BrowserHostSettings settings)
            {
                this.settings = settings;
                processHandler = new ProcessHandler(settings);
            }

            protected override void OnBeforeCommandLineProcessing(string processType, CefCommandLine commandLine)
            {
                if (settings.DisableGpu)
                {
                    commandLine.AppendSwitch("disable-gpu");
                    commandLine.AppendSwitch("disable-gpu-compositing");
                }
                if (settings.DisableProxy)
                    commandLine.AppendSwitch("no-proxy-server");
            }

            protected override CefBrowserProcessHandler GetBrowserProcessHandler() => processHandler;
        }

        private sealed class ProcessHandler : CefBrowserProcessHandler
        {
            private readonly BrowserHostSettings settings;

            public ProcessHandler(BrowserHostSettings settings)
            {
                this.settings = settings;
            }

            protected override void OnBeforeChildProcessLaunch(CefCommandLine commandLine)
            {
                commandLine.AppendSwitch("trace-log-prefix", settings.SubProcessLogFilePrefix);
            }
        }
    }
}
