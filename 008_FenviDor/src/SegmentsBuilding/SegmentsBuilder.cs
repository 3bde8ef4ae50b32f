/*
 * Builds the segment table for a start segment by resolving one builder per segment from the
 * dependency resolver and storing each result in a field of a new SegTab. The stages run in a
 * fixed order: system, language, PLC control, alert/event, plan task, user group, user auth,
 * communication, remote, window, sampling and library. Each stage reports its build item to the
 * context and sits between a start and an end perf log. The event segment may come from a registry
 * instead of being rebuilt. The window and library stages each get a sub-task of the caller's
 * progress monitor and run under an ElapsedTimer. The static helpers below each cast their object
 * arguments to concrete types and forward a single call.
 */
using System;
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi.Models.Configurations.AlertAndEvent;
using FenviDor.Hmi.Services;
using FenviDor.Utility;

namespace SegmentsBuilding;

internal partial class SegmentsBuilder
{
    public SegmentsBuilder
    (
        [NotNull] Torvoto.Infrastructure.IDependencyResolver resolver,
        [NotNull] Torvoto.Services.ILoggingService loggingService)
    {
        // Runtime initialization and the following call run before the argument checks, so they
        // happen even when a null argument then throws.
        InitializeRuntime();
        UxjwZB9Arj9bnXMpFR2R(this);
        if ((object)resolver == null)
        {
            throw new ArgumentNullException("resolver");
        }
        if ((object)loggingService == null)
        {
            throw new ArgumentNullException("loggingService");
        }
        // Both dependencies are stored as object and cast back to their interfaces at each use.
        _resolver = resolver;
        _loggingService = loggingService;
    }

