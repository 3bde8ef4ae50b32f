/*
 * Assembles the segment table for a start segment: an empty TabBuildResult is attached to the
 * writer, then each of its segment properties is filled in turn by a builder resolved from the
 * dependency resolver and handed the same build context. Each builder call sits between a PerfLog
 * start and end call. Only the screen and library builders receive the progress monitor, each as a
 * sub-task, and only they run inside a LogScope. The resolver and logging service are given once
 * to the constructor and used by every Build call.
 */
namespace SegmentTabs
{
    using System;
    using App.Serialization.Blocks;
    using Torvoto.Annotations;
    using Torvoto.Infrastructure;
    using Torvoto.Services;
    using FenviDor.Asynchronous;
    using FenviDor.Utility;
    using LanguageConfiguration;
    using WindowBuild;

    /// <summary>
    /// represent a builder to build the segment table of a start segment.
    /// </summary>
    internal class SegmentTabBuilder
    {
        /// <summary>
        /// Segment builders are resolved from this on each Build call rather than held in fields.
        /// </summary>
        private readonly IDependencyResolver _resolver;
        private readonly ILoggingService _loggingService;

        /// <summary>
        /// Rejects null dependencies with ArgumentNullException naming the parameter, so Build can
        /// use both fields without checking them.
        /// </summary>
        public SegmentTabBuilder([NotNull] IDependencyResolver resolver, [NotNull] ILoggingService loggingService)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException("resolver");
            }

            if (loggingService == null)
            {
                throw new ArgumentNullException("loggingService");
            }

            _resolver = resolver;
            _loggingService = loggingService;
        }

        #region build

        /// <summary>
        /// startSeg, buildContext and progressMonitor must not be null. The result is stored on
        /// startSeg.Tab rather than returned, and isNeedRebuild reaches only the library builder.
        /// If a builder throws, startSeg.Tab still refers to the partly filled table, and that
        /// step's PerfLog end call is skipped.
        /// </summary>
        public void Build(
            ChecksummedBlockWriter startSeg, Options.BuildContext buildContext,
            [NotNull] IProgressMonitor progressMonitor, bool isNeedRebuild)
        {
            if (startSeg == null)
            {
                throw new ArgumentNullException("startSeg");
            }

            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            if (progressMonitor == null)
            {
                throw new ArgumentNullException("progressMonitor");
            }

            var segTab = new TabBuildResult();
            // The table is attached before any builder runs, so each later assignment lands on the
            // object the writer already holds.
            startSeg.Tab = segTab;

            PerfLog.StartPerfLog("SegTabBuilder.SysSegBuilder", 1);
            segTab.PlanSegment = _resolver.Resolve<PlanSegmentBuilder>()
                                    .Build(buildContext);
            PerfLog.EndPerfLog("SegTabBuilder.SysSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.LangSegBuilder", 1);
            // Unlike the other builders, this one takes the source context rather than the build
            // context. It casts Services to BuildServices and SourceContext to FontSettings, and
            // either cast throws InvalidCastException if the runtime type differs.
            segTab.LanguageSettings = _resolver
                                    .Resolve<LanguageSettingsBuilder>()
                                    .Build((FontSettings)((BuildServices)buildContext.Services).SourceContext);
            PerfLog.EndPerfLog("SegTabBuilder.LangSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.PlcCtrSegBuilder", 1);
            segTab.SysSegment = _resolver.Resolve<SysSegmentBuilder>()
                                    .Build(buildContext);
            PerfLog.EndPerfLog("SegTabBuilder.PlcCtrSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.EvtSegBuilder", 1);
            segTab.EvtSegment = _resolver.Resolve<EvtSegmentBuilder>()
                                    .Build(buildContext);
            PerfLog.EndPerfLog("SegTabBuilder.EvtSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.PlanSegBuilder", 1);
            segTab.WndSegment = _resolver.Resolve<WndSegmentBuilder>()
                                    .Build(buildContext);
            PerfLog.EndPerfLog("SegTabBuilder.PlanSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.UserGrdSegBuilder", 1);
            segTab.UserGrdSegment = _resolver.Resolve<UserGrdSegmentBuilder>()
                                        .Build(buildContext);
            PerfLog.EndPerfLog("SegTabBuilder.UserGrdSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.UserAuthSegBuilder", 1);
            segTab.RemoteSegment = _resolver
                                    .Resolve<RemoteSegmentBuilder>()
                                    .Build(buildContext);
            PerfLog.EndPerfLog("SegTabBuilder.UserAuthSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.ComSegBuilder", 1);
            segTab.LangSegment = _resolver
                                    .Resolve<LangSegmentBuilder>()
                                    .Build(buildContext);
            PerfLog.EndPerfLog("SegTabBuilder.ComSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.RemoteSegBuilder", 1);
            segTab.PlcCtrSegment = _resolver
                                    .Resolve<PlcCtrSegmentBuilder>()
                                    .Build(buildContext);
            PerfLog.EndPerfLog("SegTabBuilder.RemoteSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.WndSegBuilder", 1);
            // The using block disposes the LogScope once the screen builder returns or throws.
            using (var log
                        = new LogScope(_loggingService, "Build the WndSeg finished."))
            {
                // The sub-task weights, 0.7 here and 0.3 for the library build, add up to 1.0.
                // These two sub-tasks are the only progress passed out of this method.
                segTab.ScreenSegment = _resolver
                                        .Resolve<ScreenSegmentBuilder>()
                                        .Build(buildContext, progressMonitor.CreateSubTask(0.7));
            }

            PerfLog.EndPerfLog("SegTabBuilder.WndSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.SmpSegBuilder", 1);
            segTab.FileSegment = _resolver.Resolve<FileSegmentBuilder>()
                                    .Build(buildContext);
            PerfLog.EndPerfLog("SegTabBuilder.SmpSegBuilder");

            PerfLog.StartPerfLog("SegTabBuilder.LibSegBuilder", 1);
            using (var log
                        = new LogScope(_loggingService, "Build the LibSeg finished."))
            {
                // Built last, after the file segment, and the only builder given the rebuild flag.
                segTab.LibSegment = _resolver.Resolve<LibSegmentBuilder>()
                                            .Build(
                                                buildContext, progressMonitor.CreateSubTask(0.3),
                                                isNeedRebuild);
            }

            PerfLog.EndPerfLog("SegTabBuilder.LibSegBuilder");
        }

        #endregion
    }
}
