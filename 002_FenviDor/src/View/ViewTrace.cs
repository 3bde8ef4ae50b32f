/*
 * Logs only in debug builds: calls to WriteLog are removed from builds without DEBUG, and in DEBUG
 * builds a message is logged only when view debug mode is on.
 */
using System;
using System.Diagnostics;

using FenviDor.Hmi;
using FenviDor.Hmi.Services;
using FenviDor.Services.Fs;

namespace FenviDor.View
{
    public static class ViewTrace
    {
        [Conditional("DEBUG")]
        public static void WriteLog(Object message)
        {
            if (HmiServices.DebugOptions.ViewDebugMode)
            {
                LoggingService.Debug(message);
            }
        }
    }
}
