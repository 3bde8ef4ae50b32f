using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Xml.Linq;
using Caliburn.Micro;
using Torvoto;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor;
using FenviDor.Asynchronous;
using FenviDor.Build;
using FenviDor.Build.Operations;
using FenviDor.Build.Views;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Controls.OpenFileFoder;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Options;
using FenviDor.Project;
using FenviDor.Utility;
using FenviDor.View;
using FenviDor.Workbench;
using Microsoft.Win32;
using AsyncStateMachines;
using PackageInitialization;
using PathUtilities;
using ProjectDecompiling;
using ProjectPacking;

using Fs = FenviDor.Services.Fs;

namespace Packaging
{
    internal class PackageOperation : IPackageOperation
    {
		private readonly IBuildMessageService _buildMessageService;
		private readonly IDependencyResolver _dependencyResolver;
		private readonly IAsynchronousWaitDialog _asynchronousWaitDialog;
		private readonly IStringParser _stringParser;
		private readonly IMessageService _messageService;
		private readonly IWindowManager _windowManager;
		private readonly IFileSystem _fileSystem;
		private readonly ICultureOptions _cultureOptions;

		/// <summary>
		/// Set to true at the start of each Package run and to false by PackageAsync when the build
		/// fails; the completion handler in Package reads it to decide whether to show the finish
		/// dialog.
		/// </summary>
		private bool _buildSucceeded;
		/// <summary>
		/// Static, so it is shared by every instance; CreateFpgInfo clears it,
		/// GetFileTotalSizeAndCountForDir fills it, and the same list object is then stored in the
		/// serialized info.
		/// </summary>
		private static readonly List<ModuleInfo> _otherFiles = new List<ModuleInfo>();
		/// <summary>
		/// Both are set by CreateFpgInfo before the recursive walk, which uses them to skip runtime
		/// files and to turn full paths into paths relative to the staging folder.
		/// </summary>
		private string _runtimeDirectory;
		private string _rootPrefix;
		
		/// <summary>
		/// True from just after the build-mode check until the wait dialog completes, the
		/// observable reports an exception, or an early return resets it.
		/// </summary>
		bool _isPackaging;
		public bool IsPackaging
		{
			get { return _isPackaging; }
			private set { _isPackaging = value; }
		}
		
        public PackageOperation([NotNull] IBuildMessageService buildMessageService, [NotNull] IDependencyResolver dependencyResolver,
            [NotNull] IAsynchronousWaitDialog asynchronousWaitDialog,
            [NotNull] IStringParser stringParser, [NotNull] IMessageService messageService, [NotNull] IWindowManager windowManager,
			[NotNull] IFileSystem fileSystem, [NotNull] ICultureOptions cultureOptions)
        {
            // Every dependency is required; a null one fails at construction rather than later in
            // the middle of a packaging run.
            if (buildMessageService == null) {throw new ArgumentNullException("buildMessageService");}
            if (dependencyResolver == null) {throw new ArgumentNullException("dependencyResolver");}
            if (asynchronousWaitDialog == null) {throw new ArgumentNullException("asynchronousWaitDialog");}
            if (stringParser == null) {throw new ArgumentNullException("stringParser");}
            if (messageService == null) {throw new ArgumentNullException("messageService");}
            if (windowManager == null) {throw new ArgumentNullException("windowManager");}
			if (fileSystem == null) { throw new ArgumentNullException("fileSystem"); }
			if (cultureOptions == null) { throw new ArgumentNullException("cultureOptions"); }
            
            _buildMessageService = buildMessageService;
            _dependencyResolver = dependencyResolver;
            _asynchronousWaitDialog = asynchronousWaitDialog;
            _stringParser = stringParser;
            _messageService = messageService;
            _windowManager = windowManager;
			_fileSystem = fileSystem;
			_cultureOptions = cultureOptions;

			// Starts optimistic so the finish dialog logic only needs a failed build to flip it.
			_buildSucceeded = true;
			_runtimeDirectory = string.Empty;
			_rootPrefix = string.Empty;
        }
		
