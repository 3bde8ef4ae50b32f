/*
 * Writes the build output: a main bin file from a StartSeg segment table, a splash/logo file, and
 * one device label bin file per device tag set. BuildAsync runs Build and then BuildDevice2BinFile
 * in that order, timing each step and logging any failure before passing it on. Build either fills
 * a new StartSeg through SegmentsBuilder or reuses the one held in the static StartSegs list. That
 * list is shared by all instances and holds at most one entry between builds. After writing, the
 * HMI project settings decide whether the segment is kept for the next build or the list is
 * cleared.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using BuildContexts;
using BuildErrors;
using ConfigurationLoading;
using Converters4;
using ElapsedTiming;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor;
using FenviDor.Asynchronous;
using FenviDor.Build.Common.Structs;
using FenviDor.DAL;
using FenviDor.HMI.SplashScreen.Exceptions;
using FenviDor.HMIWizard;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.Services;
using FenviDor.Project;
using FenviDor.Services;
using ICSharpCode.Core;
using SegmentWriters;
using SegmentsBuilding;
using SplashImaging;

namespace BinBuild
{
    /// <summary>
    /// Turns a BuildContext into bin files on disk, with progress reported through an
    /// IProgressMonitor.
    /// </summary>
    internal class BinFileBuilder
    {
        /// <summary>
        /// Used only to obtain the SegmentsBuilder that fills a fresh StartSeg.
        /// </summary>
        private readonly IDependencyResolver _resolver;
        private readonly ILoggingService _loggingService;
        /// <summary>
        /// Static cache of at most one StartSeg carried from one Build call to the next, across all
        /// instances. An entry is added only when the list was empty, and a reused entry is cleared
        /// after one use.
        /// </summary>
        private static readonly List<StartSeg> StartSegs = new List<StartSeg>();

        /// <exception cref="ArgumentNullException"><paramref name="resolver"/> is <see langword="null"/>.</exception>
        /// <exception cref="ArgumentNullException"><paramref name="loggingService"/> is <see langword="null"/>.</exception>
        public BinFileBuilder([NotNull] IDependencyResolver resolver,
                              [NotNull] ILoggingService loggingService)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
            _loggingService = loggingService ?? throw new ArgumentNullException(nameof(loggingService));
        }

        /// <exception cref="ArgumentNullException"><paramref name="progressMonitor"/> is <see langword="null"/>.</exception>
        public Task BuildAsync(BuildContext buildContext, string outputFileName, [NotNull] IProgressMonitor progressMonitor, bool isNeedRebuild)
        {
            // Only the monitor is checked here; it is used right away to set task names and create
            // sub-tasks.
            if (progressMonitor == null)
            {
                throw new ArgumentNullException("progressMonitor");
            }

            // The device label files are written only after the main bin build has finished
            // without throwing. An exception from Build skips them.
            return new Action(delegate
            {
                try
                {
                    using (new ElapsedTimer(_loggingService, "Build to bin file finished."))
                    {
                        Build(buildContext, outputFileName, progressMonitor, isNeedRebuild);
                    }
                    using (new ElapsedTimer(_loggingService, "Build to device bin file finished."))
                    {
                        BuildDevice2BinFile(buildContext, progressMonitor);
                    }
                }
                catch (ImportImageException hook)
                {
                    _loggingService.Error("Build failed.", hook);
                    throw hook;
                }
                catch (LocatedBuildException fsException)
                {
                    _loggingService.Error("Build failed.", fsException);
                    throw fsException;
                }
                catch (Exception ex)
                {
                    _loggingService.Error("Build failed.", ex);
                    throw;
                }
            }).Run();
        }

        /// <summary>
        /// Writes one file per device tag set into the build directory, with the file name taken
        /// from that set's DeviceId.
        /// </summary>
        private void BuildDevice2BinFile(BuildContext buildContext, IProgressMonitor progressMonitor)
        {
            var deviceTagItemDatum =
                HmiServices.ProjectService.CurrentProject.Services.DeviceTagLibraryService.GetDeviceTags().ToArray();
            var length = deviceTagItemDatum.Length;
            // With no device tags the loop does not run, so no files are written and nothing is
            // divided by zero.
            for (var itemCount = 0; itemCount < length; itemCount++)
            {

                var fileName = PathResolver.CombineWithDeviceId((string)PathResolver.NormalizePath((string)buildContext.DirectoryName), deviceTagItemDatum[itemCount].DeviceId);
                // The value passed is itemCount/length, so for 4 devices the sub-tasks get 0,
                // 0.25, 0.5 and 0.75.
                using (var subTask = progressMonitor.CreateSubTask(1.0 * itemCount / length))
                {
                    using (new ElapsedTimer(_loggingService, "Write to the bin file finished."))
                    {
                        var deviceLabelStartSeg = new DeviceLabelStartSeg();
                        SetDeviceLabelStartSeg(deviceLabelStartSeg, deviceTagItemDatum[itemCount]);
                        // FileMode.Create replaces any file left by an earlier build for the same
                        // device.
                        using (var fileStream = File.Open((string)fileName, FileMode.Create))
                        {
                            SegmentWriter.WriteDeviceLabelSegment(deviceLabelStartSeg, fileStream, subTask);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Fills the label segment with one name array and one PlcDrvItemInfo record per tag item.
        /// Each record's str_ptr is measured as a byte offset that counts the 12-byte records still
        /// ahead, from this one on, plus the UTF-8 lengths of all earlier names.
        /// </summary>
        private void SetDeviceLabelStartSeg(DeviceLabelStartSeg startSeg, IDeviceTagData tags)
        {
            const int itemInfoSize = 12;
            var tagItemsData = tags.TagItemsData.ToArray();
            var tagItemCounts = (uint)tagItemsData.Length;
            startSeg._itemNames = new char[tagItemCounts][];
            startSeg._itemsCount = (uint)tagItemsData.Length;
            startSeg._items = new PlcDrvItemInfo[tagItemCounts];
            // 设备字符串的总长度
            uint deviceDataLength = 0;
            for (var sourceIndex = 0; sourceIndex < tagItemsData.Length; ++sourceIndex)
            {
                // The name is stored as UTF-16 chars, while str_len below counts UTF-8 bytes. For
                // a name such as "é", the array holds 1 char but str_len is 2.
                startSeg._itemNames[sourceIndex] = new char[tagItemsData[sourceIndex].Name.Length
];
                for (var charIndex = 0; charIndex < tagItemsData[sourceIndex].Name.Length; ++charIndex)
                {
                    startSeg._itemNames[sourceIndex][charIndex] = tagItemsData[sourceIndex].Name[charIndex];
                }
                var itemLengthData = Encoding.UTF8.GetBytes(tagItemsData[sourceIndex].Name).Length;
                startSeg._items[sourceIndex] = new PlcDrvItemInfo
                {
                    index = (uint)sourceIndex,
                    str_len = (uint)itemLengthData,
                    str_ptr = deviceDataLength + (uint)(itemInfoSize * (startSeg._itemsCount - sourceIndex))
                };
                deviceDataLength += (uint)itemLengthData;
            }
        }

        /// <summary>
        /// Packs the product version into _version, with Build in the low 24 bits, Minor in the
        /// next 4 and Major in the top 4. Version 2.3.100 gives 0x23000064.
        /// </summary>
        private static void SetStartSegVersion(StartSeg startSeg)
        {
            var version = Fs.ProductInformation.Version;
            BitHelper.SetBits(ref startSeg._version, 0, 24, version.Build);
            BitHelper.SetBits(ref startSeg._version, 24, 4, version.Minor);
            BitHelper.SetBits(ref startSeg._version, 28, 4, version.Major);
        }

        /// <summary>
        /// When a cached StartSeg is reused, the segment table is not rebuilt and the used-variable
        /// count is not saved to settings. Only the version, the file writes and the splash file
        /// are redone.
        /// </summary>
        private void Build(BuildContext buildContext, string outputFileName, IProgressMonitor progressMonitor, bool isNeedRebuild)
        {
            var isStartSegReused = false;
            progressMonitor.TaskName = StringParser.Parse("${res:Build_BuildDataTaskName}");

            StartSeg startSeg;
            if (StartSegs.Count > 0)
            {
                startSeg = StartSegs[0];
                isStartSegReused = true;
            }
            else
            {
                startSeg = new StartSeg();
            }

            // The version is stamped on every build, including a reused segment, so the written
            // header matches the running product.
            SetStartSegVersion(startSeg);
            if (!isStartSegReused)
            {
                using (new ElapsedTimer(_loggingService, "Build the SegTab finished."))
                {
                    // A fresh segment takes 0.8 of the progress, and the write phase below takes
                    // the remaining 0.2.
                    _resolver.Resolve<SegmentsBuilder>().Build(startSeg, buildContext, progressMonitor.CreateSubTask(0.8), isNeedRebuild);
                }
            }

            buildContext.SetStatusMessage(StringParser.Parse("${res:Build.GeneratingResult}"));
            progressMonitor.TaskName = null;

            var directoryName = Path.GetDirectoryName(outputFileName);
            // Creates the output directory only when it is missing; an existing directory is left
            // as it is.
            if (!Directory.Exists(directoryName))
            {
                FileHelper.ClearOrCreateDirectory(directoryName);
            }

            progressMonitor.TaskName = StringParser.Parse("${res:Build_WriteDataTaskName}");

            // cachedDictionaryByDev maps a device id to its cached tags keyed by name.
            // variableTagPointNumberByDev maps a device id to its IoT variable entries.
            var cachedDictionaryByDev = buildContext.Services.GetTagLibraryUpdater().GetVariableTagsCache();
            var variableTagPointNumberByDev =
                IotPlatformVariableInfoDAL.GetAllIotVariableToTypeInfo(0);

            // update IsUsedVariableTags
            if (cachedDictionaryByDev.Count > 0
                && cachedDictionaryByDev.Values != null
                && cachedDictionaryByDev.Values.Count > 0)
            {
                // Counts IoT variables not found in the cache: all entries of a device missing
                // from the cache, or of a device whose cached set is null, plus single names
                // absent from a cached set.
                var variableTagLabelCount = 0;
                foreach (var deviceId in variableTagPointNumberByDev.Keys)
                {
                    if (!cachedDictionaryByDev.ContainsKey(deviceId))
                    {
                        variableTagLabelCount += variableTagPointNumberByDev[deviceId].Count;
                        continue;
                    }

                    var cachedTags = cachedDictionaryByDev[deviceId];
                    foreach (var tagsInfo in variableTagPointNumberByDev[deviceId])
                    {
                        if (cachedTags == null || !cachedTags.ContainsKey(tagsInfo.Name))
                        {
                            ++variableTagLabelCount;
                        }
                    }
                }

                // Example: cache {A: t1, t2} and IoT {A: t1, t3; B: u1} give 2 cached + t3 + u1 =
                // 4.
                FsProjectService.IsUsedVariableTags =
                    cachedDictionaryByDev.Values.Sum(x => x.Count) + variableTagLabelCount;
            }
            else
            {
                // With an empty cache, every IoT variable is counted.
                FsProjectService.IsUsedVariableTags =
                    variableTagPointNumberByDev.Values.Sum(x => x.Count);
            }

            if (!isStartSegReused)
            {
                // Skipped on reuse, so the settings keep the count stored by the build that
                // created the cached segment.
                buildContext.Services.GetProjectSettings().SetUsedVariableCount(FsProjectService.IsUsedVariableTags);
            }

            using (var subTask = progressMonitor.CreateSubTask(0.2))
            {
                //Write to bin file
                using (new ElapsedTimer(_loggingService, "Write to the bin file finished."))
                {
                    using (var stream = File.Open(outputFileName, FileMode.Create))
                    {
                        // FileMode.Create truncates any earlier output before the segment is
                        // written.
                        SegmentWriter.WriteSegmentWithProgress(startSeg, stream, subTask);
                    }
                }
                //Build the logo file
                using (new ElapsedTimer(_loggingService, "Generate the logo file finished."))
                {
                    try
                    {
                        string extraType = null;
                        // If the index is null, the comparison below is false, so extraType stays
                        // null and the splash is built without a runtime type.
                        int? currentSubCPUIndex = buildContext.CurrentSubCPUIndex;
                        var hmiInfo = FsProjectService.GetCurrentHMIInfo() as HMIProjectInfo;
                        if (hmiInfo?.HMIConfig?.SubCPUs != null
                            && hmiInfo.HMIConfig.SubCPUs.Count > currentSubCPUIndex)
                        {
                            extraType = hmiInfo.HMIConfig.SubCPUs[currentSubCPUIndex.Value].Runtime;
                        }

                        SplashBuilder.Build(buildContext.DirectoryName, ProjectConfigStore.Instance().GetSplashScreenConfig(),
                            buildContext.Services.GetHmiProjectBuilder().GetLocalDevice(), extraType);
                    }
                    catch (ImportImageException ex)
                    {
                        // Import failures are not handled here; they reach the handler in
                        // BuildAsync, which logs them.
                        throw;
                    }
                }
            }

            // A reused segment is always dropped, so the following build creates a new one. A
            // segment is also never kept unless AdjustedColor is 24 and ProjectBuildModeId is 0.
            if (isStartSegReused
                || ProjectConfigStore.Instance().GetHmiProject().AdjustedColor != 24
                || FsProjectService.ProjectBuildModeId != 0)
            {
                StartSegs.Clear();
            }
            else
            {
                var hmiConfig = (FsProjectService.GetCurrentHMIInfo() as HMIProjectInfo)?.HMIConfig;
                if (hmiConfig?.SubCPUs != null && hmiConfig.SubCPUs.Count > 0)
                {
                    // The first SubCPU's SubID is written into the kept segment before caching it.
                    // Without any SubCPUs, nothing is cached.
                    startSeg._segTab._sys._globHmiPrm._pid = (uint)hmiConfig.SubCPUs[0].SubID;
                    StartSegs.Add(startSeg);
                }
            }

            // Clears the task name so the monitor does not keep showing the write step after the
            // build ends.
            progressMonitor.TaskName = null;
        }
    }
}