    /// <summary>
    /// All three reference arguments must be non-null; isNeedRebuild is passed only to the library
    /// builder and does not affect the event segment decision.
    /// </summary>
    public void Build(StartSeg startSeg, BuildContexts.BuildContext buildContext,
        [NotNull] IProgressMonitor progressMonitor, bool isNeedRebuild)
    {
        SegTab segTab;
        EvtSeg evtSeg;
        ElapsedTiming.ElapsedTimer elapsedTimer = null;
        if ((object)startSeg == null)
        {
            throw new ArgumentNullException("startSeg");
        }
        if ((object)buildContext == null)
        {
            throw new ArgumentNullException("buildContext");
        }
        if ((object)progressMonitor == null)
        {
            throw new ArgumentNullException("progressMonitor");
        }
        segTab = new SegTab();
        // The table is attached to startSeg before any segment is built, so if a later builder
        // throws, startSeg keeps a partly filled table.
        startSeg._segTab = segTab;
        ReportBuildItem(buildContext, BuildItemType.SystemSettings);
        // The current window is cleared before the non-window stages; it is cleared again after
        // the window stage, which runs while other context state may have changed.
        SetCurrentWindow(buildContext, Guid.Empty);
        StartPerfTimer("SysSegBuilder_5_1", 1);
        // The system segment built here is also handed to the project settings holder at the very
        // end of Build.
        segTab._sys = ((Torvoto.Infrastructure.IDependencyResolver)_resolver)
            .Resolve<CompiledAccessors.PropertyAccessors>()
            .Build(buildContext);
        EndPerfTimer("SysSegBuilder_5_1");
        StartPerfTimer("LangSegBuilder_5_2", 1);
        // The language builder is fed the language service instance taken from the context's
        // service container, cast to ConfigServiceBase.
        segTab._lang = ((Torvoto.Infrastructure.IDependencyResolver)_resolver)
            .Resolve<App.Studio.LanguageSegments.LanguageSegFactory>()
            .Build((ConfigBase.ConfigServiceBase)
                GetSegmentSource(GetServices(buildContext)));
        EndPerfTimer("LangSegBuilder_5_2");
        ReportBuildItem(buildContext, BuildItemType.PlcControl);
        StartPerfTimer("PlcCtrSegBuilder_5_3", 1);
        segTab._plc = ((Torvoto.Infrastructure.IDependencyResolver)_resolver)
            .Resolve<Build.PlcControl.PlcControlBuilder>()
            .Build(buildContext);
        EndPerfTimer("PlcCtrSegBuilder_5_3");
        ReportBuildItem(buildContext, BuildItemType.AlertAndEvent);
        StartPerfTimer("EvtSegBuilder_5_4", 1);
        // Three outcomes: if the cache check says no rebuild and the registry returns a segment,
        // no builder runs; if it says no rebuild but the registry returns null, the segment is
        // built and stored; if it says rebuild, the segment is built and stored without a lookup.
        // The registry is keyed by whether a sub-CPU index is set.
        if (!BuildCache.BuildCacheChecker.NeedsRebuild(
                ((AlertAndEventConfigModel)GetConfigModel(GetServiceProvider(GetServices(buildContext))))
                .AlertAndEventItems))
        {
            // A fresh registry object is obtained from CreateSegmentContext for each lookup and
            // each store.
            evtSeg = (EvtSeg)ResolveEventSegment(CreateSegmentContext(),
                buildContext.CurrentSubCPUIndex.HasValue);
            if ((object)evtSeg == null)
            {
                evtSeg = ((Torvoto.Infrastructure.IDependencyResolver)_resolver)
                    .Resolve<AlertAndEventBuild.AlertAndEventBuilder>()
                    .Build(buildContext);
                ApplyEventSegment(CreateSegmentContext(), evtSeg,
                    buildContext.CurrentSubCPUIndex.HasValue);
            }
        }
        else
        {
            evtSeg = ((Torvoto.Infrastructure.IDependencyResolver)_resolver)
                .Resolve<AlertAndEventBuild.AlertAndEventBuilder>()
                .Build(buildContext);
            ApplyEventSegment(CreateSegmentContext(), evtSeg,
                buildContext.CurrentSubCPUIndex.HasValue);
        }
        segTab._evt = evtSeg;
        // Records usage for resource type 1 as the number of alert items, so a list of 12 items
        // passes 12; the config model is read again from the context here.
        UpdateUsageCount(1, GetAlertItemCount(
            ((AlertAndEventConfigModel)GetConfigModel(GetServiceProvider(GetServices(buildContext))))
            .AlertAndEventItems));
        EndPerfTimer("EvtSegBuilder_5_4");
        ReportBuildItem(buildContext, BuildItemType.PlanTask);
        StartPerfTimer("PlanSegBuilder_5_5", 1);
        segTab._plan = ((Torvoto.Infrastructure.IDependencyResolver)_resolver)
            .Resolve<Build.PlanTask.PlanTaskBuilder>()
            .Build(buildContext);
        EndPerfTimer("PlanSegBuilder_5_5");
        StartPerfTimer("UserGrdSegBuilder_5_6", 1);
        segTab._grd = ((Torvoto.Infrastructure.IDependencyResolver)_resolver)
            .Resolve<Studio.Build.Groups.UserGroupBuilder>()
            .Build(buildContext);
        EndPerfTimer("UserGrdSegBuilder_5_6");
        StartPerfTimer("UserAuthSegBuilder_5_7", 1);
        segTab._auth = ((Torvoto.Infrastructure.IDependencyResolver)_resolver)
            .Resolve<Studio.Build.Auth.UserAuthBuilder>()
            .Build(buildContext);
        EndPerfTimer("UserAuthSegBuilder_5_7");
        ReportBuildItem(buildContext, BuildItemType.Communication);
        StartPerfTimer("ComSegBuilder_5_8", 1);
        segTab._com = ((Torvoto.Infrastructure.IDependencyResolver)_resolver)
            .Resolve<twhFxW4P4fvIYDiO3Yb.ProjectSegmentBuilder>()
            .Build(buildContext);
        EndPerfTimer("ComSegBuilder_5_8");
        ReportBuildItem(buildContext, BuildItemType.Remote);
        StartPerfTimer("RemoteSegBuilder_5_9", 1);
        segTab._rmt = ((Torvoto.Infrastructure.IDependencyResolver)_resolver)
            .Resolve<Build.Remote.RemoteBuilder>()
            .Build(buildContext);
        EndPerfTimer("RemoteSegBuilder_5_9");
        // The timer is disposed in the finally block, so it is disposed even when the window
        // builder throws.
        elapsedTimer = new ElapsedTiming.ElapsedTimer((Torvoto.Services.ILoggingService)_loggingService,
            "Build the WndSeg finished.");
        try
        {
            ReportBuildItem(buildContext, BuildItemType.Window);
            StartPerfTimer("WndSegBuilder_5_10", 1);
            // The window stage gets 0.7 of the caller's monitor and the library stage 0.3, so
            // together they account for the whole monitor.
            segTab._wnd = ((Torvoto.Infrastructure.IDependencyResolver)_resolver)
                .Resolve<WindowBuild.WindowSegmentBuilder>()
                .Build(buildContext, (IProgressMonitor)CreateSubProgress(progressMonitor, 0.7));
            EndPerfTimer("WndSegBuilder_5_10");
        }
        finally
        {
            if (elapsedTimer != null)
            {
                DisposeObject(elapsedTimer);
            }
        }
        // The parsed Build_BuildingMessage resource is used as a format string with a second
        // parsed resource as its single argument.
        ShowBuildMessage(buildContext,
            FormatMessage(ParseResourceString("${res:Build_BuildingMessage}"),
                ParseResourceString("${res:数据采样}")));
        ReportBuildItem(buildContext, BuildItemType.DataSampling);
        SetCurrentWindow(buildContext, Guid.Empty);
        StartPerfTimer("SmpSegBuilder_5_11", 1);
        segTab._smp = ((Torvoto.Infrastructure.IDependencyResolver)_resolver)
            .Resolve<v8TMuGugnH9na1NooPF.ajTAIIurhva14T6MSuh>()
            .Build(buildContext);
        EndPerfTimer("SmpSegBuilder_5_11");
        // Macro is reported with no segment built before Library is reported.
        ReportBuildItem(buildContext, BuildItemType.Macro);
        elapsedTimer = new ElapsedTiming.ElapsedTimer((Torvoto.Services.ILoggingService)_loggingService,
            "Build the LibSeg finished.");
        try
        {
            ReportBuildItem(buildContext, BuildItemType.Library);
            StartPerfTimer("LibSegBuilder_5_12", 1);
            segTab._lib = ((Torvoto.Infrastructure.IDependencyResolver)_resolver)
                .Resolve<LibraryBuilders.LibrarySegmentBuilder>()
                .Build(buildContext, (IProgressMonitor)CreateSubProgress(progressMonitor, 0.3),
                    isNeedRebuild);
            EndPerfTimer("LibSegBuilder_5_12");
        }
        finally
        {
            if (elapsedTimer != null)
            {
                DisposeObject(elapsedTimer);
            }
        }
        // Finalization happens only after every segment is built; then Library is reported again
        // and the system segment is added to the project settings holder.
        CompleteBuild(GetSysSegment(GetServices(buildContext)));
        ReportBuildItem(buildContext, BuildItemType.Library);
        AddSysSegment(GetServiceProvider(GetServices(buildContext)), segTab._sys);
    }

