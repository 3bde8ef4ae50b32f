/*
 * Fills a new SegTab attached to the start segment by resolving one builder after another from the
 * dependency resolver and storing each result in its own table field, in a fixed order. Before
 * groups of steps the shared build context's CurrentItemKind is updated, and each step is
 * bracketed by a PerfLog start and end with matching keys. The progress monitor is split between
 * the window and library steps. The alert and event segment is built only when alerts changed or
 * no saved copy loads.
 */
using System;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Services;
using Torvoto.Services;
using FenviDor.Utility;
using Torvoto.Infrastructure;
using ICSharpCode.Core;
using SystemSegmentBuild;
using AlertEventBuild;
using AuthBuild;
using BuildContexts;
using BuildMetadataChanges;
using BuildSegments;
using ElapsedTiming;
using GradeBuild;
using LanguageBuild;
using LibraryBuildSupport;
using PlanTaskBuilding;
using PlcControlBuilding;
using RemoteBuilding;
using SampleBuilding;
using WindowBuild;
using WindowMetadata;

namespace App.Segments
{
    internal class StartSegmentBuilder
    {
        private readonly IDependencyResolver _resolver;
        private readonly ILoggingService _loggingService;

        /// <summary>
        /// Both dependencies are required, and a null argument throws ArgumentNullException before
        /// either field is set.
        /// </summary>
        public StartSegmentBuilder([NotNull] IDependencyResolver resolver, [NotNull] ILoggingService loggingService)
        {
            if (resolver == null) throw new ArgumentNullException("resolver");
            if (loggingService == null) throw new ArgumentNullException("loggingService");

            _resolver = resolver;
            _loggingService = loggingService;
        }

