/*
 * Builds an HMI project's binary output. It writes a start segment file to the requested path,
 * then one device label file per device tag into the project's bin directory. BuildAsync runs
 * Build and then BuildSub on a background task, timing each one and logging any failure before
 * passing it on. Build keeps the finished start segment in a static cache, keyed by project
 * directory, so later builds of the same project can reuse it instead of rebuilding the segment
 * table. Build also counts the variable tags in use, stores that count on FsProjectService and
 * generates the splash screen file.
 */
using App.Segments;
using BuildContexts;
using ConfigurationCache;
using ElapsedTiming;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Build.Common;
using FenviDor.DAL;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Models.VariableTag;
using FenviDor.Hmi.Services;
using FenviDor.HMI.SplashScreen.Exceptions;
using FenviDor.Project;
using LocationState;
using PathUtilities;
using SegmentWriters;
using SplashScreenGeneration;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace HmiBinaryBuild
{
    internal class ProjectBinaryBuilder
    {
        private readonly IDependencyResolver _resolver;
        private readonly ILoggingService _loggingService;
        /// <summary>
        /// Static, so it is shared by every builder instance. Build clears it before adding a
        /// segment, so it holds at most one entry and only index 0 is ever read.
        /// </summary>
        private static List<FenviDor.Build.Common.Structs.StartSeg> OneSegTabs = new List<FenviDor.Build.Common.Structs.StartSeg>();
        /// <summary>
        /// The project directory of the cached segment. Build compares it with the current project
        /// so that a cache entry is never reused across projects.
        /// </summary>
        private static string OneSegTabsProjectDirectory;

        public ProjectBinaryBuilder([NotNull] IDependencyResolver resolver, [NotNull] ILoggingService loggingService)
        {
            _resolver = resolver ?? throw new ArgumentNullException("resolver");
            _loggingService = loggingService ?? throw new ArgumentNullException("loggingService");
        }

        public Task BuildAsync(IBuildContext buildContext, string outputFileName, [NotNull] IProgressMonitor progressMonitor, bool isNeedRebuild)
        {
            // The progress monitor is checked before the task starts, so a null one throws to the
            // caller directly. The other arguments are not checked here.
            if (progressMonitor == null)
            {
                throw new ArgumentNullException("progressMonitor");
            }
            return FenviDor.TaskExtensions.Run( () =>
            {
                try
                {
                    using (new ElapsedTimer(_loggingService, "Build to bin file finished."))
                    {
                        Build(buildContext, outputFileName, progressMonitor,isNeedRebuild);
                    }
                    using (new ElapsedTimer(_loggingService, "Build to device bin file finished."))
                    {
                        BuildSub(buildContext, progressMonitor);
                    }
                }
                catch (ImportImageException ex)
                {
                    _loggingService.Error("Build failed.", ex);
                    throw ex;
                }
                catch (LocationFrames ex)
                {
                    _loggingService.Error("Build failed.", ex);
                    throw ex;
                }
                catch (Exception ex)
                {
                    _loggingService.Error("Build failed.", ex);
                    throw;
                }
            });
        }

        /// <summary>
        /// Files are created with FileMode.Create, so an existing file for the same device is
        /// overwritten. With no device tags, nothing is written.
        /// </summary>
        private void BuildSub(IBuildContext buildContext, IProgressMonitor progressMonitor)
        {
            var devicetags = HmiServices.ProjectService.CurrentProject.Services.DeviceTagLibraryService.GetDeviceTags().ToArray();
            var subcount = devicetags.Length;
            for (int i = 0; i < subcount; i++)
            {
                Torvoto.FileName devoutputFileName = PathProvider.DeviceBinFile((string)PathProvider.BinDirectory((string)buildContext.ProjectDirectory), devicetags[i].DeviceId);
                // Each device gets a sub-task starting at its share of the progress. For example,
                // 4 tags give fractions 0, 0.25, 0.5 and 0.75.
                using (var subprogressMonitor = progressMonitor.CreateSubTask(i / (double)subcount))
                {
                    using (new ElapsedTimer(_loggingService, "Write to the bin file finished."))
                    {
                        FenviDor.Build.Common.Structs.DeviceLabelStartSeg st = new FenviDor.Build.Common.Structs.DeviceLabelStartSeg();
                        ConvertDeviceTagToDeviceLabelStartSeg(st, devicetags[i]);
                        using (var output = File.Open((string)devoutputFileName, FileMode.Create))
                        {
                            StartSegWriter.WriteDeviceLabelStartSeg(st, output, subprogressMonitor);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the label's item table and name arrays in place from the tag's items. Item indexes
        /// follow the enumeration order of TagItemsData.
        /// </summary>
        private void ConvertDeviceTagToDeviceLabelStartSeg(FenviDor.Build.Common.Structs.DeviceLabelStartSeg devicetaglabel, IDeviceTagData devicetagdata)
        {
            IDeviceTagItemData[] devicetagitemdatas = devicetagdata.TagItemsData.ToArray();

            uint itemscount = (uint)devicetagitemdatas.Length;

            devicetaglabel._itemsCount = (uint)devicetagitemdatas.Length;
            devicetaglabel._items = new FenviDor.Build.Common.Structs.PlcDrvItemInfo[itemscount];
            devicetaglabel._itemNames = new char[itemscount][];

            ulong utf8NameLen = 12;
            uint nameoffset = 0;

            for (int i = 0; i < itemscount; i++)
            {
                devicetaglabel._items[i] = new FenviDor.Build.Common.Structs.PlcDrvItemInfo
                {
                    index = (uint)i,
                    str_len = (uint)Encoding.UTF8.GetBytes(devicetagitemdatas[i].Name).Length,
		            str_ptr =  (uint)utf8NameLen * (itemscount - (uint)i) + nameoffset
                };
                nameoffset += devicetaglabel._items[i].str_len;

                // The names are stored as UTF-16 chars, so this length counts chars, while str_len
                // counts UTF-8 bytes. For "é", that is 1 char but 2 bytes.
                devicetaglabel._itemNames[i] = new char[devicetagitemdatas[i].Name.Length];
                for (int j = 0; j < devicetagitemdatas[i].Name.Length; j++)
                {
                    devicetaglabel._itemNames[i][j] = devicetagitemdatas[i].Name[j];
                }
            }
        }

        /// <summary>
        /// Packs the product version into _version. Build takes bits 0–23, Minor bits 24–27 and
        /// Major bits 28–31, so Minor and Major are limited to 4 bits each.
        /// </summary>
        private void SetVersion(FenviDor.Build.Common.Structs.StartSeg startSeg)
        {
            Version version = FenviDor.Services.Fs.ProductInformation.Version;
            Torvoto.BitHelper.SetBits(ref startSeg._version, 0, 24, version.Build);
            Torvoto.BitHelper.SetBits(ref startSeg._version, 24, 4, version.Minor);
            Torvoto.BitHelper.SetBits(ref startSeg._version, 28, 4, version.Major);
        }

        private void Build(IBuildContext buildContext,string fileName,IProgressMonitor progressMonitor,bool isNeedRebuild)
        {
            bool resbuildSegTab = false;

            progressMonitor.TaskName = ICSharpCode.Core.StringParser.Parse("${res:Build_BuildDataTaskName}");

            FenviDor.Build.Common.Structs.StartSeg startSeg = null;

            // The start segment table is cached in a static list shared by every builder; an empty
            // list, a rebuild request or a different project forces a full rebuild, otherwise the
            // cached table is reused and only its version is refreshed.
            string projectDirectory = (string)buildContext.ProjectDirectory;
            if (OneSegTabs.Count <= 0 || isNeedRebuild || OneSegTabsProjectDirectory != projectDirectory)
            {
                OneSegTabs.Clear();
                startSeg = new FenviDor.Build.Common.Structs.StartSeg();
                resbuildSegTab = true;
            }
            else
            {
                // A reused segment is the same object that was cached, so the version refresh
                // below mutates the cached entry itself.
                startSeg = OneSegTabs[0];
            }

            // The version is applied on both paths, so a reused segment still carries the current
            // product version.
            SetVersion(startSeg);

            if (resbuildSegTab)
            {
                using (new ElapsedTimer(_loggingService, "Build the SegTab finished."))
                {
                    // Only a rebuild fills the segment table. It takes 0.8 of the progress, and
                    // writing the file below takes the remaining 0.2.
                    _resolver.Resolve<StartSegmentBuilder>().Build(startSeg, buildContext, progressMonitor.CreateSubTask(0.8), isNeedRebuild);
                }
            }

            buildContext.ReportMessage(ICSharpCode.Core.StringParser.Parse("${res:Build.GeneratingResult}"));
            progressMonitor.TaskName = null;

            string outputDirectory = Path.GetDirectoryName(fileName);
            // The output directory is created only when it is missing. An existing directory is
            // left as it is.
            if (!Directory.Exists(outputDirectory))
            {
                Torvoto.FileHelper.ClearOrCreateDirectory(outputDirectory);
            }

            progressMonitor.TaskName = ICSharpCode.Core.StringParser.Parse("${res:Build_WriteDataTaskName}");

            var dic = buildContext.Services.SessionCache().GetVariableTagsCache();

            // Total tags are the cached variable tags plus the IoT platform variables not already
            // in the cache. For example, suppose the cache has id 1 with {a, b}, and the platform
            // has id 1 with {a, c} and id 2 with 3 items. Then count is 1 + 3 = 4, and the total
            // is 2 + 4 = 6.
            if (dic.Count > 0 && dic.Values != null && dic.Values.Count > 0)
            {
                var dataIDictionary = IotPlatformVariableInfoDAL.GetAllIotVariableToTypeInfo(0);

                int count = 0;
                foreach (var id in dataIDictionary.Keys)
                {
                    if (dic.ContainsKey(id))
                    {
                        var subDic = dic[id];
                        foreach (var vtItemData in dataIDictionary[id])
                        {
                            // A null sub-dictionary for an id means none of that id's platform
                            // variables are cached, so every one of them is counted.
                            if (subDic == null || !subDic.ContainsKey(vtItemData.Name))
                            {
                                count += 1;
                            }
                        }
                    }
                    else
                    {
                        count += dataIDictionary[id].Count;
                    }
                }
                FsProjectService.IsUsedVariableTags = dic.Values.Sum(x => x.Values.Count()) + count;
            }
            else
            {
                // With an empty cache, every platform variable is counted.
                var dataIDictionary = IotPlatformVariableInfoDAL.GetAllIotVariableToTypeInfo(0);

                int count = 0;
                foreach (var id in dataIDictionary.Keys)
                {
                    count += dataIDictionary[id].Count;
                }
                FsProjectService.IsUsedVariableTags = count;
            }

            if (resbuildSegTab)
            {
                // The CPU index is validated against the tag count only when the segment table was
                // rebuilt. A reused table skips this check.
                buildContext.Services.ConfigurationStore().ValidateCpuIndex(FsProjectService.IsUsedVariableTags);
            }

            using (var absStartSegProgressMonitor = progressMonitor.CreateSubTask(0.2))
            {
                using (new ElapsedTimer(_loggingService, "Write to the bin file finished."))
                {
                    using (var output = File.Open(fileName, FileMode.Create))
                    {
                        StartSegWriter.WriteStartSegWithProgress(startSeg, output, absStartSegProgressMonitor);
                    }
                }
                using (new ElapsedTimer(_loggingService, "Generate the logo file finished."))
                {
                    try
                    {
                        // The runtime name is looked up only when a sub CPU index is set and lies
                        // within the configured sub CPUs. Otherwise null is passed to the splash
                        // screen builder.
                        string hmiName = null;
                        if (buildContext.CurrentSubCPUIndex != null)
                        {
                            var hmiconfig = FsProjectService.GetCurrentHMIInfo()?.HMIConfig;
                            if (hmiconfig != null && hmiconfig.SubCPUs != null && hmiconfig.SubCPUs.Count > buildContext.CurrentSubCPUIndex)
                            {
                                hmiName = hmiconfig.SubCPUs[buildContext.CurrentSubCPUIndex.Value].Runtime;
                            }
                        }

                        SplashScreenBuilder.Build(buildContext.ProjectDirectory, ProjectConfigCache.GetInstance().GetSplashScreenConfig(), buildContext.Services.HmiProjectService().GetLocalDevice(), hmiName);
                    }
                    catch (ImportImageException ex)
                    {
                        throw ex;
                    }
                }
            }

            // The segment is cached only after a fresh rebuild with AdjustedColor 24 and build
            // mode 0. Every other case clears the cache, so the next build rebuilds from scratch.
            if (!resbuildSegTab || ProjectConfigCache.GetInstance().GetHmiProject().AdjustedColor != 24 || FsProjectService.ProjectBuildModeId != 0)
            {
                OneSegTabs.Clear();
            }
            else
            {
                var hmiconfig = FsProjectService.GetCurrentHMIInfo()?.HMIConfig;
                // Without an HMI config that has sub CPUs, nothing is added, and the cache stays
                // empty from the earlier clear.
                if (hmiconfig != null && hmiconfig.SubCPUs.Count > 0)
                {
                    // The first sub CPU's SubID is set after the file above has been written, so
                    // it only reaches files written by later builds that reuse this cached
                    // segment.
                    startSeg._segTab._sys._globHmiPrm._pid = (uint)hmiconfig.SubCPUs[0].SubID;
                    OneSegTabsProjectDirectory = projectDirectory;
                    OneSegTabs.Add(startSeg);
                }
            }

            progressMonitor.TaskName = null;
        }
    }
}
