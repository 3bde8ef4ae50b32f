// Stand-in for Xilium.CefGlue's browser side: the client and its request and life span handlers, the browser host that
// creates a browser in a window, the browser's settings, command lines and the cookie manager. Chromium is not rebuilt: a
// browser is created with what the code hands it and loads and renders nothing. As in CEF, a browser is made on the
// runtime's UI thread: with a multi-threaded message loop that thread is the runtime's own, where the asynchronous
// CreateBrowser makes one (handed to the client's OnAfterCreated); without it, the loop that the program runs
// (RunMessageLoop) is that thread. The first browser starts the renderer
// sub-process (the settings' BrowserSubprocessPath) in this process with the command line that the browser process
// handler completes, and process messages go between the client and that renderer's handler.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Xilium.CefGlue
{
    public enum CefLogSeverity { Default = 0, Verbose = 1, Info = 2, Warning = 3, Error = 4, Disable = 99 }

    public enum CefReturnValue { Cancel = 0, Continue = 1, ContinueAsync = 2 }

    public struct CefRectangle
    {
        public CefRectangle(int x, int y, int width, int height)
        {
            X = x;
            Y = y;
            Width = width;
            Height = height;
        }

        public int X { get; }
        public int Y { get; }
        public int Width { get; }
        public int Height { get; }
    }

    public sealed class CefWindowInfo
    {
        public static CefWindowInfo Create() => new CefWindowInfo();

        public IntPtr ParentHandle { get; private set; }
        public CefRectangle Bounds { get; private set; }

        public void SetAsChild(IntPtr parentHandle, CefRectangle rect)
        {
            ParentHandle = parentHandle;
            Bounds = rect;
        }
    }

    public sealed class CefBrowserSettings
    {
        public CefState WebGL { get; set; }
        public CefState AcceleratedCompositing { get; set; }
        public CefState ApplicationCache { get; set; }
    }

    /// <summary>A process's command line: switches (--name or --name=value) and other arguments.</summary>
    public sealed class CefCommandLine
    {
        private readonly List<string> argv = new List<string>();

        public static CefCommandLine Create() => new CefCommandLine();

        public void AppendSwitch(string name) => argv.Add("--" + name);

        public void AppendSwitch(string name, string value) => argv.Add("--" + name + "=" + value);

        public bool HasSwitch(string name) => argv.Any(a => a == "--" + name || a.StartsWith("--" + name + "="));

        public string[] GetArgv() => argv.ToArray();
    }

    public sealed class CefCompletionCallback
    {
    }

    /// <summary>The global cookie store; it keeps the folder the code names.</summary>
    public sealed class CefCookieManager
    {
        private static readonly CefCookieManager Global = new CefCookieManager();

        public static CefCookieManager GetGlobal(CefCompletionCallback callback) => Global;

        public string StoragePath { get; private set; }

        public bool SetStoragePath(string path, bool persistSessionCookies, CefCompletionCallback callback)
        {
            StoragePath = path;
            return true;
        }
    }

    public sealed class CefRequest
    {
        public string Url { get; set; }
        public string Method { get; set; } = "GET";
    }

    public sealed class CefRequestCallback
    {
    }

    /// <summary>Answers a request with content that the code supplies.</summary>
    public abstract class CefResourceHandler
    {
    }

    /// <summary>A resource handler that answers with a stream's content and its mime type.</summary>
    public sealed class CefStreamResourceHandler : CefResourceHandler
    {
        public CefStreamResourceHandler(string mimeType, System.IO.Stream stream)
        {
            MimeType = mimeType;
            Stream = stream;
        }

        public string MimeType { get; }
        public System.IO.Stream Stream { get; }
    }

    public abstract class CefRequestHandler
    {
        protected internal virtual CefReturnValue OnBeforeResourceLoad(CefBrowser browser, CefFrame frame, CefRequest request, CefRequestCallback callback) => CefReturnValue.Continue;
        protected internal virtual CefResourceHandler GetResourceHandler(CefBrowser browser, CefFrame frame, CefRequest request) => null;
    }

    public abstract class CefBrowserProcessHandler
    {
        protected internal virtual void OnBeforeChildProcessLaunch(CefCommandLine commandLine) { }
    }

    public abstract class CefLifeSpanHandler
    {
        protected internal virtual void OnAfterCreated(CefBrowser browser) { }
    }

    public abstract class CefClient
    {
        protected internal virtual CefRequestHandler GetRequestHandler() => null;
        protected internal virtual CefLifeSpanHandler GetLifeSpanHandler() => null;
        protected internal virtual bool OnProcessMessageReceived(CefBrowser browser, CefProcessId sourceProcess, CefProcessMessage message) => false;
    }

    public static class CefBrowserHost
    {
        private static int lastIdentifier;

        /// <summary>
        /// Creates a browser for the address in the window, on the runtime's UI thread (on a pool thread with a multi-threaded
        /// message loop), and hands it to the client's life span handler; the first one starts the renderer sub-process.
        /// </summary>
        public static void CreateBrowser(CefWindowInfo windowInfo, CefClient client, CefBrowserSettings settings, string url)
        {
            var task = new CreateTask(() => client.GetLifeSpanHandler()?.OnAfterCreated(Create(windowInfo, client, settings, url)));
            if (CefRuntime.MultiThreadedMessageLoop)
            {
                ThreadPool.QueueUserWorkItem(_ => task.Execute());
            }
            else
            {
                CefRuntime.PostTask(CefThreadId.UI, task);
            }
        }

        private static CefBrowser Create(CefWindowInfo windowInfo, CefClient client, CefBrowserSettings settings, string url)
        {
            CefRuntime.StartRenderer();
            return new CefBrowser(Interlocked.Increment(ref lastIdentifier)) { Client = client, WindowInfo = windowInfo, Settings = settings, Url = url };
        }

        private sealed class CreateTask : CefTask
        {
            private readonly Action action;

            public CreateTask(Action action)
            {
                this.action = action;
            }

            protected internal override void Execute() => action();
        }
    }
}
