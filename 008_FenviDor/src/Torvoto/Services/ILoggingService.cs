namespace Torvoto.Services
{
    using System;

    /// <summary>
    ///     The application's log.
    /// </summary>
    public interface ILoggingService
    {
        bool IsDebugEnabled { get; }

        void Debug(object message);

        void Info(object message);

        void Warn(object message);

        void Warn(object message, Exception exception);

        void WarnFormatted(string format, params object[] args);

        void Error(object message);

        void Error(object message, Exception exception);
    }
}
