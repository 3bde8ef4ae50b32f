/*
 * Builds a window segment by walking every window record, sorted by window type and then by
 * OrderId, and adding one WndPrm per window to the segment's References. Each WndPrm comes from
 * one of two static caches, from WindowMetadataManager, or from ResolveWndPrm, which builds it
 * from the window model. Whether a sub-CPU index is set on the build context picks which cache is
 * read and filled. The build context's CurrentWindow is set before each window is resolved and
 * reset to Guid.Empty once the loop ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;

using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Build.Common;
using FenviDor.Build.Common.Structs;
using FenviDor.DAL;
using FenviDor.DBModel;
using FenviDor.Hmi.Models.Window;
using FenviDor.Utility;

using AddressMapping;
using BuildContexts;
using GraphicFactories;
using WindowBuildHelpers;
using WindowMetadata;

using ICSharpCode.Core;

namespace WindowBuild
{
    /// <summary>
    ///   窗口编译
    /// </summary>
    internal class WindowSegmentBuilder
    {
        #region 成员变量

        // ILString 接口
        private readonly IStringParser _StringParser;

        /// <summary>
        /// Cache used when the build context has no sub-CPU index; create_WindowSeg reads it by
        /// window id and ResolveWndPrm fills it by the model's UniqueId string.
        /// </summary>
        public static Dictionary<string, WndPrm> CachedPrograms;

        /// <summary>
        /// Counterpart of CachedPrograms, used when CurrentSubCPUIndex has a value.
        /// </summary>
        public static Dictionary<string, WndPrm> CachedWindows;

        private readonly IDependencyResolver m_DependencyResolver;

        #endregion

        #region 构造函数/析构函数

        [MethodImpl(MethodImplOptions.NoInlining)]
        public WindowSegmentBuilder([NotNull] IStringParser stringParser, [NotNull] IDependencyResolver dependencyResolver)
        {
            // Only stringParser is checked; dependencyResolver is stored as given, even if null.
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }

            m_DependencyResolver = dependencyResolver;
            _StringParser = stringParser;
        }

        #endregion

        #region 成员方法

        /// <summary>
        ///   创建窗口段
        /// </summary>
        /// <param name="buildContext"> buildContext </param>
        /// <param name="progressMonitor"> 监控器 </param>
        /// <returns> 返回 <see cref="WndSeg" /> </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        public WndSeg Build([NotNull] IBuildContext buildContext, [NotNull] IProgressMonitor progressMonitor)
        {
            // Both arguments are checked here, so create_WindowSeg can assume they are present.
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            if (progressMonitor == null)
            {
                throw new ArgumentNullException("progressMonitor");
            }

            return create_WindowSeg(buildContext, progressMonitor);
        }

        /// <summary>
        ///   窗口段
        /// </summary>
        /// <param name="buildContext"> buildContext </param>
        /// <param name="progressMonitor"> 监控器 </param>
        /// <returns> 返回 <see cref="WndSeg" /> </returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        [NotNull]
        private WndSeg create_WindowSeg([NotNull] IBuildContext buildContext, [NotNull] IProgressMonitor progressMonitor)
        {
            // 生成窗体段
            var wndSeg = new WndSeg();

            // 取得当前窗体
            var ws = buildContext.Services.WindowManager();

            // 建立全部的窗口段
            var lstWnd = OperationRecordDAL.GetAllWindowInfo().OrderBy(o =>
                {
                    // Sort key: Basic=1, Keyboard=2, System=3, Public=4, any other type=5; a
                    // Public window with OrderId 1 therefore follows a System window with OrderId
                    // 9.
                    switch (o.WindowType)
                    {
                        case "Basic":
                            return 1;
                        case "Keyboard":
                            return 2;
                        case "System":
                            return 3;
                        case "Public":
                            return 4;
                        default:
                            return 5;
                    }
                }).ThenBy(o => o.OrderId).ToList();

            int nTotalCount = lstWnd.Count;
            // A double, so the progress division below is not integer division: with 4 windows the
            // third gives 3/4 = 0.75, not 0.
            double nIndex = 0;
            foreach (var windowsInfo in lstWnd)
            {
                AddressMapper.EnsureProjectOpen();

                buildContext.ReportMessage(_StringParser.Format(@"${res:Build_BuildingMessage}", new object[] { windowsInfo.Name }));

                // 窗体构建时需要更改当前的窗体,否则按钮等构建命令将构建在当前Active窗口上.
                buildContext.CurrentWindow = new Guid(windowsInfo.WindowId);

                // An entry already in the chosen cache is reused, and only on a miss is stored
                // metadata loaded.
                WndPrm wndPrm = null;
                var subCpuIndex = buildContext.CurrentSubCPUIndex;
                if (subCpuIndex.HasValue)
                {
                    if (CachedWindows.ContainsKey(windowsInfo.WindowId))
                    {
                        wndPrm = CachedWindows[windowsInfo.WindowId];
                    }
                    else
                    {
                        wndPrm = WindowMetadataManager.GetInstance().LoadWndPrm(windowsInfo.WindowId, subCpuIndex.HasValue);
                    }
                }
                else
                {
                    if (CachedPrograms.ContainsKey(windowsInfo.WindowId))
                    {
                        wndPrm = CachedPrograms[windowsInfo.WindowId];
                    }
                    else
                    {
                        wndPrm = WindowMetadataManager.GetInstance().LoadWndPrm(windowsInfo.WindowId, subCpuIndex.HasValue);
                    }
                }

                // If neither the cache nor stored metadata gives a result, the params are built
                // from the live window model found via CurrentWindow, with useMetadata false so no
                // metadata load is tried again.
                if (wndPrm == null)
                {
                    var windowModel = ws.GetWindow(buildContext.CurrentWindow);
                    if (windowModel != null)
                    {
                        wndPrm = ResolveWndPrm(windowModel, buildContext, false);
                    }
                    else
                    {
                        LoggingService.Error(@"CurrentWindow get windowItem is Null==>" + buildContext.CurrentWindow);
                        // A window with no model adds no reference and does not advance nIndex.
                        continue;
                    }
                }

                wndSeg.References.Add(wndPrm);
                nIndex++;
                progressMonitor.Progress = nIndex / nTotalCount;
            }

            // Clears the current window so it no longer points at the last window processed.
            buildContext.CurrentWindow = Guid.Empty;
            return wndSeg;
        }

        /// <summary>
        /// Takes plain objects and casts them, so a window that is not an HmiWindowModel or a
        /// context that is not an IBuildContext throws InvalidCastException. Returns stored
        /// metadata when allowed and unchanged; otherwise it builds the params, caches them and
        /// queues a save.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static WndPrm ResolveWndPrm(object window, object context, bool useMetadata)
        {
            var buildContext = (IBuildContext)context;
            var windowModel = (HmiWindowModel)window;

            WndPrm wndPrm = null;
            var key = windowModel.UniqueId.ToString();
            // Label for the PerfLog entries, unique per window through its UniqueId.
            var str = @"WndSegBuilder_5_10_" + key;

            // Because && short-circuits, the change detectors are consulted only when useMetadata
            // is true; stored params are loaded only if the file's metadata has not changed and
            // the window needs no rebuild.
            if (useMetadata
                && !BuildMetadataChanges.ProjectChangeDetector.IsMetadataChanged(windowModel.FileName)
                && !BuildMetadataChanges.ProjectChangeDetector.ShouldRebuildWindow(windowModel.UniqueId, true))
            {
                wndPrm = WindowMetadataManager.GetInstance().LoadWndPrm(windowModel.FileName.GetFileNameWithoutExtension(), buildContext.CurrentSubCPUIndex.HasValue);
            }

            if (wndPrm != null)
            {
                PerfLog.AddPerfLog(str + " use cache", LogType.PerfLog);
                // An existing cache entry is kept and not replaced by the newer value.
                var cache = buildContext.CurrentSubCPUIndex.HasValue ? CachedWindows : CachedPrograms;
                if (!cache.ContainsKey(key))
                {
                    cache.Add(key, wndPrm);
                }

                return wndPrm;
            }

            PerfLog.StartPerfLog(str, 2);
            // History for this window is removed before its params are built.
            buildContext.Services.ProjectLoader().RemoveHistory(windowModel.UniqueId);
            wndPrm = WindowBuildExtensions.BuildWindowParams(windowModel, buildContext, GraphicElementFactory.GetInstance());

            var buildCache = buildContext.CurrentSubCPUIndex.HasValue ? CachedWindows : CachedPrograms;
            if (!buildCache.ContainsKey(key))
            {
                buildCache.Add(key, wndPrm);
            }

            // The save is queued on the WPF application dispatcher with BeginInvoke, so this
            // method returns before it runs; the lambda reads CurrentSubCPUIndex when it executes,
            // and the "_SubBin" suffix keeps sub-CPU output apart from the plain UniqueId key.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                new Action(() => WindowMetadataManager.GetInstance().SaveWndPrm(
                    buildContext.CurrentSubCPUIndex.HasValue ? windowModel.UniqueId.ToString() + "_SubBin" : windowModel.UniqueId.ToString(),
                    wndPrm)),
                new object[0]);

            // ProjectLoader state is cleared after each fresh build, before the timing entry is
            // closed.
            buildContext.Services.ProjectLoader().ClearAll();
            PerfLog.EndPerfLog(str);

            return wndPrm;
        }

        /// <summary>
        ///   预编译初始化
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static WindowSegmentBuilder()
        {
            // Both caches are created once and shared by every instance and build; nothing in this
            // class empties them.
            CachedPrograms = new Dictionary<string, WndPrm>();
            CachedWindows = new Dictionary<string, WndPrm>();
        }

        #endregion
    }
}