    /// <summary>
    /// Runs InitializeStatics once, before the type is first used.
    /// </summary>
    static SegmentsBuilder()
    {
        InitializeStatics();
    }

    internal static void InitializeRuntime()
    {
        Startup2.Bootstrapper.T4Z4e2szQkA05();
    }

    /// <summary>
    /// The helpers take object parameters and cast them; passing an object of another type throws
    /// InvalidCastException.
    /// </summary>
    internal static void ReportBuildItem(object buildContext, BuildItemType itemType)
    {
        ((BuildContexts.BuildContext)buildContext).v1M5xuD3GI(itemType);
    }

    internal static void SetCurrentWindow(object buildContext, Guid windowId)
    {
        ((BuildContexts.BuildContext)buildContext).CurrentWindow = windowId;
    }

    internal static void StartPerfTimer(object name, int level)
    {
        PerfLog.StartPerfLog((string)name, level);
    }

    internal static void EndPerfTimer(object name)
    {
        PerfLog.EndPerfLog((string)name);
    }

    internal static object GetServices(object buildContext)
    {
        return ((BuildContexts.BuildContext)buildContext).Services;
    }

    internal static object GetSegmentSource(object services)
    {
        return ((DeviceHosting.StudioServiceContainer)services).GetLanguageServiceInstance();
    }

