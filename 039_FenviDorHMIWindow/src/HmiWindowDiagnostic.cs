/*
 * Times a block of window-designer work, but only when debug diagnostics are enabled. Create it at
 * the start of the work and dispose it at the end. When the option is on, the constructor starts a
 * stopwatch; Dispose stops it, stores the time in Elapsed and writes one debug log line. When the
 * option is off, no stopwatch exists, Elapsed stays zero and nothing is logged.
 */
using System;
using System.Diagnostics;
using Torvoto.Annotations;
using Torvoto.Model;
using Torvoto.Services;
using FenviDor.GraphicsDesigner;
using FenviDor.Hmi.Options;
using FenviDor.Hmi.Window;
using FenviDor.Services;
using FenviDor.Hmi.Services;

namespace FenviDor.HMI.Window
{
    internal class HmiWindowDiagnostic : IDisposable
    {
        private readonly IDebugOptions _options;
        private readonly ILoggingService _loggingService;
        private readonly string _endMessage;
        private readonly Stopwatch _stopwatch;

        public TimeSpan Elapsed { get; private set; }

        /// <summary>
        /// Uses the shared debug options and logging service, so callers only supply the message.
        /// </summary>
        public HmiWindowDiagnostic(string endMessage) : this(HmiServices.DebugOptions, FenviDor.Fs.LoggingService, endMessage)
        {
        }

        public HmiWindowDiagnostic([NotNull]IDebugOptions options, [NotNull] ILoggingService loggingService, string endMessage)
        {
            if (options == null) throw new ArgumentNullException("options");
            _options = options;
            _loggingService = loggingService;
            _endMessage = endMessage;
            if (options.EnableWindowDesignerDiagnostic)
            {
                _stopwatch = Stopwatch.StartNew();
            }
        }

        public void Dispose()
        {
            if (_options.EnableWindowDesignerDiagnostic)
            {
                _stopwatch.Stop();
                Elapsed = _stopwatch.Elapsed;
                // No separator is added, so an end message of "Load " gives "Load Elapsed:"
                // followed by the TimeSpan text.
                _loggingService.Debug(_endMessage + "Elapsed:" + _stopwatch.Elapsed);
            }
        }
    }
}
