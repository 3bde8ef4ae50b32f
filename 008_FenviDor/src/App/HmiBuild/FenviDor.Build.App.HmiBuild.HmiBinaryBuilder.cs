/*
 * Builds an HMI project into binary output on a background task: the main bin file first, then one
 * file per device tag set. The main file comes from running a preparation call on the context's
 * DeviceBinBuilder, stamping the product version into a BinHeader, letting SegTabBuilder fill that
 * header and writing it with SegmentWriter. A logo step then runs with the splash screen settings.
 * Device files copy each device's tag item names into a BinTagData with computed header records.
 * Each step runs inside a LogScope, and progress is split into sub-tasks of the caller's monitor.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Asynchronous;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.DeviceTag;
using FenviDor.HMI.SplashScreen.Exceptions;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;
using FenviDor.Services;
using ICSharpCode.Core;
using SegmentWriting;

namespace App.HmiBuild
{
    internal class HmiBinaryBuilder
    {
        /// <summary>
        /// Used only to resolve a SegTabBuilder for each main bin build.
        /// </summary>
        readonly Torvoto.Infrastructure.IDependencyResolver _resolver;
        /// <summary>
        /// Shared by every LogScope in this class and by the error log for unexpected build
        /// failures.
        /// </summary>
        readonly Torvoto.Services.ILoggingService _loggingService;

        public HmiBinaryBuilder([NotNullAttribute] Torvoto.Infrastructure.IDependencyResolver resolver,
            [NotNullAttribute] Torvoto.Services.ILoggingService loggingService)
        {
            // Both dependencies are checked here, so a builder never exists without them.
            _resolver = resolver ?? throw new ArgumentNullException("resolver");
            _loggingService = loggingService ?? throw new ArgumentNullException("loggingService");
        }

        /// <summary>Builds the project.</summary>
        /// <param name="buildContext">The context containing all information about the project to build.</param>
        /// <param name="outputFileName">The name of the output file.</param>
        /// <param name="progressMonitor">Used to monitor the progess of the task. Cannot be <c>null</c>.</param>
        /// <param name="isNeedRebuild">Used to decide if need to rebuild</param>
        /// <returns>The task representing a single build operation.</returns>
        /// <exception cref="ArgumentNullException"><paramref name="progressMonitor"/> is <c>null</c></exception>
        public Task BuildAsync(ServiceHost buildContext, string outputFileName, [NotNullAttribute] IProgressMonitor progressMonitor, bool isNeedRebuild)
        {
            // Checked before the task starts, so a null monitor throws to the caller at once
            // rather than faulting the returned task.
            if (progressMonitor == null)
                throw new ArgumentNullException("progressMonitor");
            // The main bin file is written before the device bins; if it throws, no device files
            // are written.
            return FenviDor.TaskExtensions.Run(() =>
            {
                try
                {
                    // Each step is wrapped in its own LogScope, which is disposed when the step
                    // ends, whether it succeeds or throws.
                    LogScope logScope = new LogScope(_loggingService, "Build to bin file finished.");
                    try
                    {
                        BuildBinFile(buildContext, outputFileName, progressMonitor, isNeedRebuild);
                    }
                    finally
                    {
                        if (logScope != null)
                            ((IDisposable)logScope).Dispose();
                    }

                    logScope = new LogScope(_loggingService, "Build to device bin file finished.");
                    try
                    {
                        BuildDeviceBins(buildContext, progressMonitor);
                    }
                    finally
                    {
                        if (logScope != null)
                            ((IDisposable)logScope).Dispose();
                    }
                }
                catch (ImportImageException ex)
                {
                    // Image import failures pass through without the generic "Build failed." log
                    // entry.
                    throw ex;
                }
                catch (BuildFailure ex)
                {
                    // Build failures also pass through without being logged here.
                    throw ex;
                }
                catch (Exception ex)
                {
                    // Any other exception is logged once and then rethrown unchanged, so the task
                    // still faults.
                    _loggingService.Error("Build failed.", ex);
                    throw;
                }
            });
        }

        private void BuildDeviceBins(ServiceHost buildContext, IProgressMonitor progressMonitor)
        {
            // The device tags come from the current project, not from buildContext; with no tags
            // the loop does nothing.
            IDeviceTagData[] deviceTagDatas = HmiServices.ProjectService.CurrentProject.Services.DeviceTagLibraryService.GetDeviceTags().ToArray();
            int length = deviceTagDatas.Length;
            for (int index = 0; index < length; ++index)
            {
                // The output path combines a path taken from buildContext.RVHHpnqRoO with the
                // device's DeviceId, so each device gets its own file.
                FileName fileName = (FileName)PathHelper.xR1M6dhXhi(
                    (string)(PathName)PathHelper.I1PMVEQAiU((string)(PathName)buildContext.RVHHpnqRoO),
                    deviceTagDatas[index].DeviceId);
                // The value passed is the share of devices already done; with 4 devices it is 0,
                // 0.25, 0.5 and 0.75.
                IProgressMonitor subTask = progressMonitor.CreateSubTask((double)index / (double)length);
                try
                {
                    LogScope logScope = new LogScope(_loggingService, "Write to the bin file finished.");
                    try
                    {
                        BinTagData binTagData = new BinTagData();
                        FillTagData(binTagData, deviceTagDatas[index]);
                        // FileMode.Create overwrites any file left by an earlier build.
                        using (FileStream fileStream = File.Open((string)(PathName)fileName, FileMode.Create))
                            SegmentWriter.WriteSegmentFromSource(binTagData, fileStream, subTask);
                    }
                    finally
                    {
                        if (logScope != null)
                            ((IDisposable)logScope).Dispose();
                    }
                }
                finally
                {
                    if (subTask != null)
                        subTask.Dispose();
                }
            }
        }

        /// <summary>
        /// Fills tagData with one header record and one char array per tag item, in the order
        /// TagItemsData yields them.
        /// </summary>
        private void FillTagData(BinTagData tagData, IDeviceTagData deviceTagData)
        {
            IDeviceTagItemData[] deviceTagItemDatas = deviceTagData.TagItemsData.ToArray();
            uint length = (uint)deviceTagItemDatas.Length;
            tagData.KGFeaNEvIC = (uint)deviceTagItemDatas.Length;
            tagData.asse3IIc5r = new HeaderRecord[(int)length];
            tagData.n8qe7kveDU = new char[(int)length][];
            // num1 is a fixed per-record step of 12, and num2 is the running total of UTF-8 name
            // bytes written so far.
            uint num1 = 12;
            uint num2 = 0U;
            for (int index = 0; (long)index < (long)length; ++index)
            {
                ((object[])tagData.asse3IIc5r)[index] = new HeaderRecord()
                {
                    Major = (uint)index,
                    Minor = (uint)Encoding.UTF8.GetBytes(deviceTagItemDatas[index].Name).Length,
                    Build = (uint)((long)num1 * ((long)length - (long)index)) + num2
                };
                // Build is 12 times the number of records from this one to the end, plus the bytes
                // of earlier names. For names "ab" and "é" (2 UTF-8 bytes each), record 0 gets
                // Build 24 and record 1 gets 12 + 2 = 14.
                uint num3 = ((HeaderRecord)((object[])tagData.asse3IIc5r)[index]).Minor;
                num2 += num3;
                ((object[])tagData.n8qe7kveDU)[index] = new char[deviceTagItemDatas[index].Name.Length];
                for (int i = 0; i < deviceTagItemDatas[index].Name.Length; i++)
                {
                    ((char[])((object[])tagData.n8qe7kveDU)[index])[i] = deviceTagItemDatas[index].Name[i];
                }
            }
        }

        /// <summary>
        /// Packs the product version into one header field: Build at offset 0 with width 24, Minor
        /// at 24 with width 4, and Major at 28 with width 4.
        /// </summary>
        private void SetVersion(BinHeader header)
        {
            Version version = Fs.ProductInformation.Version;
            { BitHelper.SetBits(ref header.sWSiQKkDja, 0, 24, version.Build); }
            { BitHelper.SetBits(ref header.sWSiQKkDja, 24, 4, version.Minor); }
            { BitHelper.SetBits(ref header.sWSiQKkDja, 28, 4, version.Major); }
        }

        /// <summary>Builds project to XXX.bin file.</summary>
        /// <param name="buildContext">Command context.</param>
        /// <param name="outputFileName">The output file name.</param>
        /// <param name="progressMonitor">The progress monitor.</param>
        /// <param name="isNeedRebuild">Check if rebuild.</param>
        private void BuildBinFile(ServiceHost buildContext, string outputFileName, IProgressMonitor progressMonitor, bool isNeedRebuild)
        {
            // This preparation call must come before SegTabBuilder runs, because both use the same
            // buildContext.
            LogScope logScope = new LogScope(_loggingService, "Collecte fonts finished.");
            try
            {
                ((DeviceBinBuilder)buildContext.Services.GfgUr1pleU).kFvHjWhOTu(buildContext);
            }
            finally
            {
                if (logScope != null)
                    ((IDisposable)logScope).Dispose();
            }
            progressMonitor.TaskName = StringParser.Parse("${res:Build_BuildDataTaskName}");

            // The header is created and version-stamped before SegTabBuilder fills it, and it is
            // written only after that.
            BinHeader header = new BinHeader();
            SetVersion(header);
            logScope = new LogScope(_loggingService, "Build the SegTab finished.");
            try
            {
                // This step gets 0.8 of the monitor and the final write gets 0.2; isNeedRebuild is
                // passed only to SegTabBuilder.
                _resolver.Resolve<SegTabBuilder>().Build(header, buildContext, progressMonitor.CreateSubTask(0.8), isNeedRebuild);
            }
            finally
            {
                if (logScope != null)
                    ((IDisposable)logScope).Dispose();
            }
            buildContext.X7gHfho4A1(StringParser.Parse("${res:Build.GeneratingResult}"));
            // The task name is cleared and then set again below for the write phase.
            progressMonitor.TaskName = null;

            string directoryName = Path.GetDirectoryName(outputFileName);
            // The output directory is created only when it is missing, so an existing directory is
            // left as it is.
            if (!Directory.Exists(directoryName))
                FileHelper.ClearOrCreateDirectory(directoryName);
            progressMonitor.TaskName = StringParser.Parse("${res:Build_WriteDataTaskName}");

            // One sub-task covers both the bin write and the logo step and is disposed after both,
            // even if either throws.
            IProgressMonitor subTask = progressMonitor.CreateSubTask(0.2);
            try
            {
                logScope = new LogScope(_loggingService, "Write to the bin file finished.");
                try
                {
                    using (FileStream fileStream = File.Open(outputFileName, FileMode.Create))
                        SegmentWriter.WriteSegmentWithProgress(header, fileStream, subTask);
                }
                finally
                {
                    if (logScope != null)
                        ((IDisposable)logScope).Dispose();
                }

                logScope = new LogScope(_loggingService, "Generate the logo file finished.");
                try
                {
                    string runtime = null;
                    // A runtime is chosen only when the context returns a value and the HMI config
                    // lists enough sub-CPUs. A value of 1 with two SubCPUs picks
                    // SubCPUs[1].Runtime; with one SubCPU, runtime stays null.
                    if (buildContext.BFLHDc4F1L().HasValue)
                    {
                        object hmiInfo = FsProjectService.GetCurrentHMIInfo();
                        HMIConfig hmiConfig = hmiInfo == null ? null : ((HMIProjectInfo)hmiInfo).HMIConfig;
                        if (hmiConfig != null && hmiConfig.SubCPUs != null)
                        {
                            if (hmiConfig.SubCPUs.Count > buildContext.BFLHDc4F1L().Value)
                                runtime = hmiConfig.SubCPUs[buildContext.BFLHDc4F1L().Value].Runtime;
                        }
                    }
                    // The logo step takes the context's directory, the splash screen config, the
                    // local device and the chosen runtime, which may be null.
                    P4oeYRXNSPphuDvCB3b.UgAm3tXfco1u9cDaTjg.Build((DirectoryName)buildContext.RVHHpnqRoO,
                        (SplashScreenConfigModel)((IWindowBuildIdProvider)buildContext.Services.zY3UmwrIUU).SplashScreen,
                        (ILocalDevice)((IReadonlyDeviceService)buildContext.Services.Aw6UFXn5rc).GetLocalDevice(),
                        (object)runtime);
                }
                catch (ImportImageException ex)
                {
                    // Image import errors from the logo step go up to BuildAsync, which rethrows
                    // them without logging.
                    throw ex;
                }
                finally
                {
                    if (logScope != null)
                        ((IDisposable)logScope).Dispose();
                }
            }
            finally
            {
                if (subTask != null)
                    subTask.Dispose();
            }

            // Clears the task name once all writing is done, so the monitor no longer shows the
            // write phase.
            progressMonitor.TaskName = null;
        }
    }
}