    internal static object GetServiceProvider(object services)
    {
        // Returns the project settings, which GetConfigModel and AddSysSegment then cast to
        // ModelHolder.
        return ((DeviceHosting.StudioServiceContainer)services).GetProjectSettings();
    }

    internal static object GetConfigModel(object holder)
    {
        return ((ModelHosting.ModelHolder)holder).zJvhisAATa;
    }

    internal static object CreateSegmentContext()
    {
        return BufferPools.AudioRegistry.F7rp3hpatN();
    }

    internal static void ApplyEventSegment(object registry, object evtSeg, bool isSubCpu)
    {
        ((BufferPools.AudioRegistry)registry).jWCXopUMxW((EvtSeg)evtSeg, isSubCpu);
    }

    internal static object ResolveEventSegment(object registry, bool isSubCpu)
    {
        return ((BufferPools.AudioRegistry)registry).wJkX5tauk4(isSubCpu);
    }

    /// <summary>
    /// A null list passes the cast but then throws NullReferenceException on Count.
    /// </summary>
    internal static int GetAlertItemCount(object items)
    {
        return ((List<AlertAndEventItemModel>)items).Count;
    }

    internal static void UpdateUsageCount(int resourceType, int count)
    {
        UsageInfoHelper.UpdateUsageInfoResCount(resourceType, count);
    }

    /// <summary>
    /// workAmount is the share of the parent monitor given to the sub-task, such as 0.7 or 0.3
    /// above.
    /// </summary>
    internal static object CreateSubProgress(object progressMonitor, double workAmount)
    {
        return ((IProgressMonitor)progressMonitor).CreateSubTask(workAmount);
    }

    internal static void DisposeObject(object disposable)
    {
        ((System.IDisposable)disposable).Dispose();
    }

    internal static object ParseResourceString(object text)
    {
        return ICSharpCode.Core.StringParser.Parse((string)text);
    }

    internal static object FormatMessage(object format, object argument)
    {
        // Uses the format string's current culture overload with one argument, so only a {0}
        // placeholder is filled.
        return string.Format((string)format, argument);
    }

    internal static void ShowBuildMessage(object buildContext, object message)
    {
        ((BuildContexts.BuildContext)buildContext).PG35tanVnQ((string)message);
    }

    internal static object GetSysSegment(object services)
    {
        return ((DeviceHosting.StudioServiceContainer)services).SvEntnGY2i();
    }

    internal static void CompleteBuild(object parser)
    {
        ((Contracts.AddressParser)parser).wAf5K4Q2Dt();
    }

    internal static void AddSysSegment(object holder, object sysSeg)
    {
        ((ModelHosting.ModelHolder)holder).u1QhMwZVLA((SysSeg)sysSeg);
    }

    internal static void InitializeStatics()
    {
        Bootstrap.StartupInitializer.kLjw4iIsCLsZtxc4lksN0j();
    }

    /// <summary>
    /// Set once in the constructor after the null checks, so it is never null inside Build.
    /// </summary>
    private readonly object _resolver;
    private readonly object _loggingService;
}