        /// <summary>
        /// </summary>
        /// <param name="startSeg"></param>
        /// <param name="buildContext"></param>
        public void Build(StartSeg startSeg, IBuildContext buildContext, [NotNull] IProgressMonitor progressMonitor, bool isNeedRebuild)
        {
            // Null arguments throw before any state changes. isNeedRebuild is passed on only to
            // the library segment builder.
            if (startSeg == null) throw new ArgumentNullException("startSeg");
            if (buildContext == null) throw new ArgumentNullException("buildContext");
            if (progressMonitor == null) throw new ArgumentNullException("progressMonitor");

            var segTable = new SegTab();

            // The table is attached before it is filled, so if a later builder throws, startSeg
            // keeps a partly filled table.
            startSeg._segTab = segTable;

            buildContext.CurrentItemKind = BuildItemType.SegTab;

            // Starts with no current window in the shared context, so the steps before the window
            // step see none selected.
            buildContext.CurrentWindow = Guid.Empty;

            // SysSeg
            PerfLog.StartPerfLog("SysSegBuilder_5_1", 1);
            // Its result becomes the system segment, which the configuration store checks again as
            // the very last step.
            var sysSegBuilder = _resolver.Resolve<PropertyAccessors>();
            segTable._sys = sysSegBuilder.Build(buildContext);
            PerfLog.EndPerfLog("SysSegBuilder_5_1");

            // LangSeg
            PerfLog.StartPerfLog("LangSegBuilder_5_2", 1);
            var langSegBuilder = _resolver.Resolve<LangSegBuilder>();
            // Unlike the other builders, this one receives only the language service rather than
            // the whole build context.
            segTable._lang =
                langSegBuilder.Build(buildContext.Services.LanguageService());
            PerfLog.EndPerfLog("LangSegBuilder_5_2");

            buildContext.CurrentItemKind = BuildItemType.PlcControl;

            // PlcCtrSeg
            PerfLog.StartPerfLog("PlcCtrSegBuilder_5_3", 1);
            var plcSegBuilder = _resolver.Resolve<PlcControlBuilder2>();
            segTable._plc = plcSegBuilder.Build(buildContext);
            PerfLog.EndPerfLog("PlcCtrSegBuilder_5_3");

            buildContext.CurrentItemKind = BuildItemType.AlertAndEvent;

            // EvtSeg
            PerfLog.StartPerfLog("EvtSegBuilder_5_4", 1);
            EvtSeg segTableEvt;
            // A change in alert items forces a build and save. Otherwise the saved EvtSeg is
            // loaded, and if that load returns null it is built and saved as well, so a missing
            // saved set still produces a fresh segment.
            if (ProjectChangeDetector.HasAlertChanges(buildContext.Services.ConfigurationStore().AlertAndEventConfig.AlertAndEventItems))
            {
                segTableEvt = _resolver.Resolve<AlertEventBuilder>().Build(buildContext);
                // Saving and loading both pass whether a sub-CPU index is set, so the flag must be
                // the same in both calls for a later load to match what was saved.
                WindowMetadataManager.GetInstance().SaveEvtSet(segTableEvt, buildContext.CurrentSubCPUIndex.HasValue);
            }
            else
            {
                segTableEvt = WindowMetadataManager.GetInstance().LoadEvtSeg(buildContext.CurrentSubCPUIndex.HasValue);
                if (segTableEvt == null)
                {
                    segTableEvt = _resolver.Resolve<AlertEventBuilder>().Build(buildContext);
                    WindowMetadataManager.GetInstance().SaveEvtSet(segTableEvt, buildContext.CurrentSubCPUIndex.HasValue);
                }
            }
            segTable._evt = segTableEvt;
            // The alert item count is recorded on every path, whether the segment was built or
            // loaded.
            UsageInfoHelper.UpdateUsageInfoResCount(1, buildContext.Services.ConfigurationStore().AlertAndEventConfig.AlertAndEventItems.Count);
            PerfLog.EndPerfLog("EvtSegBuilder_5_4");

            buildContext.CurrentItemKind = BuildItemType.PlanTask;

            // PlanSeg
            PerfLog.StartPerfLog("PlanSegBuilder_5_5", 1);
            var planSegBuilder = _resolver.Resolve<PlanTaskBuilder>();
            segTable._plan = planSegBuilder.Build(buildContext);
            PerfLog.EndPerfLog("PlanSegBuilder_5_5");

            // UserGrdSeg
            PerfLog.StartPerfLog("UserGrdSegBuilder_5_6", 1);
            var userGroupSegBuilder = _resolver.Resolve<GradeSegmentBuilder>();
            segTable._grd = userGroupSegBuilder.Build(buildContext);
            PerfLog.EndPerfLog("UserGrdSegBuilder_5_6");

            // UserSeg
            PerfLog.StartPerfLog("UserAuthSegBuilder_5_7", 1);
            var userSegBuilder = _resolver.Resolve<AuthSegmentBuilder>();
            segTable._auth = userSegBuilder.Build(buildContext);
            PerfLog.EndPerfLog("UserAuthSegBuilder_5_7");

            buildContext.CurrentItemKind = BuildItemType.ComSeg;

            // ComSeg
            PerfLog.StartPerfLog("ComSegBuilder_5_8", 1);
            var comSegBuilder = _resolver.Resolve<SegmentBuilder>();
            segTable._com = comSegBuilder.Build(buildContext);
            PerfLog.EndPerfLog("ComSegBuilder_5_8");

            buildContext.CurrentItemKind = BuildItemType.RemoteSeg;

            // RemoteSeg
            PerfLog.StartPerfLog("RemoteSegBuilder_5_9", 1);
            var remoteSegBuilder = _resolver.Resolve<RemoteBuilder>();
            segTable._rmt = remoteSegBuilder.Build(buildContext);
            PerfLog.EndPerfLog("RemoteSegBuilder_5_9");

            // WndSeg
            using (new ElapsedTimer(_loggingService, "Build the WndSeg finished."))
            {
                buildContext.CurrentItemKind = BuildItemType.Windows;
                PerfLog.StartPerfLog("WndSegBuilder_5_10", 1);
                var wndSegBuilder = _resolver.Resolve<WindowSegmentBuilder>();
                // The window builder gets a sub-task weighted 0.7 and the library builder one
                // weighted 0.3, so the two weights add up to 1.0.
                segTable._wnd = wndSegBuilder.Build(buildContext, progressMonitor.CreateSubTask(0.7));
                PerfLog.EndPerfLog("WndSegBuilder_5_10");
            }
            // Reports a message made by formatting the first resource string with the second
            // resource string as its argument.
            buildContext.ReportMessage(string.Format(StringParser.Parse("${res:Build_BuildingMessage}"),StringParser.Parse("${res:数据采样}")));
            buildContext.CurrentItemKind = BuildItemType.DataSample;

            // Cleared again after the window step, so the sample segment and later steps do not
            // inherit the window the context last held.
            buildContext.CurrentWindow = Guid.Empty;

            // SmpSeg
            PerfLog.StartPerfLog("SmpSegBuilder_5_11", 1);
            var smpSegBuilder = _resolver.Resolve<SampleSegmentBuilder>();
            segTable._smp = smpSegBuilder.Build(buildContext);
            PerfLog.EndPerfLog("SmpSegBuilder_5_11");

            buildContext.CurrentItemKind = BuildItemType.LibSeg;

            // LibSeg
            using (new ElapsedTimer(_loggingService, "Build the LibSeg finished."))
            {
                buildContext.CurrentItemKind = BuildItemType.Launch;
                PerfLog.StartPerfLog("LibSegBuilder_5_12", 1);
                var libSegBuilder = _resolver.Resolve<LibSegBuilder>();
                segTable._lib = libSegBuilder.Build(buildContext, progressMonitor.CreateSubTask(0.3), isNeedRebuild);
                PerfLog.EndPerfLog("LibSegBuilder_5_12");
            }

            // The shutdown service is cleared only after every segment, including the library
            // segment, has been built.
            buildContext.Services.ShutdownService().Clear();

            buildContext.CurrentItemKind = BuildItemType.Launch;

            // The finished system segment is checked against the configuration store only after
            // all other table fields are set.
            buildContext.Services.ConfigurationStore().CheckSystemSegment(segTable._sys);
        }
    }
}
