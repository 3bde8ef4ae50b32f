/*
 * Runs a simulation of an HMI project from a project file and hands the simulator its startup
 * settings. Simulate checks for re-entry, asks the packer whether the GUI may open, shows a dialog
 * asking which records to clear, and activates the output pad. It then starts SimulateAsync behind
 * a wait dialog. SimulateAsync prepares the disk folders, deletes the chosen records, builds the
 * project, and sends two tag strings to ProjectPacker.StartGui. IsSimulating is the shared flag
 * that blocks a second run; every exit path resets it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using AsyncStateMachines;
using ProjectPacking;
using Caliburn.Micro;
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
using PathUtilities;

namespace BuildSimulation
{
    /// <summary>
    /// Runs one simulation at a time. IsOnLine picks between a real PLC ("TruePlc") and a simulated
    /// one ("SimPlc"), both in the dialog title and in the RunMode tag passed to the simulator.
    /// </summary>
    internal class SimulationOperation : ISimulateOperation
    {
        [NotNull]
        private readonly IBuildMessageService buildMessageService;
        [NotNull]
        private readonly IAsynchronousWaitDialog asynchronousWaitDialog;
        [NotNull]
        private readonly IStringParser stringParser;
        [NotNull]
        private readonly IMessageService messageService;
        [NotNull]
        private readonly IWindowManager windowManager;
        [NotNull]
        private readonly IFileSystem fileSystem;
        [NotNull]
        private readonly IBuildOptions buildOptions;
        [NotNull]
        private readonly IDependencyResolver dependencyResolver;

        /// <summary>
        /// Set to true once Simulate passes its pre-checks. It goes back to false on each early
        /// return, or in the completion callback once the asynchronous run ends.
        /// </summary>
        private bool isSimulating;

        public bool IsSimulating
        {
            get { return this.isSimulating; }
            private set { this.isSimulating = value; }
        }

        /// <summary>
        /// Read only when a run starts, so changing it while a simulation is running does not
        /// affect that run.
        /// </summary>
        private bool isOnLine;

        public bool IsOnLine
        {
            get { return this.isOnLine; }
            set { this.isOnLine = value; }
        }

        /// <summary>
        /// Every dependency is required, and a null one throws ArgumentNullException before any
        /// field is assigned.
        /// </summary>
        public SimulationOperation([NotNull] IBuildMessageService buildMessageService,
                                   [NotNull] IAsynchronousWaitDialog asynchronousWaitDialog,
                                   [NotNull] IStringParser stringParser,
                                   [NotNull] IMessageService messageService,
                                   [NotNull] IWindowManager windowManager,
                                   [NotNull] IFileSystem fileSystem,
                                   [NotNull] IBuildOptions buildOptions,
                                   [NotNull] IDependencyResolver dependencyResolver)
        {
            if (buildMessageService == null)
                throw new ArgumentNullException("buildMessageService");

            if (asynchronousWaitDialog == null)
                throw new ArgumentNullException("asynchronousWaitDialog");

            if (stringParser == null)
                throw new ArgumentNullException("stringParser");

            if (messageService == null)
                throw new ArgumentNullException("messageService");

            if (windowManager == null)
                throw new ArgumentNullException("windowManager");

            if (fileSystem == null)
                throw new ArgumentNullException("fileSystem");

            if (buildOptions == null)
                throw new ArgumentNullException("buildOptions");

            if (dependencyResolver == null)
                throw new ArgumentNullException("dependencyResolver");

            this.buildMessageService = buildMessageService;
            this.asynchronousWaitDialog = asynchronousWaitDialog;
            this.stringParser = stringParser;
            this.messageService = messageService;
            this.windowManager = windowManager;
            this.fileSystem = fileSystem;
            this.buildOptions = buildOptions;
            this.dependencyResolver = dependencyResolver;
        }

        /// <summary>
        /// Returns as soon as the wait dialog has been started. The actual build and launch
        /// continue in SimulateAsync, and IsSimulating stays true until that run completes.
        /// </summary>
        public void Simulate(FileName projectFileName)
        {
            if (projectFileName == null)
                throw new ArgumentNullException("projectFileName");

            // Guards against a second call while the previous asynchronous run has not yet cleared
            // the flag.
            if (this.IsSimulating)
                throw new InvalidOperationException("The last operation has not finished yet.");

            // These two cache calls run before the guard flag is set. They still happen if a later
            // check cancels the run.
            this.dependencyResolver.Resolve<BuildCacheLoader>().ClearBinOnModelChange();
            this.dependencyResolver.Resolve<BuildCacheLoader>().UpdateBuildModeState(false);

            this.IsSimulating = true;

            #region Pre Operation
            // If the packer refuses but gives no error text, the run stops without telling the
            // user.
            var message = ProjectPacker.CanOpenGui(out string errorMessage);
            if (message == false)
            {
                if (errorMessage != null)
                    this.messageService.ShowError(errorMessage);
                this.IsSimulating = false;
                return;
            }
            #endregion

            var clearRecordViewModel = new ClearRecordViewModel();
            // Anything other than true, such as cancelling or closing the dialog, aborts the run.
            // The view model is kept so SimulateAsync can read the user's clear choices.
            var showDialogResult = this.windowManager.ShowDialog(clearRecordViewModel, settings: WindowManagerSettings.DefaultShowDialogSettings);
            if (showDialogResult != true)
            {
                this.IsSimulating = false;
                return;
            }

            this.buildMessageService.Clear();

            // If activating the output pad throws, a retry message is shown and the run is
            // abandoned. IsSimulating is reset so the user can try again.
            try
            {
                ProjectPacker.ActivateOutputPad(this.buildMessageService);
            }
            catch (Exception)
            {
                this.messageService.ShowMessage("激活输出Pad失败，请重新尝试。", null);
                this.IsSimulating = false;
                return;
            }

            // The resource key chosen here depends on IsOnLine, so online and offline runs show
            // different wait-dialog titles.
            var simulateTitle = this.stringParser.Parse(this.IsOnLine ?
                                                                "${res:Build_OnLineSimulateDialogTitle}" :
                                                                "${res:Build_OffLineSimulateDialogTitle}");
            // SimulateAsync reports failures through errorCallback instead of throwing. The
            // results are observed on the UI thread, and the completion action clears
            // IsSimulating.
            this.asynchronousWaitDialog.ShowWaitDialogForAsyncOperation(simulateTitle, monitor =>
                ReactiveExtensions.CreateObservable<Error>((progressMonitor, errorCallback) => this.SimulateAsync(progressMonitor, errorCallback, clearRecordViewModel, projectFileName), monitor)
                                  .ObserveOnUiThread()
                                  .Subscribe(this.messageService, () =>
                                  {
                                      this.IsSimulating = false;
                                  }), true);
        }

        /// <summary>
        /// The directory steps must finish before the build. The GUI is started only when
        /// BuildProjectAsync returns true.
        /// </summary>
        private async Task SimulateAsync(IProgressMonitor progressMonitor, Action<Error> errorCallback, ClearRecordViewModel clearRecordViewModel, FileName projectFileName)
        {
            var projectDirectory = projectFileName.GetParentDirectory();

            // Loads the project model from the connection file in the project folder. Its ID then
            // selects the device configuration, which supplies screen size, USB host count and
            // simulated RAM.
            var hmiProject = HMIProjectModel.Load(HmiPathManager.GetConnectionFileName(projectDirectory));

            var hmiConfiguration = HmiServices.DeviceConfigurationService.HmiProvider.GetConfig(hmiProject.ID);

            // Only IOException is caught here. The failure goes to errorCallback and nothing is
            // built, so a half-prepared folder never reaches the simulator.
            try
            {
                this.CreateRequiredDirectories(projectDirectory, hmiConfiguration.USBHostCount);

                this.Clear(clearRecordViewModel, projectDirectory);
            }
            catch (IOException exception)
            {
                errorCallback(new Error(null, exception));
                return;
            }

            // If the build reports failure it has already been given errorCallback. In that case
            // neither string is built and the simulator is not launched.
            if (await this.dependencyResolver.Resolve<BuildCacheLoader>().BuildProjectAsync(projectFileName, progressMonitor, errorCallback))
            {
                var projectDataFile = PathProvider.HmiFirmwareFile((string)projectDirectory);
                var content = Build(projectDirectory,
                                    hmiProject,
                                    hmiConfiguration,
                                    (string)projectDataFile,
                                    this.buildOptions.EnableSimulatorDebugModel,
                                    this.IsOnLine);
                // This shorter string repeats the driver, run mode, recipe, RAM disk and debug
                // values from Build. For the same inputs the two strings carry the same values for
                // those tags.
                var connectedContent = GetContent(projectDirectory, this.IsOnLine, this.buildOptions.EnableSimulatorDebugModel);
                ProjectPacker.StartGui(content, connectedContent, errorCallback);
            }
        }

        private string Build(DirectoryName projectDirectory,
                             HMIProjectModel hmiProject,
                             IHmiConfiguration hmiConfiguration,
                             string projectDataFile,
                             bool enableProjectDebugMode,
                             bool isOnLine)
        {
            // The string is a run of tags with no root element. Slot {8} has no wrapper because
            // BuildUsbInfo writes its own Usb tags, and it is empty when there are no USB folders.
            // Debug is "Y" or "N", RunMode is "TruePlc" or "SimPlc", and SimExitTime is always
            // 14400. RcpInitDir gets a trailing backslash. AdjustColor may throw
            // InvalidOperationException here, and SimulateAsync does not catch it.
            return string.Format("<UserPrjDat>{0}</UserPrjDat>"
                     + "<PicResDir>{1}</PicResDir>"
                     + "<TtfResDir>{2}</TtfResDir>"
                     + "<SysFrmBuf><XPixs>{3}</XPixs><YPixs>{4}</YPixs><ColorBits>{5}</ColorBits></SysFrmBuf>"
                     + "<HmiDir>{6}</HmiDir>"
                     + "<SdDir>{7}</SdDir>"
                     + "{8}"
                     + "<MemFs>{9}</MemFs>"
                     + "<MacroDir>{10}</MacroDir>"
                     + "<RcpDir>{11}</RcpDir>"
                     + "<Debug>{12}</Debug>"
                     + "<SysFontDir>{13}</SysFontDir>"
                     + "<UICulture>{14}</UICulture>"
                     + "<RunMode>{15}</RunMode>"
                     + "<PlcDrvDir>{16}</PlcDrvDir>"
                     + "<AudResDir>{17}</AudResDir>"
                     + "<SimRamSize>{18}</SimRamSize>"
                     + "<SimExitTime>{19}</SimExitTime>"
                     + "<RcpInitDir>{20}\\</RcpInitDir>",
                     projectDataFile,
                     PathProvider.ImagesDirectory((string)projectDirectory),
                     PathProvider.DirectoryFromPath((string)projectDirectory),
                     hmiConfiguration.PixelWidth,
                     hmiConfiguration.PixelHeight,
                     AdjustColor(hmiProject),
                     PathProvider.HmiDiskDirectory((string)projectDirectory),
                     PathProvider.SdDiskDirectory((string)projectDirectory),
                     BuildUsbInfo(projectDirectory, hmiConfiguration.USBHostCount),
                     PathProvider.RamDiskDirectory((string)projectDirectory),
                     PathProvider.MacroDirectory((string)projectDirectory),
                     PathProvider.RecipeDirectory((string)projectDirectory),
                     enableProjectDebugMode ? "Y" : "N",
                     PathManager.FontsDirectory,
                     IoC.Resolve<ICultureOptions>().CurrentLanguage.Code,
                     isOnLine ? "TruePlc" : "SimPlc",
                     PathProvider.DeviceDirectory((string)projectDirectory),
                     PathProvider.AudioDirectory(projectDirectory),
                     hmiConfiguration.SimulateRam,
                     14400,
                     PathProvider.FilesDirectory(projectDirectory));
        }

        /// <summary>生成连接方式文件的内容</summary>
        /// <param name="projectDirectory">工程目录</param>
        /// <param name="isOnLine">在线仿真则为true，离线则为false</param>
        /// <param name="enableProjectDebugMode">是否为调试仿真</param>
        internal static string GetContent(DirectoryName projectDirectory, bool isOnLine, bool enableProjectDebugMode)
        {
            // Uses the same PathProvider calls and Y/N and TruePlc/SimPlc mappings as Build, so
            // the values match the corresponding tags in the full settings string.
            var message = string.Format(
                "<PlcDrvDir>{0}</PlcDrvDir>"
                + "<RunMode>{1}</RunMode>"
                + "<RcpDir>{2}</RcpDir>"
                + "<MemFs>{3}</MemFs>"
                + "<Debug>{4}</Debug>",
                PathProvider.DeviceDirectory((string)projectDirectory),
                isOnLine ? "TruePlc" : "SimPlc",
                PathProvider.RecipeDirectory((string)projectDirectory),
                PathProvider.RamDiskDirectory((string)projectDirectory),
                enableProjectDebugMode ? "Y" : "N");
            return message;
        }

        /// <summary>
        /// Accepts only 16 or 24 colour bits. A project reporting 32, for example, throws with that
        /// value in the message instead of passing it to the simulator.
        /// </summary>
        private static int AdjustColor(HMIProjectModel hmiProject)
        {
            var colorBit = hmiProject.AdjustedColor;
            if (colorBit != 16 && colorBit != 24) {
                throw new InvalidOperationException("Not supported ColorBits:" + hmiProject.AdjustedColor);
            }

            return colorBit;
        }

        private static string BuildUsbInfo(DirectoryName projectDirectory, int usbCount)
        {
            var builder = new StringBuilder();
            var usbDirs = PathProvider.UsbDirectories((string)projectDirectory, usbCount);

            // Tags are numbered from 1. If UsbDirectories returns two paths A and B, the output is
            // "<Usb1Dir>A</Usb1Dir><Usb2Dir>B</Usb2Dir>".
            for (int i = 0; i < usbDirs.Count; i++) {
                builder.Append("<Usb");
                builder.Append(i + 1);
                builder.Append("Dir>");
                builder.Append((string)usbDirs[i]);
                builder.Append("</Usb");
                builder.Append(i + 1);
                builder.Append("Dir>");
            }

            return builder.ToString();
        }

        /// <summary>
        /// Builds the disk layout the simulator expects. The HMI disk, SD disk and recipe folders
        /// are created, the USB folders are rebuilt, and the RAM disk is emptied.
        /// </summary>
        private void CreateRequiredDirectories(DirectoryName projectDirectory, int usbCount)
        {
            fileSystem.CreateDirectory(PathProvider.HmiDiskDirectory((string)projectDirectory), stringParser);
            fileSystem.CreateDirectory(PathProvider.SdDiskDirectory((string)projectDirectory), stringParser);
            fileSystem.CreateDirectory(PathProvider.RecipeDirectory((string)projectDirectory), stringParser);

            // The target USB folder list is computed first. The existing ones are removed below
            // before these are created, so folders left from a larger USB count do not survive.
            var directories = PathProvider.UsbDirectories((string)projectDirectory, usbCount);
            var diskDirectory = PathProvider.DiskDirectory((string)projectDirectory);
            if (fileSystem.DirectoryExists(diskDirectory)) {
                // Matches names such as "usb1" or "usb12" exactly. "usb", "usbA" or "myusb1" do
                // not match, and because the match is case-sensitive, "USB1" is kept.
                string usbRegexPattern = @"^usb\d+$";
                var usbDirs = fileSystem.GetDirectories(diskDirectory, "*", DirectorySearchOptions.None).Where(directory => Regex.IsMatch(Path.GetFileName((string)directory), usbRegexPattern));
                foreach (var usbDir in usbDirs) {
                    // Each matching folder is deleted recursively, so any files inside the
                    // simulated USB drives are lost on every run.
                    fileSystem.DeleteDirectory(usbDir, true, stringParser);
                }
            }

            // Recreates one empty folder for each path from UsbDirectories.
            foreach (var directory in directories) {
                fileSystem.CreateDirectory(directory, stringParser);
            }

            // The RAM disk is emptied on every run regardless of the clear dialog, so its contents
            // never carry over between simulations.
            fileSystem.ClearOrCreateDirectory(PathProvider.RamDiskDirectory((string)projectDirectory), stringParser);
        }

        /// <summary>
        /// Each checkbox in the clear dialog acts on its own, and any combination, including none,
        /// is allowed. Existence is checked before each delete, so missing files or folders are
        /// skipped quietly.
        /// </summary>
        private void Clear(ClearRecordViewModel clearRecordViewModel, DirectoryName projectDirectory)
        {
            // History data and special registers both live under this temp folder, in subfolders
            // named "database" and "sr".
            var databaseDir = PathProvider.TempDirectory((string)projectDirectory);

            // Removes only the single recipe data file. The recipes folder is handled separately
            // by IsClearRecipe.
            if (clearRecordViewModel.IsClearRw) {
                var rwRootFileName = PathProvider.RecipeDataFile((string)projectDirectory);
                if (fileSystem.FileExists(rwRootFileName)) {
                    fileSystem.Delete(rwRootFileName, stringParser);
                }
            }

            // Deletes the whole recipes folder and its contents.
            if (clearRecordViewModel.IsClearRecipe) {
                var recipeSubDir = PathProvider.RecipesDirectory((string)projectDirectory);
                if (fileSystem.DirectoryExists(recipeSubDir)) {
                    fileSystem.DeleteDirectory(recipeSubDir, true, stringParser);
                }
            }

            // Deletes the "database" subfolders found under the temp folder, searching nested
            // folders too.
            if (clearRecordViewModel.IsClearHistoryData) {
                if (fileSystem.DirectoryExists(databaseDir)) {
                    fileSystem.DeleteSubDirectories(databaseDir, stringParser, "database", DirectorySearchOptions.IncludeSubdirectories);
                }
            }

            // Same search as the history step, but it deletes the "sr" subfolders, so the two
            // flags clear separate data.
            if (clearRecordViewModel.IsClearSpecialReg) {
                if (fileSystem.DirectoryExists(databaseDir)) {
                    fileSystem.DeleteSubDirectories(databaseDir, stringParser, "sr", DirectorySearchOptions.IncludeSubdirectories);
                }
            }
        }
    }
}
