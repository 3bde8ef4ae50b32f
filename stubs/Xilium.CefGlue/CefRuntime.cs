// Stand-in for Xilium.CefGlue's runtime and its application/handler base classes. Chromium itself is an engine that is
// not rebuilt: this runtime loads nothing native, keeps the settings and the browser process's command line that the
// code hands it, runs the handlers that a sub-process starts with (a renderer's OnRenderThreadCreated and
// OnWebKitInitialized; that renderer then receives the browser's process messages), keeps registered extensions, and
// runs a message loop of posted tasks.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Xilium.CefGlue
{
    public enum CefProcessId { Browser = 0, Renderer = 1 }

    public enum CefThreadId { UI = 0, File = 2, IO = 4, Renderer = 7 }

    public enum CefState { Default = 0, Enabled = 1, Disabled = 2 }

    public sealed class CefRuntimeException : Exception
    {
        public CefRuntimeException(string message) : base(message) { }
    }

    public sealed class CefMainArgs
    {
        public CefMainArgs(string[] args)
        {
            Args = args ?? new string[0];
        }

        public string[] Args { get; }
    }

    public sealed class CefSettings
    {
        public string BrowserSubprocessPath { get; set; }
        public bool SingleProcess { get; set; }
        public bool MultiThreadedMessageLoop { get; set; }
        public bool NoSandbox { get; set; }
        public string CachePath { get; set; }
        public string LogFile { get; set; }
        public CefLogSeverity LogSeverity { get; set; }
        public int RemoteDebuggingPort { get; set; }
        public string Locale { get; set; }
    }

    public abstract class CefApp
    {
        protected internal virtual CefRenderProcessHandler GetRenderProcessHandler() => null;
        protected internal virtual CefBrowserProcessHandler GetBrowserProcessHandler() => null;
        protected internal virtual void OnBeforeCommandLineProcessing(string processType, CefCommandLine commandLine) { }
    }

    public abstract class CefRenderProcessHandler
    {
        protected internal virtual void OnRenderThreadCreated(CefListValue extraInfo) { }
        protected internal virtual void OnWebKitInitialized() { }
        protected internal virtual CefLoadHandler GetLoadHandler() => null;
        protected internal virtual void OnContextReleased(CefBrowser browser, CefFrame frame, CefV8Context context) { }
        protected internal virtual bool OnProcessMessageReceived(CefBrowser browser, CefProcessId sourceProcess, CefProcessMessage message) => false;
    }

    public abstract class CefLoadHandler
    {
        protected internal virtual void OnLoadError(CefBrowser browser, CefFrame frame, CefErrorCode errorCode, string errorText, string failedUrl) { }
    }

    public abstract class CefV8Handler
    {
        protected internal abstract bool Execute(string name, CefV8Value obj, CefV8Value[] arguments, out CefV8Value returnValue, out string exception);
    }

    public abstract class CefTask
    {
        protected internal abstract void Execute();
    }

    public static class CefRuntime
    {
        private static bool loaded;
        private static bool initialized;
        private static readonly BlockingCollection<CefTask> UiTasks = new BlockingCollection<CefTask>();
        private static readonly CefTask Quit = new QuitTask();

        /// <summary>The JavaScript extensions registered so far: name, code and the handler of its native functions.</summary>
        public static IReadOnlyDictionary<string, Tuple<string, CefV8Handler>> Extensions => ExtensionsByName;

        private static readonly Dictionary<string, Tuple<string, CefV8Handler>> ExtensionsByName = new Dictionary<string, Tuple<string, CefV8Handler>>();

        private static CefSettings settings;
        private static CefApp browserApp;

        /// <summary>The browser process's command line, as the application completed it.</summary>
        public static CefCommandLine CommandLine { get; private set; }

        /// <summary>Whether the runtime runs its own UI thread (CefSettings.MultiThreadedMessageLoop).</summary>
        internal static bool MultiThreadedMessageLoop => settings != null && settings.MultiThreadedMessageLoop;

        /// <summary>The handler of the running renderer sub-process, or null.</summary>
        internal static CefRenderProcessHandler Renderer { get; private set; }

        public static void Load() => loaded = true;

        /// <summary>Runs a sub-process (argument --type=...) and returns its exit code; -1 for the browser process.</summary>
        public static int ExecuteProcess(CefMainArgs args, CefApp application, IntPtr windowsSandboxInfo)
        {
            if (!loaded)
                throw new CefRuntimeException("CEF runtime is not loaded.");
            var type = args.Args.Where(a => a.StartsWith("--type=")).Select(a => a.Substring(7)).FirstOrDefault();
            if (type == null)
                return -1;
            if (type == "renderer")
            {
                var handler = application?.GetRenderProcessHandler();
                lock (ExtensionsByName)
                    ExtensionsByName.Clear();
                Renderer = handler;
                handler?.OnRenderThreadCreated(CefListValue.Create());
                handler?.OnWebKitInitialized();
            }
            return 0;
        }

        public static void Initialize(CefMainArgs args, CefSettings settings, CefApp application, IntPtr windowsSandboxInfo)
        {
            if (!loaded)
                throw new CefRuntimeException("CEF runtime is not loaded.");
            if (initialized)
                throw new CefRuntimeException("CEF runtime is already initialized.");
            initialized = true;
            CefRuntime.settings = settings;
            browserApp = application;
            CommandLine = CefCommandLine.Create();
            application?.OnBeforeCommandLineProcessing("", CommandLine);
        }

        /// <summary>
        /// Starts the renderer sub-process once: its command line gets --type=renderer and what the browser process
        /// handler adds, and the sub-process program runs in this process.
        /// </summary>
        internal static void StartRenderer()
        {
            if (!initialized)
                throw new CefRuntimeException("CEF runtime is not initialized.");
            if (Renderer != null || settings?.BrowserSubprocessPath == null)
                return;
            var commandLine = CefCommandLine.Create();
            commandLine.AppendSwitch("type", "renderer");
            browserApp?.GetBrowserProcessHandler()?.OnBeforeChildProcessLaunch(commandLine);
            AppDomain.CurrentDomain.ExecuteAssembly(settings.BrowserSubprocessPath, commandLine.GetArgv());
        }

        /// <summary>Runs the posted UI tasks until QuitMessageLoop.</summary>
        public static void RunMessageLoop()
        {
            foreach (var task in UiTasks.GetConsumingEnumerable())
            {
                if (task == Quit)
                    return;
                task.Execute();
            }
        }

        public static void QuitMessageLoop() => UiTasks.Add(Quit);

        public static bool PostTask(CefThreadId threadId, CefTask task)
        {
            if (threadId != CefThreadId.UI)
                return ThreadPool.QueueUserWorkItem(_ => task.Execute());
            UiTasks.Add(task);
            return true;
        }

        public static bool RegisterExtension(string extensionName, string javascriptCode, CefV8Handler handler)
        {
            lock (ExtensionsByName)
            {
                if (ExtensionsByName.ContainsKey(extensionName))
                    return false;
                ExtensionsByName[extensionName] = Tuple.Create(javascriptCode, handler);
                return true;
            }
        }

        public static void Shutdown()
        {
            initialized = false;
            Renderer = null;
        }

        private sealed class QuitTask : CefTask
        {
            protected internal override void Execute() { }
        }
    }
}