		/// <summary>
		/// Returns without setting IsPackaging when the build mode cannot be resolved; every later
		/// early return resets IsPackaging to false before leaving.
		/// </summary>
		public void Package(FileName projectFileName)
		{
			if(projectFileName == null) {throw new ArgumentNullException("projectFileName");}

			var productInformation = Fs.ProductInformation.Current;
			// For this one OEM name the build mode is set directly with false instead of being
			// resolved, so the resolve step cannot cancel the run.
			if (productInformation.OemName == "307")
			{
				_dependencyResolver.Resolve<BuildCacheLoader>().UpdateBuildModeState(false);
			}
			else if (!_dependencyResolver.Resolve<BuildCacheLoader>().ResolveBuildMode())
			{
				return;
			}
			// Runs before the options dialog, so it happens even if the user then cancels.
			_dependencyResolver.Resolve<BuildCacheLoader>().ClearBinOnModelChange();

			IsPackaging = true;

			// The dialog edits a model whose FolderPath, FileName and PackageRule are read later
			// by CopyFiles, TarPackage and the finish dialog.
			PackageToDiskViewModel viewModel = new PackageToDiskViewModel(PackageFileInfo.Create());
			_windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
			if (viewModel.DialogResult != true)
			{
				IsPackaging = false;
				return;
			}

			// Clears old build output so that the messages from this run start on an empty pad.
			_buildMessageService.Clear();
			try
			{
				// If the output pad cannot be activated, the user is shown a message asking to try
				// again and nothing is built.
				ProjectPacker.ActivateOutputPad(_buildMessageService);
			} catch (Exception)
			{
				_messageService.ShowMessage("激活输出Pad失败，请重新尝试。", null);
				IsPackaging = false;
				return;
			}

			// Local flags captured by the lambdas below: hasErrors records any error reported
			// during this run, and _buildSucceeded is reset because a previous run may have left
			// it false.
			bool hasErrors = false;
			_buildSucceeded = true;

			// PackageAsync is wrapped in an observable whose error callback emits Error items;
			// they are observed on the UI thread so the message boxes and dialogs below run there.
			_asynchronousWaitDialog.ShowWaitDialogForAsyncOperation(_stringParser.Parse("${res:Build_PackageDialogTitle}"),
				(monitor) => ReactiveExtensions.Subscribe(
					ReactiveExtensions.ObserveOnUiThread(
						ReactiveExtensions.CreateObservable<Error>(
							(subMonitor, action) => PackageAsync(projectFileName, viewModel, subMonitor, action), monitor)),
					(error) => {
						// Any reported error, even one that does not stop the pipeline, suppresses
						// the finish dialog.
						hasErrors = true;
						if (error.Exception != null)
						{
							_messageService.ShowHandledException(error.Exception, error.Message);
						}
						else
						{
							_messageService.ShowError(error.Message);
						}
					},
					(ex) => { IsPackaging = false; _messageService.ShowException(ex, null); },
					() => {
						// The folder dialog opens on the chosen output folder only when no error
						// was reported and the build step did not fail.
						if (!hasErrors && _buildSucceeded)
						{
							var openFolderViewModel = new OpenFileFoderViewModel(viewModel.Model.FolderPath, _stringParser.Parse("${res:Build.PackageToDisk.Finish}"));
							_windowManager.ShowDialog(openFolderViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
						}
						// Reset on completion whether or not the run succeeded.
						IsPackaging = false;
					}), true);
		}

		/// <summary>
		/// Progress is split so the build takes 0.8 of the monitor and the remaining stages share
		/// the last 0.2.
		/// </summary>
		private async Task PackageAsync(FileName projectFileName, PackageToDiskViewModel viewModel,
			[NotNull] IProgressMonitor progressMonitor, [NotNull] Action<Error> errorCallback)
		{
			// Stops before building when the GUI step cannot start; errors from it travel through
			// errorCallback.
			if (!ProjectPacker.TryStartGui(errorCallback))
			{
				return;
			}

			// On build failure the flag is cleared so the completion handler in Package knows not
			// to show the finish dialog.
			if (!await _dependencyResolver.Resolve<BuildCacheLoader>().BuildProjectAsync(projectFileName, progressMonitor.CreateSubTask(0.8), errorCallback))
			{
				_buildSucceeded = false;
				return;
			}

			PerfLog.AddPerfLog("Package Start", LogType.Critical);

			_buildMessageService.AppendLine(_stringParser.Parse("${res:Build_PackageProject}"));

			var projectPath = projectFileName.GetParentDirectory();

			// The staging folder is named after today's long date in the current culture, so two
			// runs on the same day reuse the same folder name.
			var currentDate = DateTime.Now;

			var displayName = currentDate.ToLongDateString().ToString();

			var all_Folder = projectPath.CombineDirectory(displayName);

			// IOExceptions are turned into an Error for the callback; other exceptions leave this
			// method and reach the observable's exception handler in Package.
			try
			{
				// Disposing the sub-task at the end of the using block closes out its 0.2 share of
				// the progress.
				using (var subMonitor = progressMonitor.CreateSubTask(0.2))
				{
					PerfLog.StartPerfLog("PackageAsync().Decompile", 0);
					await _dependencyResolver.Resolve<DecompileService>().DecompileAsync(projectPath, errorCallback, subMonitor);
					PerfLog.EndPerfLog("PackageAsync().Decompile");

					PerfLog.StartPerfLog("PackageAsync().Package", 0);
					if (!_dependencyResolver.Resolve<PackageService>().CreatePackage(projectPath, errorCallback))
					{
						PerfLog.EndPerfLog("PackageAsync().Package");
						return;
					}
					PerfLog.EndPerfLog("PackageAsync().Package");

					PerfLog.StartPerfLog("PackageAsync().CopyFiles", 0);
					// Fills the staging folder that CreateFpgInfo then describes; the two must run
					// in this order because the info file lists what was copied.
					CopyFiles(projectPath, all_Folder, viewModel);
					PerfLog.EndPerfLog("PackageAsync().CopyFiles");

					PerfLog.StartPerfLog("PackageAsync().GenerateInfoFile", 0);
					// Writes the fpginfo file into the staging folder after all copies are done.
					CreateFpgInfo(all_Folder);
					PerfLog.EndPerfLog("PackageAsync().GenerateInfoFile");

					PerfLog.StartPerfLog("PackageAsync().Tar", 0);
					// The staging folder name is passed to the packer together with the project
					// path.
					if (!TarPackage(projectPath, viewModel, errorCallback, displayName))
					{
						PerfLog.EndPerfLog("PackageAsync().Tar");
						return;
					}
					PerfLog.EndPerfLog("PackageAsync().Tar");

					// Reached only when every stage succeeded; the early returns above leave
					// progress where it was.
					subMonitor.Progress = 1;
				}
			}
			catch (IOException ex)
			{
				// A null message makes the Error carry only the exception, which Package shows
				// with ShowHandledException.
				errorCallback(new Error(null, ex));
				return;
			}
			finally
			{
				// Runs on success, early return and exception, so the staging folder never
				// outlives the call.
				if (_fileSystem.DirectoryExists(all_Folder))
				{
					_fileSystem.DeleteDirectory(all_Folder, true, _stringParser);
				}
			}
			// Reached only after a successful tar; the message names the output folder chosen in
			// the dialog.
			_buildMessageService.AppendLine(string.Format(_stringParser.Parse("${res:Build_FinishPackage}"), viewModel.Model.FolderPath));

			PerfLog.AddPerfLog("Package Finish", LogType.Critical);
        }

		/// <summary>
		/// Removes every .dll file under the folder, including subfolders; a missing folder is
		/// ignored.
		/// </summary>
		private void DeleteDllFileInMacroModelHmi(string macroModelHmiDirectory)
		{
			if (Directory.Exists(macroModelHmiDirectory))
			{
				var fileArr = Directory.GetFiles(macroModelHmiDirectory, "*.dll", SearchOption.AllDirectories);
				for (int i = 0; i < fileArr.Length; i++)
				{
					File.Delete(fileArr[i]);
				}
			}
		}
		
		/// <summary>
		/// Builds the staging tree in targetPath from the device Bin folder and the project's bin
		/// folders, selecting which Setup and runtime content to copy according to the chosen
		/// PackageRule and the current HMI configuration.
		/// </summary>
		private void CopyFiles([NotNull]DirectoryName projectPath, [NotNull]DirectoryName targetPath, [NotNull]PackageToDiskViewModel packageToDiskView)
		{
			var hmiInfo = FsProjectService.GetCurrentHMIInfo();
			HMIConfig hmiConfig = hmiInfo.HMIConfig;
			// For a display of 800 by 480 this gives Setup800_480, which names the Setup
			// subfolders chosen below.
			string setupName = "Setup" + hmiConfig.DisplaySize.X.ToString() + "_" + hmiConfig.DisplaySize.Y.ToString();
			int adjustedColor = hmiInfo.AdjustedColor;
			PackageRule packageRule = packageToDiskView.Model.PackageRule;

			// hwindex.cfg is loaded here once and then searched by hardware ID for every CPU in
			// the loop below; a missing file makes Load throw before anything is copied.
			DirectoryName binFolder = PathManager.DeviceDirectory.CombineDirectory("HMI\\Bin");
			FileName hwIndexFile = binFolder.CombineFile("hwindex.cfg");
			XElement hwIndexRoot = XElement.Load(hwIndexFile);

			// The target is cleared or created first so files from an earlier run with the same
			// date name do not remain.
			FileSystemExtensionMethods.ClearOrCreateDirectory(_fileSystem, targetPath, _stringParser);
			FileSystemExtensionMethods.CopyFile(_fileSystem, hwIndexFile, targetPath.CombineFile("hwindex.cfg"), _stringParser, false);

			DirectoryName setupSource = binFolder.CombineDirectory("Setup");
			DirectoryName languageSetupSource = setupSource.CombineDirectory(_cultureOptions.CurrentLanguage.Code);
			DirectoryName setupTarget = targetPath.CombineDirectory("Setup");
			_fileSystem.CreateDirectory(setupTarget);
			// Relative to binFolder; becomes Setup/<language code>/ below when a Setup folder for
			// the current language exists, and is also used inside the CPU loop.
			string setupPrefix = "Setup/";

			// OnlySameModel copies only the setup for this display; other rules copy either the
			// whole language folder or every Setup* folder.
			if (packageRule == PackageRule.OnlySameModel)
			{
				if (_fileSystem.DirectoryExists(languageSetupSource))
				{
					setupPrefix = "Setup/" + _cultureOptions.CurrentLanguage.Code + "/";
				}

				// With 24-bit color and language code L present, the source is
				// Setup/L/Setup800_480_24 while the target is always Setup/Setup800_480_24, so the
				// language level is dropped in the package.
				if (adjustedColor == 24)
				{
					setupSource = binFolder.CombineDirectory(setupPrefix + setupName + "_24");
					setupTarget = targetPath.CombineDirectory("Setup/" + setupName + "_24");
					_fileSystem.CreateDirectory(setupTarget);
					FileSystemExtensionMethods.CopyDirectory(_fileSystem, setupSource, setupTarget, _stringParser, null);
				}
				else if (adjustedColor != 16)
				{
					// For color depths other than 16 and 24 the whole Setup source folder is
					// copied; at 16 nothing is copied here and only the per-CPU copy in the loop
					// below applies.
					_fileSystem.CreateDirectory(setupTarget);
					FileSystemExtensionMethods.CopyDirectory(_fileSystem, setupSource, setupTarget, _stringParser, null);
				}
			}
			else if (_fileSystem.DirectoryExists(languageSetupSource))
			{
				// Copies the content of the language folder directly into Setup, again dropping
				// the language level.
				FileSystemExtensionMethods.CopyDirectory(_fileSystem, languageSetupSource, setupTarget, _stringParser, null);
			}
			else
			{
				// Without a language folder, each top-level Setup* folder is copied under its own
				// name.
				foreach (DirectoryName setupFolder in _fileSystem.GetDirectories(setupSource, "Setup*", DirectorySearchOptions.None))
				{
					DirectoryName setupFolderTarget = setupTarget.CombineDirectory(setupFolder.GetDirectoryEntryName());
					_fileSystem.CreateDirectory(setupFolderTarget);
					FileSystemExtensionMethods.CopyDirectory(_fileSystem, setupFolder, setupFolderTarget, _stringParser, null);
				}
			}

			// Runtime files come from the device Bin folder, and the project's compiled output is
			// taken from the project's bin folders further down.
			DirectoryName runtimeSource = binFolder.CombineDirectory("runtime");
			DirectoryName runtimeTarget = targetPath.CombineDirectory("runtime");

			// Runs Count + 1 times: indexes below Count handle each sub CPU, and the last pass
			// handles the main HMI; with two sub CPUs, indexes 0 and 1 are sub CPUs and 2 is the
			// main HMI.
			for (var index = 0; index < hmiConfig.SubCPUs.Count + 1; index++)
			{
				int hwId;
				string runtimeName;
				bool useBgrFor16;
				string binSubdirectory;

				// A sub CPU uses RuntimeName when set and falls back to Runtime otherwise.
				if (index < hmiConfig.SubCPUs.Count)
				{
					var item = hmiConfig.SubCPUs[index];
					hwId = item.SubID;

					if (string.IsNullOrEmpty(item.RuntimeName))
					{
						runtimeName = item.Runtime;
					}
					else
					{
						runtimeName = item.RuntimeName;
					}

					useBgrFor16 = item.UseBgrFor16;
					binSubdirectory = PathProvider.GetBinSubdirectory(index);
				}
				else
				{
					// The main HMI takes its settings from the config itself and its compiled
					// files from the project's bin folder.
					hwId = hmiConfig.ID;
					runtimeName = hmiConfig.Runtime;
					useBgrFor16 = hmiConfig.UseBgrFor16;
					binSubdirectory = "bin";
				}

				// With AllSeries, or when no runtime name is known, the whole runtime folder is
				// copied again in every pass rather than a single runtime.
				if (packageRule == PackageRule.AllSeries || string.IsNullOrEmpty(runtimeName))
				{
					FileSystemExtensionMethods.CopyDirectory(_fileSystem, runtimeSource, runtimeTarget, _stringParser, null);
				}
				else
				{
					// Each selected runtime gets its own folder under runtime, named after the
					// runtime.
					DirectoryName rtFolder = runtimeTarget.CombineDirectory(runtimeName);
					_fileSystem.CreateDirectory(rtFolder);

					// HWIndex.cfg
					XElement hwIdElement = hwIndexRoot.Elements("HWID").Where(e => int.Parse(e.Attribute("ID").Value) == hwId).FirstOrDefault();
					// The element is chosen by parsing each HWID's ID attribute as an int, so an
					// ID that is not a number makes int.Parse throw; when no element matches, the
					// whole runtime folder of that name is copied instead.
					if (hwIdElement != null)
					{
						HwIndexConfig hwIndex = HwIndexConfig.Load(hwIdElement);

						// Each listed module is copied only if its file exists, and is renamed to
						// a fixed name such as fcs; a missing module is skipped without an error,
						// and an existing target is overwritten.
						if (hwIndex.Fcs != null)
						{
							string fcsPath = Path.Combine(binFolder, hwIndex.Fcs);
							if (File.Exists(fcsPath))
							{
								File.Copy(fcsPath, Path.Combine(rtFolder, "fcs"), true);
							}
						}

						if (hwIndex.Fds != null)
						{
							string fdsPath = Path.Combine(binFolder, hwIndex.Fds);
							if (File.Exists(fdsPath))
							{
								File.Copy(fdsPath, Path.Combine(rtFolder, "fds"), true);
							}
						}

						if (hwIndex.Fgui != null)
						{
							string fguiPath = Path.Combine(binFolder, hwIndex.Fgui);
							if (File.Exists(fguiPath))
							{
								File.Copy(fguiPath, Path.Combine(rtFolder, "fgui"), true);
							}
						}

						if (hwIndex.Floader != null)
						{
							string floaderPath = Path.Combine(binFolder, hwIndex.Floader);
							if (File.Exists(floaderPath))
							{
								File.Copy(floaderPath, Path.Combine(rtFolder, "floader"), true);
							}
						}

						if (hwIndex.Fupg != null)
						{
							string fupgPath = Path.Combine(binFolder, hwIndex.Fupg);
							if (File.Exists(fupgPath))
							{
								File.Copy(fupgPath, Path.Combine(rtFolder, "fupg"), true);
							}
						}

						if (hwIndex.Fble != null)
						{
							string fblePath = Path.Combine(binFolder, hwIndex.Fble);
							if (File.Exists(fblePath))
							{
								File.Copy(fblePath, Path.Combine(rtFolder, "fble"), true);
							}
						}

						if (hwIndex.Realfplayerdemo != null)
						{
							string realfplayerdemoPath = Path.Combine(binFolder, hwIndex.Realfplayerdemo);
							if (File.Exists(realfplayerdemoPath))
							{
								File.Copy(realfplayerdemoPath, Path.Combine(rtFolder, "realfplayerdemo"), true);
							}
						}
					}
					else
					{
						// Fallback when hwindex.cfg has no entry for this hardware ID.
						FileSystemExtensionMethods.CopyDirectory(_fileSystem, runtimeSource.CombineDirectory(runtimeName), rtFolder, _stringParser, null);
					}
				}

				// Copies the per-CPU setup, the BGR variant when the CPU uses BGR at 16 bits,
				// reusing the setupPrefix chosen above; with several CPUs the same folder may be
				// copied more than once.
				if (packageRule == PackageRule.OnlySameModel)
				{
					if (useBgrFor16)
					{
						setupSource = binFolder.CombineDirectory(setupPrefix + setupName + "_BGR");
						setupTarget = targetPath.CombineDirectory("Setup/" + setupName + "_BGR");
					}
					else
					{
						setupSource = binFolder.CombineDirectory(setupPrefix + setupName);
						setupTarget = targetPath.CombineDirectory("Setup/" + setupName);
					}
					_fileSystem.CreateDirectory(setupTarget);
					FileSystemExtensionMethods.CopyDirectory(_fileSystem, setupSource, setupTarget, _stringParser, null);
				}

				// The compiled output of this CPU is copied only if it exists, and the DLLs are
				// removed only in the copy, leaving the project's own bin untouched.
				DirectoryName binSource = projectPath.CombineDirectory(binSubdirectory);
				DirectoryName binTarget = targetPath.CombineDirectory(binSubdirectory);
				if (Directory.Exists(binSource))
				{
					FileSystemExtensionMethods.CopyDirectory(_fileSystem, binSource, binTarget, _stringParser, null);
				}
				if (Directory.Exists(Path.Combine(binTarget, "Device")))
				{
					DeleteDllFileInMacroModelHmi(Path.Combine(binTarget, "Device"));
				}
				if (Directory.Exists(Path.Combine(binTarget, "Macro")))
				{
					DeleteDllFileInMacroModelHmi(Path.Combine(binTarget, "Macro"));
				}
			}
		}

		/// <summary>
		/// Returns false after reporting IO and invalid-operation failures so PackageAsync can
		/// stop; any other exception is rethrown to the caller.
		/// </summary>
		private bool TarPackage(DirectoryName projectPath, PackageToDiskViewModel viewModel, Action<Error> errorCallback, string standbyFolderPath)
		{
			try
			{
				// The extension check is case-sensitive, so a name ending in .FPG becomes
				// name.FPG.fpg.
				string packagePath = Path.Combine(viewModel.Model.FolderPath, viewModel.Model.FileName);
				ProjectPacker.PackDirectoryTreeIncremental(projectPath,
					packagePath.EndsWith(".fpg") ? new FileName(packagePath) : new FileName(packagePath + ".fpg"),
					_fileSystem, _stringParser, standbyFolderPath);
				return true;
			}
			catch (Exception ex)
			{
				if (ex is IOException || ex is InvalidOperationException)
				{
					errorCallback(new Error(_stringParser.Parse("${res:Build_TarFailed}"), ex));
					return false;
				}
				throw;
			}
		}
		
		/// <summary>
		/// Writes an fpginfo file describing the staging folder: total size and file count of every
		/// file, the files of each runtime with their MD5 hashes, and the hashes of all other
		/// files; nothing is written if the folder does not exist.
		/// </summary>
		private void CreateFpgInfo([NotNull] DirectoryName path)
		{
			if (Directory.Exists(path))
			{
				// Must happen here because the list is static and would otherwise keep entries
				// from a previous package.
				_otherFiles.Clear();
				_runtimeDirectory = path.CombineDirectory("runtime");
				// Adding the backslash means relative names have no leading separator, as in
				// bin\a.txt for a file at the staging folder path plus \bin\a.txt.
				_rootPrefix = (string)path + "\\";

				// The walk counts runtime files too, so TotalSize and FileCount cover the whole
				// folder, while only non-runtime files go into OtherFileInfos.
				long beginSize = 0, beginCount = 0;
				GetFileTotalSizeAndCountForDir(path, ref beginSize, ref beginCount);
				PackageInfo fpgInfo = new PackageInfo { TotalSize = beginSize, FileCount = beginCount };

				// Only the files directly inside each runtime subfolder are listed; deeper files
				// are counted above but not hashed per runtime.
				string runtimePath = path.CombineDirectory("runtime");
				if (Directory.Exists(runtimePath))
				{
					DirectoryInfo[] fpgList = new DirectoryInfo(runtimePath).GetDirectories();
					// Runtimes stays null when there are no runtime folders, and ModuleList stays
					// null for a runtime folder with no files.
					if (fpgList.Length != 0)
					{
						fpgInfo.Runtimes = new List<RuntimeInfo>();
						foreach (DirectoryInfo fileInfo in fpgList)
						{
							var iRun = new RuntimeInfo();
							iRun.Name = fileInfo.Name;

							FileInfo[] files = fileInfo.GetFiles();
							if (files.Length != 0)
							{
								iRun.ModuleList = new List<ModuleInfo>();
								foreach (FileInfo fileEntry in files)
								{
									iRun.ModuleList.Add(new ModuleInfo
									{
										Name = fileEntry.Name,
										MD5 = GetMd5DTHash(fileEntry.FullName)
									});
								}
							}
							fpgInfo.Runtimes.Add(iRun);
						}
					}
				}

				// The info file is saved into the same folder after the walk, so it does not count
				// itself.
				fpgInfo.OtherFileInfos = _otherFiles;
				DataContractSerializerHelper.SaveDto(fpgInfo, path.CombineFile("fpginfo"));
			}
		}

		/// <summary>
		/// Walks the tree depth-first, adding every file's length and a count of one to the ref
		/// totals, and records non-runtime files with relative name and hash in _otherFiles.
		/// </summary>
		private void GetFileTotalSizeAndCountForDir(string path, ref long totalSize, ref long fileCount)
		{
			if (!Directory.Exists(path))
			{
				return;
			}

			DirectoryInfo directory = new DirectoryInfo(path);
			foreach (FileInfo file in directory.GetFiles())
			{
				totalSize = totalSize + file.Length;
				fileCount = fileCount + 1;
				// A substring match on the full path, so any file whose path contains the runtime
				// folder path is excluded from the other-files list.
				if (file.FullName.Contains(_runtimeDirectory))
				{
					continue;
				}
				string relativeName = file.FullName.Replace(_rootPrefix, string.Empty);
				_otherFiles.Add(new ModuleInfo
				{
					Name = relativeName,
					MD5 = GetMd5DTHash(file.FullName)
				});
			}

			DirectoryInfo[] subDirectories = directory.GetDirectories();
			if (subDirectories.Length == 0)
			{
				return;
			}
			foreach (DirectoryInfo subDirectory in subDirectories)
			{
				GetFileTotalSizeAndCountForDir(subDirectory.FullName, ref totalSize, ref fileCount);
			}
		}
		
        /// <summary>
        /// 计算MD5值
        /// </summary>
        /// <param name="file"></param>
        /// <returns></returns>
        /// <exception cref="System.Exception">GetMD5HashFromFile() fail,error:" + ex.Message)</exception>
        private string GetMd5DTHash(string file)
        {
            try
            {
                // Reads the file through a 100000-byte buffer.
                using (BufferedStream stream = new BufferedStream(File.OpenRead(file), 100000))
                {
                    System.Security.Cryptography.MD5CryptoServiceProvider md5 = new System.Security.Cryptography.MD5CryptoServiceProvider();
                    byte[] tagHash = md5.ComputeHash(stream);
                    // Gives 32 upper-case hex digits: BitConverter writes pairs such as AB-CD and
                    // the dashes are removed.
                    return BitConverter.ToString(tagHash).Replace("-", string.Empty);
                }
            }
            catch (Exception ex)
            {
                // The new exception carries only the message text of the original error.
                throw new System.Exception("GetMD5HashFromFile() fail,error:" + ex.Message);
            }
        }

        /// <summary>
        /// Builds a save dialog that adds the default extension; FilingPackage passes false for the
        /// overwrite prompt because it asks its own question.
        /// </summary>
        public SaveFileDialog InitSaveFileDialog(string fileName, string strDefaultType, string strFilter,
            bool bOverwritePrompt = true)
        {
            var dlg = new SaveFileDialog();
            dlg.FileName = fileName;
            dlg.DefaultExt = strDefaultType; // 默认保存拓展名
            dlg.AddExtension = true;
            // 设置文件类型
            dlg.Filter = strFilter;
            dlg.OverwritePrompt = bOverwritePrompt;
            dlg.CheckPathExists = true;
            return dlg;
        }

        /// <summary>
        /// 归档工程文件并生成压缩文件到所选路径
        /// </summary>
        /// <param name="projectFileName">工程文件路径</param>
        public void FilingPackage(FileName projectFileName)
        {
            if (projectFileName == null) { throw new ArgumentNullException("projectFileName"); }
            // Offers a default zip name and starts in the project directory; cancelling or an
            // empty name ends the call without work.
            string zipName = FilePathHelper.GetDefaultExportPath("_Files_", ".zip");
            SaveFileDialog saveDialog = InitSaveFileDialog(zipName, "*.zip", "zip files|*.zip", false);
            saveDialog.InitialDirectory = FilePathHelper.GetProjectDirectory();
            if (saveDialog.ShowDialog() != true)
            {
                return;
            }
            if (string.IsNullOrEmpty(saveDialog.FileName))
            {
                return;
            }

            // Lists only zip files directly in the chosen folder, which is enough to detect
            // whether the chosen target already exists.
            DirectoryInfo directoryInfo = new FileInfo(saveDialog.FileName).Directory;
            FileInfo[] fileInfos = null;
            if (directoryInfo != null)
            {
                fileInfos = directoryInfo.GetFiles("*.zip", SearchOption.TopDirectoryOnly);
            }
            if (fileInfos != null)
            {
                // The comparison ignores letter case, so a name differing only in case is also
                // treated as an existing file.
                if (fileInfos.Any(t => t.FullName.Equals(saveDialog.FileName, StringComparison.OrdinalIgnoreCase)))
                {
                    if (!Fs.MessageService.AskQuestion(
                            Fs.StringParser.Parse("${res:FileFolder_FileExsit}"),
                            Fs.StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}"))) return;
                }
            }
            try
            {
                // The wait dialog is closed when the using block ends, whether the archive
                // succeeds or not.
                using (var asyncOperationHandle = Fs.AsynchronousWaitDialog.ShowWaitDialog(Fs.StringParser.Parse("归档打包...")))
                {
                    asyncOperationHandle.Progress = Double.NaN;

                    // The staging folder is a date-named folder inside the project directory, the
                    // same naming as in PackageAsync.
                    var archivePath = projectFileName.GetParentDirectory();
                    var archiveName = DateTime.Now.ToLongDateString().ToString();
                    var archiveFolder = archivePath.CombineDirectory(archiveName);

                    try
                    {
                        FileFilingPackage(archivePath, archiveFolder);
                        // A failed or IO-failed archive shows its error and returns without the
                        // finish dialog.
                        if (!TransArchiveFile(archivePath, saveDialog, archiveName)) return;
                    }
                    catch (IOException ex) { _messageService.ShowError(ex.Message); return; }
                    finally
                    {
                        // Runs on success, early return and IOException, so the staging folder is
                        // always removed.
                        if (_fileSystem.DirectoryExists(archiveFolder))
                        {
                            FileSystemExtensionMethods.DeleteDirectory(_fileSystem, archiveFolder, true, _stringParser);
                        }
                    }
                    asyncOperationHandle.Progress = 1.0;
                }
            }
            catch (Exception ex) { _messageService.ShowError(ex.Message); return; }
            // Reached only when archiving succeeded; the folder dialog opens on the folder that
            // holds the zip.
            var viewModel = new OpenFileFoderViewModel(directoryInfo.ToString(), _stringParser.Parse("${res:Build.PackageToDisk.Finish}"));
            _windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
        }

        /// <summary>
        /// Fills the staging folder with the project file and copies of the Global, HMI and
        /// Settings folders, in that order, after clearing it.
        /// </summary>
        private void FileFilingPackage(DirectoryName archivePath, DirectoryName archiveFolder)
        {
            // 全局路径
            DirectoryName archiveGlobalFolder = archivePath.CombineDirectory("Global");
            // HMI路径
            DirectoryName archiveHMIFolder = archivePath.CombineDirectory("HMI");
            // 配置文件路径
            DirectoryName confRobotFolder = archivePath.CombineDirectory("Settings");
            string dirname = FilePathHelper.GetProjectInfoName();
            // The project file name comes from FilePathHelper rather than from the file passed to
            // FilingPackage.
            FileName configDirectory = archivePath.CombineFile(dirname + ".fsprj");

            // Clearing first removes leftovers from an earlier archive run on the same date.
            FileSystemExtensionMethods.ClearOrCreateDirectory(_fileSystem, archiveFolder, _stringParser);
            // 拷贝工程文件到归档（压缩）文件路径
            FileSystemExtensionMethods.CopyFile(_fileSystem, configDirectory, archiveFolder.CombineFile(dirname + ".fsprj"), _stringParser, false);

            // 拷贝全局文件路径到归档（压缩）文件路径
            DirectoryName fileGlobalFolder = archiveFolder.CombineDirectory("Global");
            _fileSystem.CreateDirectory(fileGlobalFolder);
            FileSystemExtensionMethods.CopyDirectory(_fileSystem, archiveGlobalFolder, fileGlobalFolder, _stringParser, null);

            // 拷贝整个HMI文件夹到归档（压缩）文件路径
            DirectoryName fileArchiveFolder = archiveFolder.CombineDirectory("HMI");
            _fileSystem.CreateDirectory(fileArchiveFolder);
            FileSystemExtensionMethods.CopyDirectory(_fileSystem, archiveHMIFolder, fileArchiveFolder, _stringParser, null);

            // 拷贝配置文件路径到归档（压缩）文件路径
            DirectoryName fileConfRobotFolder = archiveFolder.CombineDirectory("Settings");
            _fileSystem.CreateDirectory(fileConfRobotFolder);
            FileSystemExtensionMethods.CopyDirectory(_fileSystem, confRobotFolder, fileConfRobotFolder, _stringParser, null);
        }

        /// <summary>
        /// Returns true after a successful pack; shows IO and invalid-operation errors itself and
        /// returns false.
        /// </summary>
        private bool TransArchiveFile(DirectoryName projectPath, SaveFileDialog saveDialog, string standbyFolderPath)
        {
            try
            {
                var inputPath = saveDialog.FileName; // 设置的路径 + 选择的名字
                // The extension check is case-sensitive, so a name ending in .ZIP gets .zip
                // appended.
                ProjectPacker.PackDirectoryTree(projectPath,
                    inputPath.EndsWith(".zip") ? new FileName(inputPath) : new FileName(inputPath + ".zip"),
                    _fileSystem, _stringParser, standbyFolderPath);
            }
            catch (Exception ex)
            {
                // IO and invalid-operation failures are shown here and return false; other
                // exceptions reach the catch in FilingPackage, which shows them.
                if (ex is IOException || ex is InvalidOperationException)
                {
                    _messageService.ShowError(ex.Message);
                    return false;
                }
                throw;
            }
            return true;
        }

        /// <summary>
        /// Root of the fpginfo file; the data-contract names fix the element names in the saved
        /// file.
        /// </summary>
        [DataContract(Name = "FpgInfo")]
        internal class PackageInfo
        {
            [DataMember(Name = "TotalSize")]
            public long TotalSize { get; set; }

            [DataMember(Name = "FileCount")]
            public long FileCount { get; set; }

            [DataMember(Name = "Runtimes")]
            public List<RuntimeInfo> Runtimes { get; set; }

            [DataMember(Name = "OtherFileInfos")]
            public List<ModuleInfo> OtherFileInfos { get; set; }
        }

        /// <summary>
        /// One runtime folder from the staging tree, with the files directly inside it.
        /// </summary>
        [DataContract(Name = "Runtime")]
        internal class RuntimeInfo
        {
            [DataMember(Name = "Name")]
            public string Name { get; set; }

            [DataMember(Name = "ModuleList")]
            public List<ModuleInfo> ModuleList { get; set; }
        }

        /// <summary>
        /// A single file: its name, relative to the staging folder for other files or plain for
        /// runtime files, and its MD5 in upper-case hex.
        /// </summary>
        [DataContract(Name = "Module")]
        internal class ModuleInfo
        {
            [DataMember(Name = "Name")]
            public string Name { get; set; }

            [DataMember(Name = "MD5")]
            public string MD5 { get; set; }
        }
    }
}
