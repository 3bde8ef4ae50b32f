/*
 * Builds a WndSeg by walking every window record, ordered by window type and then OrderId, and
 * adding one WndPrm per resolvable window to its References. Parameters for a window come from the
 * static per-CPU dictionary first, then from AudioRegistry.F7rp3hpatN().hMCX4rksfB, and otherwise
 * are created through GetOrCreateParameters from the window model held in the registry. Whether
 * buildContext.CurrentSubCPUIndex has a value picks between the main and sub dictionaries
 * throughout. GetOrCreateParameters fills those shared static dictionaries, so later builds reuse
 * entries added earlier.
 */
namespace WindowBuild
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using Torvoto;
    using Torvoto.Annotations;
    using FenviDor.DAL;
    using FenviDor.Hmi.Models.Window;
    using FenviDor.Asynchronous;
    using FenviDor.Build.Common;
    using Torvoto.Services;
    using Torvoto.Infrastructure;
    using FenviDor.Build.Common.Structs;
    using ICSharpCode.Core;
    using FenviDor.Utility;
    using BuildCache;
    using DeviceHosting;
    using FJH8jClbEd8oDJuhnLq;
    using kclB9erxn46GupLt6F9;
    using mL69E7MEsMeATMYAXv;
    using o24pM4iURMOFpWcCJW;
    using op7n7KWeyDVfm6278CH;
    using UsVn6QZlsHx0GNyXWq;

    internal class WindowSegmentBuilder 
    {
        /// <summary>
        /// Keyed by window id string and read when no sub-CPU index is set; only
        /// GetOrCreateParameters adds entries, and nothing here removes them.
        /// </summary>
        public static Dictionary<string, WndPrm> MainCpuParameters;

        /// <summary>
        /// Counterpart of MainCpuParameters, used when buildContext.CurrentSubCPUIndex has a value.
        /// </summary>
        public static Dictionary<string, WndPrm> SubCpuParameters;

        private readonly IStringParser stringParser;

        private readonly IDependencyResolver dependencyResolver;

        public WindowSegmentBuilder(
            [NotNull] IStringParser stringParser, 
            [NotNull] IDependencyResolver dependencyResolver)
        {
            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }

            this.stringParser = stringParser;
            this.dependencyResolver = dependencyResolver;
        }

        /// <summary>
        /// Checks both arguments for null before delegating, so BuildSegment can assume they are
        /// set.
        /// </summary>
        [NotNull]
        public WndSeg Build([NotNull] BuildContext buildContext, [NotNull] IProgressMonitor progressMonitor)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }

            if (progressMonitor == null)
            {
                throw new ArgumentNullException("progressMonitor");
            }

            return this.BuildSegment(buildContext, progressMonitor);
        }

        [NotNull]
        private WndSeg BuildSegment([NotNull] BuildContext buildContext, [NotNull] IProgressMonitor progressMonitor)
        {
            var windowModelStorage = (WindowBuildRegistry)buildContext.Services.GetWindowManager();
            var wndSeg = new WndSeg();
       
            // Sort key example: Basic=1, Keyboard=2, System=3, Public=4, any other type=5, so a
            // Keyboard window with OrderId 0 comes after every Basic window and before any System
            // one.
            var windowInfoList = OperationRecordDAL.GetAllWindowInfo()
                .OrderBy(t =>
                {
                    if (t.WindowType == "Basic")
                    {
                        return 1;
                    }
                    else if (t.WindowType == "System")
                    {
                        return 3;
                    }
                    else if (t.WindowType == "Keyboard")
                    {
                        return 2;
                    }
                    else if (t.WindowType == "Public")
                    {
                        return 4;
                    }
                    else
                    {
                        return 5;
                    }
                })
                .ThenBy(t => t.OrderId)
                .ToList();
           
            // Divisor for progress; an empty list skips the loop entirely, so no division by zero
            // happens.
            int countSum = windowInfoList.Count();
            double num = 0;
            foreach (var item in windowInfoList)
            {
                BuildLog.znQhaSPJ57();
                buildContext.PG35tanVnQ(this.stringParser.Format("${res:Build_BuildingMessage}", item.Name));
                // Set before the lookups because GetWindow below reads CurrentWindow; a WindowId
                // that is not in Guid format makes the Guid constructor throw.
                buildContext.CurrentWindow = new Guid(item.WindowId);

                WndPrm wndPrm;
                var subCpuIndex = buildContext.CurrentSubCPUIndex;
                // The hMCX4rksfB fallback receives subCpuIndex.HasValue, which is true in this
                // branch and false in the main-CPU branch.
                if (subCpuIndex.HasValue)
                {
                    if (WindowSegmentBuilder.SubCpuParameters.ContainsKey(item.WindowId))
                    {
                        wndPrm = WindowSegmentBuilder.SubCpuParameters[item.WindowId];
                    }
                    else
                    {
                        wndPrm = AudioRegistry.F7rp3hpatN().hMCX4rksfB(item.WindowId, subCpuIndex.HasValue);
                    }
                }
                else
                {
                    if (WindowSegmentBuilder.MainCpuParameters.ContainsKey(item.WindowId))
                    {
                        wndPrm = WindowSegmentBuilder.MainCpuParameters[item.WindowId];
                    }
                    else
                    {
                        wndPrm = AudioRegistry.F7rp3hpatN().hMCX4rksfB(item.WindowId, subCpuIndex.HasValue);
                    }
                }

                // Last resort: windows missing from the registry are logged and skipped without
                // being added to References.
                if (wndPrm == null)
                {
                    var window = (HmiWindowModel)windowModelStorage.GetWindow(buildContext.CurrentWindow);
                    if (window == null)
                    {
                        LoggingService.Error("CurrentWindow get windowItem is Null==>" + buildContext.CurrentWindow.ToString());
                        continue;
                    }

                    // Passing false sends GetOrCreateParameters straight to its creation path,
                    // which also stores the result in the per-CPU dictionary.
                    wndPrm = WindowSegmentBuilder.GetOrCreateParameters(window, buildContext, false);
                }

                wndSeg.References.Add(wndPrm);
                num = num + 1;
                // Example: with 4 windows, progress reads 0.25, 0.5, 0.75 and then 1.0.
                progressMonitor.Progress = num / countSum;
            }

            // Cleared so the context no longer points at the last window once the build ends.
            buildContext.CurrentWindow = Guid.Empty;
            return wndSeg;
        }

        static WindowSegmentBuilder()
        {
            MainCpuParameters = new Dictionary<string, WndPrm>();
            SubCpuParameters = new Dictionary<string, WndPrm>();
        }

        /// <summary>
        /// Both arguments are cast directly, so anything other than an HmiWindowModel and a
        /// BuildContext throws InvalidCastException.
        /// </summary>
        public static WndPrm GetOrCreateParameters(object window, object context, bool useCache)
        {
            var windowModel = (HmiWindowModel)window;
            var buildContext = (BuildContext)context;
            WndPrm wndPrm = null;

            var key = windowModel.UniqueId.ToString();
            // Used only as the perf-log label; the dictionary key is the plain UniqueId string.
            var str = "WndSegBuilder_5_10_" + windowModel.UniqueId.ToString();

            // The cached path runs only when useCache is true and both checker calls return false.
            if (useCache
                && !BuildCacheChecker.HasValidWindowFile(windowModel.FileName)
                && !BuildCacheChecker.IsWindowCacheStale(windowModel.UniqueId, true))
            {
                wndPrm = AudioRegistry.F7rp3hpatN().hMCX4rksfB(
                    windowModel.FileName.GetFileNameWithoutExtension(),
                    buildContext.CurrentSubCPUIndex.HasValue);
                if (wndPrm != null)
                {
                    PerfLog.AddPerfLog(str + " use cache", default(LogType));
                }
                else
                {
                    // This call uses false, so the recursion goes at most one level deep.
                    wndPrm = GetOrCreateParameters(windowModel, buildContext, false);
                }

                // An existing entry for the key is kept, not replaced.
                var cachedParameters = buildContext.CurrentSubCPUIndex.HasValue ? SubCpuParameters : MainCpuParameters;
                if (!cachedParameters.ContainsKey(key))
                {
                    cachedParameters.Add(key, wndPrm);
                }

                return wndPrm;
            }

            // The StartPerfLog and EndPerfLog calls bracket only the creation path.
            PerfLog.StartPerfLog(str, 2);
            // This call is paired with XjW5enymOv after parameter creation.
            buildContext.Services.o2InvR90k6().SRt5D7Olad(windowModel.UniqueId);
            wndPrm = (WndPrm)WindowBuildExtensions.CreateWindowParams(windowModel, buildContext, OptionsProvider.DtGi7tGTH5());

            var parameters = buildContext.CurrentSubCPUIndex.HasValue ? SubCpuParameters : MainCpuParameters;
            if (!parameters.ContainsKey(key))
            {
                parameters.Add(key, wndPrm);
            }

            // BeginInvoke queues the work on the UI dispatcher without waiting for it. The lambda
            // reads CurrentSubCPUIndex when it runs, not when it is queued. It picks the "_SubBin"
            // key suffix for sub-CPU builds.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                AudioRegistry.F7rp3hpatN().cCnXrLZDY5(
                    buildContext.CurrentSubCPUIndex.HasValue
                        ? windowModel.UniqueId.ToString() + "_SubBin"
                        : windowModel.UniqueId.ToString(),
                    wndPrm);
            }), new object[0]);

            buildContext.Services.o2InvR90k6().XjW5enymOv();
            PerfLog.EndPerfLog(str);

            return wndPrm;
        }
    }
}
