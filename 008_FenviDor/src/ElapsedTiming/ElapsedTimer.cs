/*
 * Measures how long a block of code takes and writes the result to a debug log. The constructor
 * starts a stopwatch, so timing begins the moment the object is created. Dispose stops it, stores
 * the elapsed time in Elapsed and logs it, which makes the timer suited to a using block. Duration
 * reads the clock while it is still running.
 */
using System;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using Torvoto.Annotations;
using Torvoto.Services;

// ReSharper disable once CheckNamespace
namespace ElapsedTiming {
    #pragma warning disable 1591

    internal class ElapsedTimer : IDisposable {
        #region Fields

        /// <summary>
        /// These fields are typed as object, and the helpers cast them back to ILoggingService and
        /// Stopwatch, so only those types may be stored here.
        /// </summary>
        private readonly object _loggingService;
        private readonly object _name;
        private readonly object _stopwatch;
        #endregion

        #region Properties

        /// <summary>
        /// Stays TimeSpan.Zero until Dispose runs.
        /// </summary>
        public TimeSpan Elapsed { get; private set; }
        #endregion

        #region Constructors

        [MethodImpl(MethodImplOptions.NoInlining)]
        public ElapsedTimer([NotNull] ILoggingService loggingService, string name) {
            if (loggingService == null) {
                throw new ArgumentNullException("loggingService");
            }

            _loggingService = loggingService;
            _name = name;
            _stopwatch = StartTimer();
        }
        #endregion

        #region Methods

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Dispose() {
            // The stopwatch is stopped first, so the stored value and the logged value are the
            // same. Calling Dispose a second time logs that same value again.
            StopTimer(_stopwatch);
            Elapsed = GetElapsedTime(_stopwatch);
            WriteDebug(_loggingService, FormatMessage(_name, "Elapsed:", GetElapsedTime(_stopwatch).ToString()));
        }

        /// <summary>
        /// The time measured so far, while the timer still runs (Elapsed is set only by Dispose).
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public TimeSpan Duration() {
            return GetElapsedTime(_stopwatch);
        }
        #endregion

        #region Helpers

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object StartTimer() {
            return Stopwatch.StartNew();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void StopTimer(object stopwatch) {
            ((Stopwatch) stopwatch).Stop();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static TimeSpan GetElapsedTime(object stopwatch) {
            return ((Stopwatch) stopwatch).Elapsed;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object FormatMessage(object first, object second, object third) {
            // A null name adds nothing, so the message then starts with "Elapsed:".
            return (string) first + (string) second + (string) third;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void WriteDebug(object loggingService, object message) {
            ((ILoggingService) loggingService).Debug(message);
        }
        #endregion
    }

    #pragma warning restore
}
