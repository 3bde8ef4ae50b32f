using System;
using Torvoto.Infrastructure;
using Torvoto.Services;

namespace FenviDor.Services.Fs
{
    /// <summary>
    /// Static access to the program's log.
    /// </summary>
    public static class LoggingService
    {
        private static ILoggingService Service
        {
            get { return IoC.Resolve<ILoggingService>(); }
        }

        public static bool IsDebugEnabled
        {
            get { return Service.IsDebugEnabled; }
        }

        public static void Debug(object message)
        {
            Service.Debug(message);
        }

        public static void Info(object message)
        {
            Service.Info(message);
        }

        public static void Warn(object message)
        {
            Service.Warn(message);
        }

        public static void Warn(object message, Exception exception)
        {
            Service.Warn(message, exception);
        }

        public static void Error(object message)
        {
            Service.Error(message);
        }

        public static void Error(object message, Exception exception)
        {
            Service.Error(message, exception);
        }
    }
}
