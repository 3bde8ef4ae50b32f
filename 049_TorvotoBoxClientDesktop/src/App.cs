/*
 * Starts the desktop client, or runs a one-shot "addip" network command when given arguments. On
 * normal startup it applies any saved locale and checks for updates, stopping early if an install
 * is pending. It then sets up trace logging and log cleanup, and splits the configured browser
 * overrides between a file store and a response filter. With these it builds the browser host
 * settings, optionally wipes the browser cache and shows the main browser window, whose closing
 * shuts the application down. When the WPF loop ends, Main kills the remaining process tree and
 * then its own process.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Torvoto.Box.Client.Desktop.Update;
using Torvoto.Cef;
using Microsoft.Win32;
using Process = System.Diagnostics.Process;

namespace Torvoto.Box.Client.Desktop
{
    /// <summary>
    /// App.xaml 的交互逻辑
    /// </summary>
    public partial class App : Application
    {
        #region Fields

        /// <summary>
        /// Reads the DWORD "Debug" under HKCU\Software\&lt;ProductName&gt; once, on first use; a
        /// missing value falls back to 0, which means debug mode is off.
        /// </summary>
        private static readonly Lazy<bool> isDebugMode = new Lazy<bool>((() => Convert.ToInt32(Registry.GetValue(@"HKEY_CURRENT_USER\Software\" + Configurations.ProductName, "Debug", 0)) > 0));
        /// <summary>
        /// Per-user folder under LocalApplicationData named after the product, for example
        /// %LOCALAPPDATA%\&lt;ProductName&gt;.
        /// </summary>
        internal static readonly string AppLocalBaseDir = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
            $"{Configurations.ProductName}");
        public static readonly string TempFilesDir = Path.Combine(AppLocalBaseDir, "Temp");
        private static readonly Regex _domainExtractionRegex = new Regex("^(?<protocol>https?|ftp)://(?<domain>[-A-Z0-9.]+)(?<file>/[-A-Z0-9+&@#/%=~_|!:,.;]*)?(?<parameters>\\?[A-Z0-9+&@#/%=~_|!:,.;]*)?", RegexOptions.IgnoreCase | RegexOptions.Compiled | RegexOptions.CultureInvariant);
        private BrowserHost _browserHost;
        private FileStore _fileSource;
        private ResponseFilter _responseFilter;
        private FileWriter _fileWriter;

        #endregion

        /// <summary>
        /// Main is a static member of App, so this runs before Main and loads Configurations before
        /// any startup code reads it.
        /// </summary>
        static App()
        {
            Configurations.Initialize();
        }

        /// <summary>
        /// Hooks both handlers before Run, so exceptions on the dispatcher and in unobserved tasks
        /// are logged instead of ending the process.
        /// </summary>
        public App()
        {
            DispatcherUnhandledException += App_DispatcherUnhandledException;
            TaskScheduler.UnobservedTaskException += TaskScheduler_UnobservedTaskException;
        }

        #region Properties

        /// <summary>
        /// Registry flag that records whether the browser cache has already been wiped; any read
        /// error counts as not clean, which forces a wipe at the next startup.
        /// </summary>
        private bool IsClean
        {
            get
            {
                try
                {
                    return Convert.ToInt32(Registry.GetValue(@"HKEY_CURRENT_USER\Software\" + Configurations.ProductName, "Clean", 0)) > 0;
                }
                catch (Exception ex)
                {
                    Trace.TraceWarning($"{nameof(IsClean)}: {ex}");
                    return false;
                }
            }
        }

        internal static bool IsDebugMode => isDebugMode.Value;

        #endregion

        /// <summary>
        /// Called only after a successful cache delete, so the startup wipe is not repeated unless
        /// the clearCacheOnStartup setting asks for it.
        /// </summary>
        private void MarkClean()
        {
            Registry.SetValue(@"HKEY_CURRENT_USER\Software\" + Configurations.ProductName, "Clean", 1, RegistryValueKind.DWord);
        }

        /// <summary>
        /// Disposes the browser host, if one was created, before normal WPF shutdown continues.
        /// </summary>
        protected override void OnExit(ExitEventArgs e)
        {
            _browserHost?.Dispose();

            base.OnExit(e);
        }

        public void DisposeBrowserHost()
        {
            _browserHost?.Dispose();
        }

        /// <summary>
        /// SetObserved marks the exception as handled, so a faulted task that nobody awaited is
        /// only logged.
        /// </summary>
        private void TaskScheduler_UnobservedTaskException(object sender, UnobservedTaskExceptionEventArgs e)
        {
            Trace.TraceError(@"Unobserved task exception: {0}", e.Exception);
            e.SetObserved();
        }

        /// <summary>
        /// Writes private static CultureInfo fields through reflection, aiming to make the culture
        /// the default for threads that set none. Each field-name pair is tried in its own try
        /// block, so a name that does not exist is ignored and the other pair still gets a chance.
        /// </summary>
        public void SetDefaultCulture(CultureInfo culture)
        {
            Type type = typeof(CultureInfo);
            try
            {
                type.InvokeMember("s_userDefaultCulture", BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Static, null, culture, new object[] { culture });
                type.InvokeMember("s_userDefaultUICulture", BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Static, null, culture, new object[] { culture });
            }
            catch
            {
            }
            try
            {
                type.InvokeMember("m_userDefaultCulture", BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Static, null, culture, new object[] { culture });
                type.InvokeMember("m_userDefaultUICulture", BindingFlags.SetField | BindingFlags.NonPublic | BindingFlags.Static, null, culture, new object[] { culture });
            }
            catch
            {
            }
        }

        protected override void OnStartup(StartupEventArgs e)
        {
            // An empty Locale setting keeps the system culture; an unknown tag throws, is logged,
            // and also leaves the system culture in place.
            if (!string.IsNullOrWhiteSpace(global::Torvoto.Box.Client.Desktop.Properties.Settings.Default.Locale))
            {
                try
                {
                    var culture = CultureInfo.GetCultureInfoByIetfLanguageTag(global::Torvoto.Box.Client.Desktop.Properties.Settings.Default.Locale);

                    Thread.CurrentThread.CurrentUICulture = culture;
                    Thread.CurrentThread.CurrentCulture = culture;
                    SetDefaultCulture(culture);
                }
                catch (Exception)
                {
                    Trace.TraceError("Culture " + global::Torvoto.Box.Client.Desktop.Properties.Settings.Default.Locale + " not found.");
                }
            }

            // If the updater is closing the app for an install, startup returns before
            // base.OnStartup, so no window or browser host is created.
            var updater = new AutoUpdateService(this);

            if (updater.ClosingForInstall)
            {
                return;
            }

            updater.CheckForUpdate();

            base.OnStartup(e);

            // One log file per UTC day, named yyyyMMdd_main.log; later starts on the same day
            // append to the same file name.
            Trace.Listeners.Add(new TextWriterTraceListener(Path.Combine(PathManager.LogsDir, $@"{DateTime.UtcNow:yyyyMMdd}_main.log"))
            {
                TraceOutputOptions = TraceOptions.DateTime | TraceOptions.Timestamp
            });

            if (!Directory.Exists(PathManager.AppLocalBaseDir))
            {
                Directory.CreateDirectory(PathManager.AppLocalBaseDir);
            }

            if (!Directory.Exists(PathManager.LogsDir))
            {
                Directory.CreateDirectory(PathManager.LogsDir);
            }

            // Log cleanup is best effort, and its failure never blocks startup.
            try
            {
                CleanupLogs(PathManager.LogsDir);
            }
            catch (Exception exception)
            {
                Trace.TraceError(@"Error cleaning up logs. {0}", exception);
            }

            var url = Configurations.HomeUrl;

            // Overrides whose Target or Match carries a PakPath are served by the file store;
            // every other override goes to the response filter.
            var combinedFileOverrides = Configurations.BrowserOverrides.Where(x => x.Target?.PakPath != null || x.Match?.PakPath != null).ToArray();
            var combinedDeviceOverrides = Configurations.BrowserOverrides.Except(combinedFileOverrides).ToArray();
            _fileSource = new FileStore(combinedFileOverrides);

            _fileWriter = new FileWriter(Configurations.WriteFiles);

            _responseFilter = new ResponseFilter(combinedDeviceOverrides);


            var oemName = Configurations.OemName;
            var haveOem = !string.IsNullOrEmpty(oemName);
            var oemCrossOrigins = new List<string>();
            if (haveOem)
            {
                var oembase = @"override\" + oemName + @"\";
                oemCrossOrigins = _fileSource.GetFileNames().Where(x => x.StartsWith(oembase)).Select(x => x.Substring(oembase.Length)).Select(x =>
                                                                                                                                                {
                                                                                                                                                    var firstSlash = x.IndexOf(@"\", StringComparison.InvariantCultureIgnoreCase);

                                                                                                                                                    if (firstSlash >= 0)
                                                                                                                                                        return x.Substring(0, firstSlash);
                                                                                                                                                    return null;
                                                                                                                                                }).Where(x => x != null).Distinct().ToList();
            }

            oemCrossOrigins.AddRange(Configurations.BrowserOverrides.Select(x => x.Match?.Host));

            // RemoteDebuggingPort is 9222 only in debug mode, and 0 otherwise. With no saved
            // Locale, the UI culture tag is kept only when its language part is "zh" ("zh-CN"
            // stays "zh-CN"); any other culture, such as "de-DE", becomes "en".
            var settings = new BrowserHostSettings
            {
                CacheDir = PathManager.BrowserCacheDir,
                CookieDir = PathManager.BrowserCookieDir,

                LogFilePath = Path.Combine(PathManager.LogsDir, $@"{DateTime.UtcNow:yyyyMMdd}_cef.log"),
                SubProcessLogFilePrefix = Path.Combine(PathManager.LogsDir, $@"{DateTime.UtcNow:yyyyMMdd}_sub_"),
                RemoteDebuggingPort = IsDebugMode ? 9222 : 0,

                Locale = string.IsNullOrWhiteSpace(global::Torvoto.Box.Client.Desktop.Properties.Settings.Default.Locale)
                    ? (Thread.CurrentThread.CurrentUICulture.IetfLanguageTag.Split('-', '_')[0] == "zh" ? Thread.CurrentThread.CurrentUICulture.IetfLanguageTag: "en")
                    : global::Torvoto.Box.Client.Desktop.Properties.Settings.Default.Locale,
                WebGL = null,
                AcceleratedCompositing = null,
                SingleProcess = false,
                EnablePreload = false,
                DisableGpu = global::Torvoto.Box.Client.Desktop.Properties.Settings.Default.DisableGpu,
                DisableProxy = global::Torvoto.Box.Client.Desktop.Properties.Settings.Default.DisableProxy,
                LogSeverity = IsDebugMode ? TraceLevel.Verbose : TraceLevel.Info,
                LocalResourceFileSource = _fileSource,

                ResponseFilter = _responseFilter,
                FileWriter = _fileWriter,

                DisableApplicationCache = true,
            };

            // A missing or unparsable value leaves clearCacheOnStartup false.
            var clearCacheOnStartupStr = System.Configuration.ConfigurationManager.AppSettings["clearCacheOnStartup"];
            bool.TryParse(clearCacheOnStartupStr, out var clearCacheOnStartup);

            // MarkClean runs only if the delete succeeded, so a failed delete leaves the flag
            // unset and the wipe is tried again at the next start.
            if (clearCacheOnStartup || !IsClean)
            {
                // Clear cache.
                try
                {
                    Directory.Delete(PathManager.BrowserCacheDir, true);
                    MarkClean();
                }
                catch (Exception ex)
                {
                    Trace.TraceError("Error deleting browser cache. " + ex);
                }
            }

            // The window factory must be registered before ShowWindow, which opens the home URL in
            // a 1060x690 window titled with the product name.
            _browserHost = new BrowserHost(settings);
            _browserHost.RegisterBrowserWindowFactory(new BrowserWindowBuilder());
            var browserWindow = _browserHost.ShowWindow(url, width: 1060, height: 690, owner: IntPtr.Zero, iconStream: null, taskbarIcon: true, taskbarIconLabels: "A", title: Configurations.ProductName, extraHttpHeaders: null, openWithDevTools: null, customDownloaderInitializer: null);

            // Closing the main window ends the application rather than only hiding the window.
            browserWindow.Closing += WndOnClosing;
        }

        /// <summary>
        /// Deletes log files last written more than 60 days ago by UTC time, so a file written 61
        /// days ago goes and one written 59 days ago stays. A failure on one file is logged, and
        /// the loop moves on to the rest.
        /// </summary>
        private void CleanupLogs(string logsDir)
        {
            var now = DateTime.UtcNow;
            var di = new DirectoryInfo(logsDir);

            foreach (var file in di.GetFiles())
            {
                if (now - file.LastWriteTimeUtc > TimeSpan.FromDays(60))
                {
                    try
                    {
                        file.Delete();
                    }
                    catch (Exception ex)
                    {
                        Trace.TraceError("Error deleting old log file {0}. {1}", file.FullName, ex);
                    }
                }
            }
        }

        /// <summary>
        /// Setting Handled keeps the application running after any exception on the UI thread.
        /// </summary>
        private void App_DispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            Trace.TraceError(@"Unhandled exception: {0}", e.Exception);

            e.Handled = true;
        }

        /// <summary>
        /// Shutdown leads to OnExit, which disposes the browser host, and lets app.Run return in
        /// Main.
        /// </summary>
        private void WndOnClosing(object sender, CancelEventArgs cancelEventArgs)
        {
            Shutdown();
        }

        /// <summary>
        /// Custom entry point. "addip &lt;interface&gt; &lt;ip&gt; &lt;port&gt;" returns 0 on
        /// success, the Win32 native error code if the helper fails, and -1 for missing arguments,
        /// a bad port or any other exception. Any other first argument falls through to normal
        /// startup.
        /// </summary>
        [STAThread]
        public static int Main(string[] args)
        {
            if (args.Length > 0)
            {
                // Process commandline.
                try
                {
                    switch (args[0])
                    {
                        case @"addip":
                        {
                            if (args.Length < 4)
                                return -1;

                            var interfaceName = args[1];
                            var ipAddress = args[2];
                            int port;
                            if (!int.TryParse(args[3], out port))
                                return -1;

                            try
                            {
                                NetworkInterfaceHelper.AddIPAddress(interfaceName, ipAddress, port);
                                return 0;
                            }
                            catch (Win32Exception win32Exception)
                            {
                                return win32Exception.NativeErrorCode;
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    Trace.TraceError($"Error processing command line options {exception}");
                    return -1;
                }
            }

            var app = new App();

            // Loads the resources declared in App.xaml before the message loop starts.
            app.InitializeComponent();

            Trace.TraceInformation(@">> app.Run");

            app.Run();

            Trace.TraceInformation(@"<< app.Run");

            try
            {
                // Kills the child process tree except processes whose name contains "wyUpdate", so
                // those outlive the client.
                ProcessUtilities.KillProcessTree(Process.GetCurrentProcess(), p => !p.ProcessName.Contains("wyUpdate"));
            }
            catch (Exception ex)
            {
                Trace.TraceError($@"{ex}");
            }

            try
            {
                // Ends this process explicitly after cleanup, with any failure only logged.
                Process.GetCurrentProcess().Kill();
            }
            catch (Exception ex)
            {
                Trace.TraceError($@"Error on main exit: {ex}");
            }

            return 0;
        }
    }
}
