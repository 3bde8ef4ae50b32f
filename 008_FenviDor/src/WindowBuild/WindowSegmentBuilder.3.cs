/*
 * Builds one window build item per HMI window taken from the build context's window service and
 * gathers them into a BuildResult. Build checks its arguments and runs the sequential path, which
 * sorts the windows by their build id and then, for each window, flushes diagnostics, reports a
 * localized building message, creates the item inside a timed perf section, adds it to the result
 * and advances progress. One data provider factory is created per build and shared by every
 * window. The small static helpers at the end each cast their object arguments and forward to a
 * single member.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Torvoto.Annotations;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Models.Window;
using FenviDor.Utility;
using FkJ0SnjPI0CugnSfAP;
using HmiWindows;
using JR4ZZHIAIwm3u4Cgqg3;
using KiRt6k5eq9u6vWcdkFr;
using M97Ubt5CwBvIht4vHb;
using MnFPhIdpZ01tMATm8Hl;
using TCY7XeITOjHtcTJ1RSF;
using sjL7Dn58FNr6LFaK8sL;

namespace WindowBuild
{
    internal class WindowSegmentBuilder
    {
        /// <summary>
        /// Formats the localized building message shown for each window.
        /// </summary>
        private readonly IStringParser stringParser;

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public WindowSegmentBuilder([NotNull] IStringParser stringParser)
        {
            // Null is rejected up front, so later calls on stringParser need no null checks.
            if (stringParser == null)
                throw new ArgumentNullException("stringParser");
            this.stringParser = stringParser;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [NotNull]
        public BuildResult Build([NotNull] Options.BuildContext buildContext, [NotNull] IProgressMonitor progressMonitor)
        {
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");
            if (progressMonitor == null)
                throw new ArgumentNullException("progressMonitor");

            // Only the sequential path is used, so windows are built one at a time in build-id
            // order.
            return this.BuildSequential(buildContext, progressMonitor);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BuildResult BuildSequential([NotNull] Options.BuildContext buildContext, [NotNull] IProgressMonitor progressMonitor)
        {
            var services = GetServices(buildContext);
            var windowService = (IWindowService)GetWindowService(services);
            // Sorting by the window service's build id, not the service's own order, fixes the
            // order in which items are created and added to the result.
            var windows = windowService.Windows.OrderBy(t => windowService.GetWindowBuildId(t.UniqueId)).ToList();
            var total = GetCount(windows);
            // A double counter makes the progress division fractional; with 4 windows progress
            // goes 0.25, 0.5, 0.75, 1.0. With no windows the loop never runs, nothing is divided
            // and an empty result is returned.
            var finished = 0d;
            var buildOperation = new BuildResult();
            // Created once and passed to every window's item creation.
            var dataProviderFactory = (DataProviderFactory)GetDataProviderFactory();
            foreach (var window in windows)
            {
                // Runs before each window's message and build.
                FlushDiagnostics();
                ReportMessage(buildContext, FormatMessage(stringParser, "${res:Build_BuildingMessage}", new object[] { GetWindowName(window) }));
                // The window name and its base file name fill the two placeholders; a window named
                // Main whose base file name is Start gives the key
                // wndSegBuilder.BuildCore_Main_Start.
                var perfKey = FormatString("wndSegBuilder.BuildCore_{0}_{1}", GetWindowName(window), GetBaseFileName(GetWindowFileName(window)));
                // Start and end use the same key, so the timed span covers only item creation, not
                // reporting or adding.
                StartPerfLog(perfKey, 1);
                var hmiSegment = (WindowBuildItem)CreateWindowBuildItem(window, buildContext, dataProviderFactory);
                EndPerfLog(perfKey);

                buildOperation.F8LrsreYMO().Add(hmiSegment);
                // The counter is incremented before dividing, so the last window sets progress to
                // exactly 1.
                SetProgress(progressMonitor, ++finished / total);
            }

            return buildOperation;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private BuildResult BuildParallel([NotNull] Options.BuildContext buildContext, [NotNull] IProgressMonitor progressMonitor)
        {
            var windowService = (IWindowService)GetWindowService(GetServices(buildContext));
            var windows = windowService.Windows.ToList();
            // A concurrent queue lets the worker callbacks add items without a lock; items arrive
            // in completion order.
            var windowParams = new ConcurrentQueue<WindowBuildItem>();
            int total = GetCount(windows);
            int finished = 0;
            var dataProviderFactory = (DataProviderFactory)GetDataProviderFactory();

            // Windows are processed with at most one worker per processor, so messages and
            // progress updates can arrive in any order.
            Parallel.ForEach(
                windows,
                new ParallelOptions { MaxDegreeOfParallelism = Environment.ProcessorCount },
                (window) =>
                {
                    ReportMessage(buildContext, FormatMessage(stringParser, "${res:Build_BuildingMessage}", new object[] { GetWindowName(window) }));
                    windowParams.Enqueue((WindowBuildItem)CreateWindowBuildItem(window, buildContext, dataProviderFactory));
                    // Interlocked.Increment keeps concurrent counts from being lost, and both
                    // operands are cast to double so the ratio is not cut to 0 by integer division
                    // before the last window.
                    SetProgress(progressMonitor, (double)Interlocked.Increment(ref finished) / (double)total);
                });

            var buildOperation = new BuildResult();
            // Items are re-ordered by hTxTJUPH1T here because the queue order depends on thread
            // timing.
            foreach (
                var parameters in
                    windowParams.OrderBy(t => t.hTxTJUPH1T))
            {
                buildOperation.F8LrsreYMO().Add(parameters);
            }

            return buildOperation;
        }

        /// <summary>
        /// Builds a ProviderFactory, calls RMdRG8swZQ on it before returning it, and returns it as
        /// a DataProviderFactory.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static DataProviderFactory CreateDataProviderFactory()
        {
            var factory = new ProviderFactory();
            ResetFactory(factory);
            return factory;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object a) { return ((Options.BuildContext)a).Services; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetWindowService(object a) { return ((BuildServices)a).Gqv2Wuno7y; }

        /// <summary>
        /// The argument must be a List&lt;HmiWindowModel&gt;; any other type throws
        /// InvalidCastException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetCount(object a) { return ((List<HmiWindowModel>)a).Count; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDataProviderFactory() { return CreateDataProviderFactory(); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void FlushDiagnostics() { DiagnosticsLog.xyTwy5kUCi(); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetWindowName(object a) { return ((HmiWindowModel)a).Name; }

        /// <summary>
        /// Expands the resource template with the given arguments through the injected parser.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FormatMessage(object a, object b, object c) { return ((IStringParser)a).Format((string)b, (object[])c); }

        /// <summary>
        /// Passes the message string to the build context's rdp73NVVaZ.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ReportMessage(object a, object b) { ((Options.BuildContext)a).rdp73NVVaZ((string)b); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetWindowFileName(object a) { return ((HmiWindowModel)a).FileName; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetBaseFileName(object a) { return ((Torvoto.FileName)a).GetFileNameWithoutExtension(); }

        /// <summary>
        /// Fills exactly two placeholders; a format string that uses a higher index throws
        /// FormatException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object FormatString(object a, object b, object c) { return string.Format((string)a, b, c); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void StartPerfLog(object a, int b) { PerfLog.StartPerfLog((string)a, b); }

        /// <summary>
        /// Each window's item comes from WindowBuildFactory.BxcmiZo7Hu, with the shared provider
        /// factory passed through.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object CreateWindowBuildItem(object a, object b, object c) { return WindowBuildFactory.BxcmiZo7Hu((HmiWindowModel)a, (Options.BuildContext)b, (DataProviderFactory)c); }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void EndPerfLog(object a) { PerfLog.EndPerfLog((string)a); }

        /// <summary>
        /// Callers pass the finished share of windows, a value in the range 0 to 1.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void SetProgress(object a, double b) { ((IProgressMonitor)a).Progress = b; }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ResetFactory(object a) { ((ProviderFactory)a).RMdRG8swZQ(); }
    }
}
