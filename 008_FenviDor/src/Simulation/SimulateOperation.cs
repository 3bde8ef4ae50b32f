/*
 * Starts a simulation of an HMI project. Simulate checks its guards, asks the user through a
 * clear-record dialog which stored data to wipe, clears and activates the output pad, and then
 * runs SimulateAsync inside a wait dialog. SimulateAsync loads the project model and device
 * configuration, recreates the runtime folders and deletes the chosen records. It then builds the
 * project and, only after a successful build, hands two XML fragments to ProjectPacker.StartGui.
 * IsSimulating is the shared flag that blocks a second run, and IsOnLine chooses both the dialog
 * title and the run mode.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using ProjectPacking;
using AsyncStateMachines;
using Caliburn.Micro;
using Converters4;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using Torvoto.Services;
using FenviDor;
using FenviDor.Asynchronous;
using FenviDor.Build;
using FenviDor.Build.Operations;
using FenviDor.Build.Views;
using FenviDor.Hmi;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Options;
using FenviDor.Hmi.Services;
using FenviDor.Options;
using FenviDor.View;
using FenviDor.Workbench;

namespace Simulation
{
    internal class SimulateOperation : ISimulateOperation
    {
        private readonly IBuildMessageService buildMessageService;

        private readonly IAsynchronousWaitDialog asynchronousWaitDialog;

        private readonly IStringParser stringParser;

        private readonly IMessageService messageService;

        private readonly IWindowManager windowManager;

        private readonly IFileSystem fileSystem;

        private readonly IBuildOptions buildOptions;

        private readonly IDependencyResolver dependencyResolver;

        /// <summary>
        /// Backing flag for IsSimulating. Every early return in Simulate sets it back to false.
        /// Once the async operation starts, only the callback given to Subscribe resets it.
        /// </summary>
        private bool isSimulating;

        /// <summary>
        /// Backing flag for IsOnLine. It is read when the dialog title is chosen and again when
        /// both XML fragments are built.
        /// </summary>
        private bool isOnLine;

        /// <summary>
        /// Only this class can change this value, because the setter is private. Callers can read
        /// it to tell whether a run is still active.
        /// </summary>
        public bool IsSimulating
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isSimulating;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            private set
            {
                isSimulating = value;
            }
        }

        /// <summary>
        /// Callers set this before calling Simulate. True gives the online title and the run mode
        /// "TruePlc"; false gives the offline title and "SimPlc".
        /// </summary>
        public bool IsOnLine
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return isOnLine;
            }

            [MethodImpl(MethodImplOptions.NoInlining)]
            set
            {
                isOnLine = value;
            }
        }

        /// <summary>
        /// Every dependency is required. A null argument throws ArgumentNullException naming that
        /// parameter, so later code never checks these fields for null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public SimulateOperation([NotNull] IBuildMessageService buildMessageService, [NotNull] IAsynchronousWaitDialog asynchronousWaitDialog, [NotNull] IStringParser stringParser, [NotNull] IMessageService messageService, [NotNull] IWindowManager windowManager, [NotNull] IFileSystem fileSystem, [NotNull] IBuildOptions buildOptions, [NotNull] IDependencyResolver dependencyResolver)
        {
            this.buildMessageService = buildMessageService ?? throw new ArgumentNullException("buildMessageService");
            this.asynchronousWaitDialog = asynchronousWaitDialog ?? throw new ArgumentNullException("asynchronousWaitDialog");
            this.stringParser = stringParser ?? throw new ArgumentNullException("stringParser");
            this.messageService = messageService ?? throw new ArgumentNullException("messageService");
            this.windowManager = windowManager ?? throw new ArgumentNullException("windowManager");
            this.fileSystem = fileSystem ?? throw new ArgumentNullException("fileSystem");
            this.buildOptions = buildOptions ?? throw new ArgumentNullException("buildOptions");
            this.dependencyResolver = dependencyResolver ?? throw new ArgumentNullException("dependencyResolver");
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Simulate(FileName projectFileName)
        {
            if (projectFileName == null)
            {
                throw new ArgumentNullException("projectFileName");
            }

            // A second call while a run is active throws before any state changes. The running
            // operation is left as it is.
            if (IsSimulating)
            {
                throw new InvalidOperationException("The last operation has not finished yet.");
            }

            // The cache loader is resolved again on each call. These two calls run before
            // IsSimulating is set, so if one of them throws, the flag stays false.
            dependencyResolver.Resolve<BuildCacheLoader>().ClearBinOnModelChange();
            dependencyResolver.Resolve<BuildCacheLoader>().UpdateBuildModeState(false);
            // From here on, every exit path must clear this flag, or all later calls to Simulate
            // will throw.
            IsSimulating = true;

            string errorMessage;
            // If CanOpenGui fails with a null errorMessage, the run stops silently and no dialog
            // is shown.
            if (!ProjectPacker.CanOpenGui(out errorMessage))
            {
                if (errorMessage != null)
                {
                    messageService.ShowError(errorMessage);
                }

                IsSimulating = false;
                return;
            }

            ClearRecordViewModel clearRecordViewModel = new ClearRecordViewModel();
            // Only an explicit true result continues. A false or null result, for example when the
            // dialog is closed, cancels the run. The choices in clearRecordViewModel are read
            // later by Clear.
            bool? dialogResult = windowManager.ShowDialog(clearRecordViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
            if (dialogResult != true)
            {
                IsSimulating = false;
                return;
            }

            // Old build messages are cleared first, so the pad shows only this run. If activating
            // the pad throws, the user sees a message and the run ends.
            buildMessageService.Clear();
            try
            {
                ProjectPacker.ActivateOutputPad(buildMessageService);
            }
            catch (Exception)
            {
                messageService.ShowMessage("激活输出Pad失败，请重新尝试。", null);
                IsSimulating = false;
                return;
            }

            string title;
            if (IsOnLine)
            {
                title = stringParser.Parse("${res:Build_OnLineSimulateDialogTitle}");
            }
            else
            {
                title = stringParser.Parse("${res:Build_OffLineSimulateDialogTitle}");
            }

            // CreateObservable wraps SimulateAsync and passes it the wait dialog's monitor and an
            // error callback. The observable is observed on the UI thread, and through
            // messageService each reported error is shown to the user. The last lambda sets
            // IsSimulating back to false.
            asynchronousWaitDialog.ShowWaitDialogForAsyncOperation(title, monitor =>
            {
                var observable = ReactiveExtensions.CreateObservable<Error>(
                    (progressMonitor, errorCallback) => SimulateAsync(progressMonitor, errorCallback, clearRecordViewModel, projectFileName),
                    monitor);
                ReactiveExtensions.Subscribe(ReactiveExtensions.ObserveOnUiThread(observable), messageService, () => IsSimulating = false);
            }, true);
        }

        /// <summary>
        /// Loads the project model from the connection file in the project's folder, then looks up
        /// the device configuration by the model's ID. Folder preparation and record clearing run
        /// before the build. Only an IOException from those two steps is caught here; it is
        /// reported through errorCallback and the run ends without building.
        /// </summary>
        private async Task SimulateAsync(IProgressMonitor progressMonitor, Action<Error> errorCallback, ClearRecordViewModel clearRecordViewModel, FileName projectFileName)
        {
            DirectoryName projectDirectory = projectFileName.GetParentDirectory();
            HMIProjectModel projectModel = HMIProjectModel.Load(HmiPathManager.GetConnectionFileName(projectDirectory));
            IHmiConfiguration hmiConfiguration = HmiServices.DeviceConfigurationService.HmiProvider.GetConfig(projectModel.ID);
            try
            {
                PrepareDirectories(projectDirectory, hmiConfiguration.USBHostCount);
                Clear(clearRecordViewModel, projectDirectory);
            }
            catch (IOException ex)
            {
                errorCallback(new Error((string)null, ex));
                return;
            }

            // The build reports its own errors through the same errorCallback, so a false result
            // just ends the run.
            bool built = await dependencyResolver.Resolve<BuildCacheLoader>().BuildProjectAsync(projectFileName, progressMonitor, errorCallback);
            if (!built)
            {
                return;
            }

            // This path is passed to the GUI as the UserPrjDat element.
            FileName userProjectFile = (FileName)PathResolver.ylU011LYD7((string)projectDirectory);
            // Both fragments get their Debug value from buildOptions.EnableSimulatorDebugModel and
            // their run mode from IsOnLine. Both are read at this moment, not when Simulate was
            // called.
            ProjectPacker.StartGui(
                BuildProjectConfig(projectDirectory, projectModel, hmiConfiguration, (string)userProjectFile, buildOptions.EnableSimulatorDebugModel, IsOnLine),
                BuildPlcDriverXml(projectDirectory, IsOnLine, buildOptions.EnableSimulatorDebugModel),
                errorCallback);
        }

        /// <summary>
        /// Creates the three folders that BuildProjectConfig passes as HmiDir, SdDir and RcpDir. It
        /// replaces the numbered USB folders and empties or creates the MemFs folder.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void PrepareDirectories(DirectoryName projectDirectory, int usbHostCount)
        {
            string projectPath = (string)projectDirectory;
            fileSystem.CreateDirectory((DirectoryName)PathResolver.Nb20GBgj9p(projectPath), stringParser);
            fileSystem.CreateDirectory((DirectoryName)PathResolver.nf00Miqm8b(projectPath), stringParser);
            fileSystem.CreateDirectory((DirectoryName)PathResolver.dYA0XiLfgL(projectPath), stringParser);

            // GetUsbXml makes this same call, so the Usb elements in the config point at exactly
            // the folders created here.
            IList<DirectoryName> usbDirectories = PathResolver.iqF0ISYvDX(projectPath, usbHostCount);
            DirectoryName usbRootDirectory = (DirectoryName)PathResolver.oV707yRAhm(projectPath);
            // Old usbN folders are removed before the new set is created. So if the host count
            // drops from 3 to 2, the leftover usb3 is gone and only usb folders from this list
            // remain.
            if (fileSystem.DirectoryExists(usbRootDirectory))
            {
                // Only entries whose folder name is exactly "usb" followed by digits, such as usb1
                // or usb12, are deleted, recursively. Anything else in that folder is kept.
                IEnumerable<DirectoryName> oldUsbDirectories = fileSystem.GetDirectories(usbRootDirectory, "*", DirectorySearchOptions.None)
                    .Where(directory => Regex.IsMatch(Path.GetFileName((string)directory), "^usb\\d+$"));
                foreach (DirectoryName directory in oldUsbDirectories)
                {
                    fileSystem.DeleteDirectory(directory, true, stringParser);
                }
            }

            foreach (DirectoryName directory in usbDirectories)
            {
                fileSystem.CreateDirectory(directory, stringParser);
            }

            // The MemFs folder starts empty on every run. The same path is passed as MemFs in both
            // XML fragments.
            DirectoryName memFsDirectory = (DirectoryName)PathResolver.g9J0k5iKvn(projectPath);
            fileSystem.ClearOrCreateDirectory(memFsDirectory, stringParser);
        }

        /// <summary>
        /// Each dialog choice is applied on its own. Existence checks skip paths that are missing,
        /// so an unused project does not fail here.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void Clear(ClearRecordViewModel clearRecordViewModel, DirectoryName projectDirectory)
        {
            string projectPath = (string)projectDirectory;
            DirectoryName dataDirectory = (DirectoryName)PathResolver.i4L0voU56L(projectPath);

            if (clearRecordViewModel.IsClearRw)
            {
                FileName rwFile = (FileName)PathResolver.wWJ0auSFGc(projectPath);
                if (fileSystem.FileExists(rwFile))
                {
                    fileSystem.Delete(rwFile, stringParser);
                }
            }

            if (clearRecordViewModel.IsClearRecipe)
            {
                DirectoryName recipeDataDirectory = (DirectoryName)PathResolver.zwP0pbLTTD(projectPath);
                if (fileSystem.DirectoryExists(recipeDataDirectory))
                {
                    fileSystem.DeleteDirectory(recipeDataDirectory, true, stringParser);
                }
            }

            // Removes the subdirectories matched by "database" under the data folder, nested
            // levels included. It is skipped when the data folder does not exist.
            if (clearRecordViewModel.IsClearHistoryData && fileSystem.DirectoryExists(dataDirectory))
            {
                fileSystem.DeleteSubDirectories(dataDirectory, stringParser, "database", DirectorySearchOptions.IncludeSubdirectories);
            }

            // Works the same way as the history data step, but matches "sr" subdirectories.
            if (clearRecordViewModel.IsClearSpecialReg && fileSystem.DirectoryExists(dataDirectory))
            {
                fileSystem.DeleteSubDirectories(dataDirectory, stringParser, "sr", DirectorySearchOptions.IncludeSubdirectories);
            }
        }

        /// <summary>
        /// Fills one flat run of XML elements with no root element, and StartGui receives it as a
        /// string. The Usb elements from GetUsbXml are spliced in between SdDir and MemFs without a
        /// wrapper. SimExitTime is always 14400, and RcpInitDir always ends with a backslash.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string BuildProjectConfig(DirectoryName projectDirectory, HMIProjectModel projectModel, IHmiConfiguration hmiConfiguration, string userProjectData, bool debug, bool isOnLine)
        {
            string projectPath = (string)projectDirectory;
            // For example, an 800x480 device whose AdjustedColor is 16 yields
            // <SysFrmBuf><XPixs>800</XPixs><YPixs>480</YPixs><ColorBits>16</ColorBits></SysFrmBuf>.
            // UICulture takes the current language code, resolved through IoC.
            return string.Format(
                "<UserPrjDat>{0}</UserPrjDat><PicResDir>{1}</PicResDir><TtfResDir>{2}</TtfResDir><SysFrmBuf><XPixs>{3}</XPixs><YPixs>{4}</YPixs><ColorBits>{5}</ColorBits></SysFrmBuf><HmiDir>{6}</HmiDir><SdDir>{7}</SdDir>{8}<MemFs>{9}</MemFs><MacroDir>{10}</MacroDir><RcpDir>{11}</RcpDir><Debug>{12}</Debug><SysFontDir>{13}</SysFontDir><UICulture>{14}</UICulture><RunMode>{15}</RunMode><PlcDrvDir>{16}</PlcDrvDir><AudResDir>{17}</AudResDir><SimRamSize>{18}</SimRamSize><SimExitTime>{19}</SimExitTime><RcpInitDir>{20}\\</RcpInitDir>",
                userProjectData,
                PathResolver.VPp0tQUdcR(projectPath),
                PathResolver.TCp0FtqBkA(projectPath),
                hmiConfiguration.PixelWidth,
                hmiConfiguration.PixelHeight,
                GetColorBits(projectModel),
                PathResolver.Nb20GBgj9p(projectPath),
                PathResolver.nf00Miqm8b(projectPath),
                GetUsbXml(projectDirectory, hmiConfiguration.USBHostCount),
                PathResolver.g9J0k5iKvn(projectPath),
                PathResolver.Trp0lv2VaN(projectPath),
                PathResolver.dYA0XiLfgL(projectPath),
                debug ? "Y" : "N",
                PathManager.FontsDirectory,
                IoC.Resolve<ICultureOptions>().CurrentLanguage.Code,
                isOnLine ? "TruePlc" : "SimPlc",
                PathResolver.jLv0edx0FQ(projectPath),
                PathResolver.pcx0D1TPXg(projectDirectory),
                hmiConfiguration.SimulateRam,
                14400,
                PathResolver.EQX0c798I9(projectDirectory));
        }

        /// <summary>
        /// Tags are numbered from 1. Two directories give
        /// &lt;Usb1Dir&gt;…&lt;/Usb1Dir&gt;&lt;Usb2Dir&gt;…&lt;/Usb2Dir&gt;. An empty list returns
        /// an empty string, so the config then has no Usb element.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static string GetUsbXml(DirectoryName projectDirectory, int usbHostCount)
        {
            StringBuilder builder = new StringBuilder();
            IList<DirectoryName> usbDirectories = PathResolver.iqF0ISYvDX((string)projectDirectory, usbHostCount);
            for (int index = 0; index < usbDirectories.Count; index++)
            {
                builder.Append("<Usb");
                builder.Append(index + 1);
                builder.Append("Dir>");
                builder.Append((string)usbDirectories[index]);
                builder.Append("</Usb");
                builder.Append(index + 1);
                builder.Append("Dir>");
            }

            return builder.ToString();
        }

        /// <summary>
        /// Repeats PlcDrvDir, RunMode, RcpDir, MemFs and Debug with the same paths and values as
        /// the project config. Note that its parameter order is (isOnLine, debug), the reverse of
        /// BuildProjectConfig.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static string BuildPlcDriverXml(DirectoryName projectDirectory, bool isOnLine, bool debug)
        {
            string projectPath = (string)projectDirectory;
            return string.Format(
                "<PlcDrvDir>{0}</PlcDrvDir><RunMode>{1}</RunMode><RcpDir>{2}</RcpDir><MemFs>{3}</MemFs><Debug>{4}</Debug>",
                PathResolver.jLv0edx0FQ(projectPath),
                isOnLine ? "TruePlc" : "SimPlc",
                PathResolver.dYA0XiLfgL(projectPath),
                PathResolver.g9J0k5iKvn(projectPath),
                debug ? "Y" : "N");
        }

        /// <summary>
        /// Only 16 or 24 is accepted. Any other value, for example 32, throws "Not supported
        /// ColorBits:32". Because this runs while StartGui's arguments are built, that happens
        /// after the build has already succeeded, and the GUI is never started.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static int GetColorBits(HMIProjectModel projectModel)
        {
            int colorBits = projectModel.AdjustedColor;
            if (colorBits == 16)
            {
                return 16;
            }

            if (colorBits == 24)
            {
                return 24;
            }

            throw new InvalidOperationException("Not supported ColorBits:" + projectModel.AdjustedColor.ToString());
        }
    }
}
