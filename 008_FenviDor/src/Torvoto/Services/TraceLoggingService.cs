namespace Torvoto.Services
{
    using System;
    using System.Diagnostics;
    using System.Globalization;

    /// <summary>
    ///     The <see cref="ILoggingService"/> the program registers: writes each entry, with its level, to the trace listeners.
    /// </summary>
    public class TraceLoggingService : ILoggingService
    {
        /// <summary>Debug entries are written like the others.</summary>
        public bool IsDebugEnabled
        {
            get { return true; }
        }

        public void Debug(object message)
        {
            Write("DEBUG", message, null);
        }

        public void Info(object message)
        {
            Write("INFO", message, null);
        }

        public void Warn(object message)
        {
            Write("WARN", message, null);
        }

        public void Warn(object message, Exception exception)
        {
            Write("WARN", message, exception);
        }

        public void WarnFormatted(string format, params object[] args)
        {
            Write("WARN", string.Format(CultureInfo.InvariantCulture, format, args), null);
        }

        public void Error(object message)
        {
            Write("ERROR", message, null);
        }

        public void Error(object message, Exception exception)
        {
            Write("ERROR", message, exception);
        }

        private static void Write(string level, object message, Exception exception)
        {
            Trace.WriteLine(exception == null
                ? string.Format("{0:O} {1} {2}", DateTime.Now, level, message)
                : string.Format("{0:O} {1} {2}{3}{4}", DateTime.Now, level, message, Environment.NewLine, exception));
        }
    }
}
