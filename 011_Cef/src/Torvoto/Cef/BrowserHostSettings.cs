using System.Diagnostics;

namespace Torvoto.Cef
{
    /// <summary>
    /// Settings of the browser process: folders, logs, switches, and the local resources and filters.
    /// </summary>
    public class BrowserHostSettings
    {
        public string CacheDir { get; set; }
        public string CookieDir { get; set; }
        public string LogFilePath { get; set; }
        /// <summary>Prefix of the sub-processes' trace logs (their --trace-log-prefix).</summary>
        public string SubProcessLogFilePrefix { get; set; }
        public int RemoteDebuggingPort { get; set; }
        public string Locale { get; set; }
        public bool? WebGL { get; set; }
        public bool? AcceleratedCompositing { get; set; }
        public bool SingleProcess { get; set; }
        public bool EnablePreload { get; set; }
        public bool DisableGpu { get; set; }
        public bool DisableProxy { get; set; }
        public TraceLevel LogSeverity { get; set; }
        public FileStore LocalResourceFileSource { get; set; }
        public ResponseFilter ResponseFilter { get; set; }
        public FileWriter FileWriter { get; set; }
        public bool DisableApplicationCache { get; set; }
    }
}
