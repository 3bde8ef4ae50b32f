// Stand-in for the IDE host's ICSharpCode.Core.LoggingService: writes the log lines to standard error
// (and to a log file when the host names one).
using System;
using System.IO;

namespace ICSharpCode.Core
{
    public static class LoggingService
    {
        static readonly object sync = new object();

        /// <summary>The host's log file; null writes to standard error only.</summary>
        public static string LogFile { get; set; }

        public static bool IsDebugEnabled { get; set; }

        public static void Debug(object message)
        {
            if (IsDebugEnabled) Write("DEBUG", message, null);
        }

        public static void Warn(object message) { Write("WARN", message, null); }

        public static void Error(object message) { Write("ERROR", message, null); }

        public static void Error(object message, Exception exception) { Write("ERROR", message, exception); }

        static void Write(string level, object message, Exception exception)
        {
            string line = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + level + " " + message
                          + (exception == null ? "" : Environment.NewLine + exception);
            lock (sync)
            {
                Console.Error.WriteLine(line);
                if (LogFile != null)
                    File.AppendAllText(LogFile, line + Environment.NewLine);
            }
        }
    }
}
