using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using System.Threading.Tasks;
using System.Xml.Linq;
using ProjectPacking;
using AsyncStateMachines;
using Converters4;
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
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Models.HMI;
using FenviDor.Options;
using FenviDor.Project;
using FenviDor.Utility;
using FenviDor.View;
using FenviDor.Workbench;
using Microsoft.Win32;

namespace Packaging
{
	class PackageOperation : IPackageOperation
	{
		/// <summary>
		/// True from just before the target dialog until packaging is cancelled, fails to start,
		/// errors out, or completes.
		/// </summary>
		public bool IsPackaging { get; private set; }

		readonly IBuildMessageService buildMessageService;
		readonly IDependencyResolver dependencyResolver;
		readonly IAsynchronousWaitDialog asynchronousWaitDialog;
		readonly IStringParser stringParser;
		readonly IMessageService messageService;
		readonly Caliburn.Micro.IWindowManager windowManager;
		readonly IFileSystem fileSystem;
		readonly ICultureOptions cultureOptions;

		/// <summary>
		/// Set to false by PackageAsync when the project build fails. The completion callback in
		/// Package reads it to suppress the finish dialog.
		/// </summary>
		bool allowBuild = true;
		/// <summary>
		/// Static, so it is shared by every instance. GenerateInfoFile clears it and GetTotalSize
		/// fills it with the files that lie outside the runtime folder.
		/// </summary>
		static List<ModuleInfo> allModuleInfoList = new List<ModuleInfo>();
		/// <summary>
		/// runtimePath and rootPath are set by GenerateInfoFile and read by the recursive
		/// GetTotalSize, so they must be assigned before it runs.
		/// </summary>
		string runtimePath = String.Empty;
		string rootPath = String.Empty;

		public PackageOperation([NotNull] IBuildMessageService buildMessageService, [NotNull] IDependencyResolver dependencyResolver, [NotNull] IAsynchronousWaitDialog asynchronousWaitDialog, [NotNull] IStringParser stringParser, [NotNull] IMessageService messageService, [NotNull] Caliburn.Micro.IWindowManager windowManager, [NotNull] IFileSystem fileSystem, [NotNull] ICultureOptions cultureOptions)
		{
			if (buildMessageService == null)
				throw new ArgumentNullException("buildMessageService");

			if (dependencyResolver == null)
				throw new ArgumentNullException("dependencyResolver");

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
			if (cultureOptions == null)
				throw new ArgumentNullException("cultureOptions");

			this.buildMessageService = buildMessageService;
			this.dependencyResolver = dependencyResolver;
			this.asynchronousWaitDialog = asynchronousWaitDialog;
			this.stringParser = stringParser;
			this.messageService = messageService;
			this.windowManager = windowManager;
			this.fileSystem = fileSystem;
			this.cultureOptions = cultureOptions;
		}

		public void Package(FileName projectFileName)
		{
			if (projectFileName == null)
				throw new ArgumentNullException("projectFileName");

			// For this OEM name the build mode is forced off without asking. Otherwise a false
			// result from ResolveBuildMode aborts packaging before anything is shown.
			if (FenviDor.Services.Fs.ProductInformation.OemName == "307")
			{
				dependencyResolver.Resolve<BuildCacheLoader>().UpdateBuildModeState(false);
			}
			else if (!dependencyResolver.Resolve<BuildCacheLoader>().ResolveBuildMode())
			{
				return;
			}
			dependencyResolver.Resolve<BuildCacheLoader>().ClearBinOnModelChange();

			// Set before the dialog. Cancelling or a failed output pad resets it, and otherwise the
			// completion callback does.
			IsPackaging = true;

			PackageToDiskViewModel packageToDiskViewModel = new PackageToDiskViewModel(PackageFileInfo.Create());
			this.windowManager.ShowDialog(packageToDiskViewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
			if (packageToDiskViewModel.DialogResult != true)
			{
				IsPackaging = false;
				return;
			}

			buildMessageService.Clear();
			try
			{
				ProjectPacker.ActivateOutputPad(buildMessageService);
			}
			catch (Exception)
			{
				messageService.ShowMessage("激活输出Pad失败，请重新尝试。", null);
				IsPackaging = false;
				return;
			}

			// Captured by the subscription callbacks below. Any reported error makes the
			// completion callback skip the finish dialog.
			bool hasErrors = false;
			// Reset for each run because PackageAsync only ever sets it to false.
			allowBuild = true;

			asynchronousWaitDialog.ShowWaitDialogForAsyncOperation(stringParser.Parse("${res:Build_PackageDialogTitle}"), monitor =>
			{
				// PackageAsync reports errors through the callback rather than throwing, and
				// ObserveOnUiThread delivers them on the UI thread so the message boxes are shown
				// there.
				IObservable<Error> errors = ReactiveExtensions.ObserveOnUiThread(ReactiveExtensions.CreateObservable<Error>((subMonitor, errorCallback) =>
				{
					return PackageAsync(projectFileName, packageToDiskViewModel, subMonitor, errorCallback);

				}, monitor));

				ReactiveExtensions.Subscribe(errors, error =>
				{
					hasErrors = true;

					if (error.Exception != null)
						messageService.ShowHandledException(error.Exception, error.Message);
					else
						messageService.ShowError(error.Message);

				}, ex =>
				{
					// An unhandled failure ends the sequence without the completion callback, so
					// IsPackaging has to be reset here as well.
					IsPackaging = false;
					messageService.ShowException(ex, null);
				}, () =>
				{
					if (!hasErrors && allowBuild)
					{
						OpenFileFoderViewModel openFile = new OpenFileFoderViewModel(packageToDiskViewModel.Model.FolderPath, stringParser.Parse("${res:Build.PackageToDisk.Finish}"));
						windowManager.ShowDialog(openFile, null, WindowManagerSettings.DefaultShowDialogSettings);
					}
					IsPackaging = false;
				});
			}, true);
		}

		/// <summary>
		/// Splits the progress 0.8 for the build and 0.2 for the packaging steps. Failures are
		/// reported through errorCallback and end the method early. Only IOException is caught, and
		/// the finally block removes the staging folder on every path that reaches the try,
		/// including early returns.
		/// </summary>
		async Task PackageAsync(FileName projectFileName, PackageToDiskViewModel packageToDiskViewModel, [NotNull] IProgressMonitor progressMonitor, [NotNull] Action<Error> errorCallback)
		{
			if (!ProjectPacker.TryStartGui(errorCallback))
			{
				return;
			}

			// When the build fails, allowBuild is cleared so that no finish dialog appears even if
			// the build reported no error.
			if (!await dependencyResolver.Resolve<BuildCacheLoader>().BuildProjectAsync(projectFileName, progressMonitor.CreateSubTask(0.8), errorCallback))
			{
				allowBuild = false;
				return;
			}

			PerfLog.AddPerfLog("Package Start", LogType.Critical);
			buildMessageService.AppendLine(stringParser.Parse("${res:Build_PackageProject}"));
			DirectoryName projectDirectory = projectFileName.GetParentDirectory();
			
			DateTime	dateTime	 = DateTime.Now;		
			// The staging folder is named by the culture-dependent long date string. The same
			// string is passed to the packer as version information.
			string		VersionInfo	 = dateTime.ToLongDateString().ToString();
			
			DirectoryName exportDirectory = projectDirectory.CombineDirectory(VersionInfo);

			try
			{
				using (var subMonitor = progressMonitor.CreateSubTask(0.2))
				{
					PerfLog.StartPerfLog("PackageAsync().Decompile");
					await dependencyResolver.Resolve<Decompilation.DecompileService>().DecompileAsync(projectDirectory, errorCallback, subMonitor);
					PerfLog.EndPerfLog("PackageAsync().Decompile");

					PerfLog.StartPerfLog("PackageAsync().Package");
					if (dependencyResolver.Resolve<PackageInitialization.PackageService>().CreatePackage(projectDirectory, errorCallback) == false)
					{
						PerfLog.EndPerfLog("PackageAsync().Package");
						return;
					}
					PerfLog.EndPerfLog("PackageAsync().Package");

					PerfLog.StartPerfLog("PackageAsync().CopyFiles");
					// CopyFiles must run before GenerateInfoFile, which measures and hashes
					// whatever has been staged.
					CopyFiles(projectDirectory, exportDirectory, packageToDiskViewModel);
					PerfLog.EndPerfLog("PackageAsync().CopyFiles");

					//生成信息文件
					PerfLog.StartPerfLog("PackageAsync().GenerateInfoFile");
					GenerateInfoFile(exportDirectory);
					PerfLog.EndPerfLog("PackageAsync().GenerateInfoFile");

					//打包
					PerfLog.StartPerfLog("PackageAsync().Tar");
					if (CreateFpgFile(projectDirectory, packageToDiskViewModel, errorCallback, VersionInfo) == false)
					{
						PerfLog.EndPerfLog("PackageAsync().Tar");
						return;
					}
					PerfLog.EndPerfLog("PackageAsync().Tar");

					subMonitor.Progress = 1.0;
				}
			}
			catch (IOException ex)
			{
				errorCallback(new Error(null, ex));
				return;
			}
			finally
			{
				// Runs after an IOException, after an early return and after success alike, so a
				// failed run never leaves the staging folder behind.
				if (fileSystem.DirectoryExists(exportDirectory))
					fileSystem.DeleteDirectory(exportDirectory,true, stringParser);
			}

			buildMessageService.AppendLine(String.Format(stringParser.Parse("${res:Build_FinishPackage}"),packageToDiskViewModel.Model.FolderPath));
			PerfLog.AddPerfLog("Package Finish", LogType.Critical);
		}

		/// <summary>
		/// Removes every .dll under the path, including subfolders. A missing path is ignored.
		/// </summary>
		void DeleteDllFiles(string path)
		{
			if (!Directory.Exists(path))
				return;

			foreach (string file in Directory.GetFiles(path, "*.dll", SearchOption.AllDirectories))
			{
				File.Delete(file);
			}
		}

		/// <summary>
		/// Fills exportDirectory with hwindex.cfg, setup folders chosen by the package rule,
		/// runtime modules per CPU, and each CPU's project bin folder. For example, a display size
		/// of 800 by 480 gives setupName "Setup800_480".
		/// </summary>
		void CopyFiles(DirectoryName projectDirectory, DirectoryName exportDirectory, PackageToDiskViewModel packageToDiskViewModel)
		{
			HMIProjectInfo hmiInfo = FsProjectService.GetCurrentHMIInfo();
			HMIConfig hmiConfig = hmiInfo.HMIConfig;
			string setupName = "Setup" + hmiConfig.DisplaySize.X.ToString() + "_" + hmiConfig.DisplaySize.Y.ToString();
			int trueColor = hmiInfo.AdjustedColor;
			PackageRule packageRule = packageToDiskViewModel.Model.PackageRule;

			DirectoryName binDirectory = PathManager.DeviceDirectory.CombineDirectory("HMI\\Bin");
			FileName hwindexFile = binDirectory.CombineFile("hwindex.cfg");
			// Parsed once here and searched per CPU below for the HWID entry that matches its ID.
			XElement hwindex = XElement.Load((string)hwindexFile);

			//清除或创建文件夹
			fileSystem.ClearOrCreateDirectory(exportDirectory, stringParser);
			fileSystem.CopyFile(hwindexFile, exportDirectory.CombineFile("hwindex.cfg"), stringParser, false);

			DirectoryName setupDirectory = binDirectory.CombineDirectory("Setup");
			DirectoryName languageSetupDirectory = setupDirectory.CombineDirectory(cultureOptions.CurrentLanguage.Code);
			DirectoryName exportSetupDirectory = exportDirectory.CombineDirectory("Setup");
			fileSystem.CreateDirectory(exportSetupDirectory);
			string setupPrefix = "Setup/";

			// For OnlySameModel the language subfolder is used as the source prefix when it
			// exists. Colour depth 24 copies only setupName plus "_24", for example
			// "Setup800_480_24". Depth 16 copies nothing here, and any other depth copies the
			// whole Bin\Setup folder.
			if (packageRule == PackageRule.OnlySameModel)
			{
				if (fileSystem.DirectoryExists(languageSetupDirectory))
					setupPrefix = "Setup/" + cultureOptions.CurrentLanguage.Code + "/";

				if (trueColor == 24)
				{
					setupDirectory = binDirectory.CombineDirectory(setupPrefix + setupName + "_24");
					exportSetupDirectory = exportDirectory.CombineDirectory("Setup/" + setupName + "_24");
					fileSystem.CreateDirectory(exportSetupDirectory);
					fileSystem.CopyDirectory(setupDirectory, exportSetupDirectory, stringParser);
				}
				else if (trueColor != 16)
				{
					fileSystem.CreateDirectory(exportSetupDirectory);
					fileSystem.CopyDirectory(setupDirectory, exportSetupDirectory, stringParser);
				}
			}
			else if (fileSystem.DirectoryExists(languageSetupDirectory))
			{
				fileSystem.CopyDirectory(languageSetupDirectory, exportSetupDirectory, stringParser);
			}
			else
			{
				foreach (var item in this.fileSystem.GetDirectories(setupDirectory, "Setup*", DirectorySearchOptions.None))
				{
					DirectoryName targetDirectory = exportSetupDirectory.CombineDirectory(item.GetDirectoryEntryName());
					fileSystem.CreateDirectory(targetDirectory);
					fileSystem.CopyDirectory(item, targetDirectory, stringParser);
				}
			}

			DirectoryName runtimeDirectory = binDirectory.CombineDirectory("runtime");
			DirectoryName exportRuntimeDirectory = exportDirectory.CombineDirectory("runtime");

			// Runs SubCPUs.Count + 1 times. The first Count iterations handle the sub CPUs and the
			// last handles the main HMI, which uses the "bin" folder. With two sub CPUs, i = 0 and
			// 1 are sub CPUs and i = 2 is the main unit.
			for (int i = 0; i < hmiConfig.SubCPUs.Count + 1; i++)
			{
				int pid;
				string runtimeName;
				bool useBgrFor16;
				string binName;
				if (i < hmiConfig.SubCPUs.Count)
				{
					SubCPU subCPU = hmiConfig.SubCPUs[i];
					pid = subCPU.SubID;
					// RuntimeName takes precedence and Runtime is the fallback when RuntimeName is
					// null or empty.
					runtimeName = string.IsNullOrEmpty(subCPU.RuntimeName) ? subCPU.Runtime : subCPU.RuntimeName;
					useBgrFor16 = subCPU.UseBgrFor16;
					binName = PathResolver.GetBinFolderName(i);
				}
				else
				{
					pid = hmiConfig.ID;
					runtimeName = hmiConfig.Runtime;
					useBgrFor16 = hmiConfig.UseBgrFor16;
					binName = "bin";
				}

				// AllSeries, or a CPU without a runtime name, copies the whole runtime folder.
				// With several CPUs this copy is repeated on each iteration into the same target.
				if (packageRule == PackageRule.AllSeries || string.IsNullOrEmpty(runtimeName))
				{
					fileSystem.CopyDirectory(runtimeDirectory, exportRuntimeDirectory, stringParser);
				}
				else
				{
					DirectoryName moduleDirectory = exportRuntimeDirectory.CombineDirectory(runtimeName);
					fileSystem.CreateDirectory(moduleDirectory);

					// int.Parse throws on an HWID element whose ID attribute is not numeric, and
					// on one with no ID attribute. The first matching element is used.
					XElement hwid = hwindex.Elements("HWID").Where(xe => int.Parse(xe.Attribute("ID").Value) == pid).FirstOrDefault();
					if (hwid != null)
					{
						// Each file named in the HWID entry is copied under a fixed name such as
						// "fcs" or "fds". Entries that are null, or whose source file does not
						// exist, are skipped silently, and existing targets are overwritten.
						HwIndexConfig hwindexcfg = HwIndexConfig.Load(hwid);

						if (hwindexcfg.Fcs != null)
						{
							string fcspath = Path.Combine((string)binDirectory, hwindexcfg.Fcs);
							if (File.Exists(fcspath))
								File.Copy(fcspath, Path.Combine((string)moduleDirectory, "fcs"), true);
						}

						if (hwindexcfg.Fds != null)
						{
							string fdspath = Path.Combine((string)binDirectory, hwindexcfg.Fds);
							if (File.Exists(fdspath))
								File.Copy(fdspath, Path.Combine((string)moduleDirectory, "fds"), true);
						}

						if (hwindexcfg.Fgui != null)
						{
							string fguipath = Path.Combine((string)binDirectory, hwindexcfg.Fgui);
							if (File.Exists(fguipath))
								File.Copy(fguipath, Path.Combine((string)moduleDirectory, "fgui"), true);
						}

						if (hwindexcfg.Floader != null)
						{
							string floaderpath = Path.Combine((string)binDirectory, hwindexcfg.Floader);
							if (File.Exists(floaderpath))
								File.Copy(floaderpath, Path.Combine((string)moduleDirectory, "floader"), true);
						}

						if (hwindexcfg.Fupg != null)
						{
							string fupgpath = Path.Combine((string)binDirectory, hwindexcfg.Fupg);
							if (File.Exists(fupgpath))
								File.Copy(fupgpath, Path.Combine((string)moduleDirectory, "fupg"), true);
						}

						if (hwindexcfg.Fble != null)
						{
							string fblepath = Path.Combine((string)binDirectory, hwindexcfg.Fble);
							if (File.Exists(fblepath))
								File.Copy(fblepath, Path.Combine((string)moduleDirectory, "fble"), true);
						}

						if (hwindexcfg.Realfplayerdemo != null)
						{
							string realfplayerdemopath = Path.Combine((string)binDirectory, hwindexcfg.Realfplayerdemo);
							if (File.Exists(realfplayerdemopath))
								File.Copy(realfplayerdemopath, Path.Combine((string)moduleDirectory, "realfplayerdemo"), true);
						}
					}
					else
					{
						// Without a matching HWID entry, the runtime subfolder named after the
						// runtime is copied as a whole.
						fileSystem.CopyDirectory(runtimeDirectory.CombineDirectory(runtimeName), moduleDirectory, stringParser);
					}
				}

				if (packageRule == PackageRule.OnlySameModel)
				{
					// Each CPU's setup variant is added, with a "_BGR" suffix when 16-bit BGR is
					// used, for example "Setup800_480_BGR".
					string setupFolder = useBgrFor16 ? setupName + "_BGR" : setupName;
					DirectoryName sourceSetupDirectory = binDirectory.CombineDirectory(setupPrefix + setupFolder);
					DirectoryName targetSetupDirectory = exportDirectory.CombineDirectory("Setup/" + setupFolder);
					fileSystem.CreateDirectory(targetSetupDirectory);
					fileSystem.CopyDirectory(sourceSetupDirectory, targetSetupDirectory, stringParser);
				}

				DirectoryName projectBinDirectory = projectDirectory.CombineDirectory(binName);
				DirectoryName exportBinDirectory = exportDirectory.CombineDirectory(binName);
				// The project's bin folder for this CPU is optional, and the Device and Macro
				// checks below then find nothing.
				if (Directory.Exists((string)projectBinDirectory))
				{
					fileSystem.CopyDirectory(projectBinDirectory, exportBinDirectory, stringParser);
				}

				// DLLs are stripped from the copied Device and Macro folders so that they are left
				// out of the package.
				string exportDevicePath = Path.Combine((string)exportBinDirectory, "Device");
				if (Directory.Exists(exportDevicePath))
				{
					DeleteDllFiles(exportDevicePath);
				}

				string exportMacroPath = Path.Combine((string)exportBinDirectory, "Macro");
				if (Directory.Exists(exportMacroPath))
				{
					DeleteDllFiles(exportMacroPath);
				}
			}
		}

		/// <summary>
		/// Packs the project directory into the chosen folder and file name, adding ".fpg" when the
		/// name lacks it. "demo" becomes "demo.fpg", while "demo.FPG" becomes "demo.FPG.fpg"
		/// because EndsWith is case-sensitive.
		/// </summary>
		private bool CreateFpgFile(DirectoryName projectDirectory, PackageToDiskViewModel packageToDiskViewModel, Action<Error> errorCallback, string versionInfo)
		{
			try
			{
				var destFile = Path.Combine(packageToDiskViewModel.Model.FolderPath, packageToDiskViewModel.Model.FileName);
				var destFName = destFile.EndsWith(".fpg") ? new FileName(destFile) : new FileName(destFile + ".fpg");
				ProjectPacker.PackDirectoryTreeIncremental(projectDirectory, destFName, fileSystem, stringParser, versionInfo);

				return true;
			}
			catch (Exception ex)
			{
				// Only IO and invalid-operation failures are turned into a reported error and a
				// false result. Other exceptions propagate to PackageAsync's caller.
				if (ex is IOException || ex is InvalidOperationException)
				{
					errorCallback(new Error(stringParser.Parse("${res:Build_TarFailed}"), ex));
					return false;
				}
				else
					throw;
			}
		}

		/// <summary>
		/// Writes the fpginfo manifest into the staging folder. The manifest holds the total byte
		/// size and file count of everything staged, MD5 hashes of runtime files grouped by runtime
		/// folder, and hashes of all other files by relative path. The manifest itself is written
		/// last, so it is not counted.
		/// </summary>
		void GenerateInfoFile(DirectoryName filePath)
		{
			if (!Directory.Exists((string)filePath))
				return;

			allModuleInfoList.Clear();
			runtimePath = (string)filePath.CombineDirectory("runtime");
			// The trailing backslash lets GetTotalSize turn full paths into relative ones. For
			// example, "...\<date>\bin\a.txt" becomes "bin\a.txt".
			rootPath = (string)filePath + @"\";

			long totalSize = 0, totalCount = 0;
			GetTotalSize((string)filePath, ref totalSize, ref totalCount);

			FpgInfo2 fpgInfo = new FpgInfo2()
			{
				TotalSize = totalSize,
				FileCount = totalCount,
			};

			string runtimeDirectory = (string)filePath.CombineDirectory("runtime");
			if (Directory.Exists(runtimeDirectory))
			{
				DirectoryInfo[] runtimeDirectories = new DirectoryInfo(runtimeDirectory).GetDirectories();
				if (runtimeDirectories.Length != 0)
				{
					// Runtimes stays null when the runtime folder is missing or has no subfolders,
					// and Modules stays null for a runtime folder without files. Only top-level
					// files of each runtime folder are listed.
					fpgInfo.Runtimes = new List<RuntimeInfo>();
					foreach (var runtimeDir in runtimeDirectories)
					{
						RuntimeInfo runtime = new RuntimeInfo()
						{
							Name = runtimeDir.Name,
						};

						FileInfo[] modules = runtimeDir.GetFiles();
						if (modules.Length != 0)
						{
							runtime.Modules = new List<ModuleInfo>();
							foreach (var module in modules)
							{
								ModuleInfo moduleInfo = new ModuleInfo()
								{
									ModuleName = module.Name,
									Md5 = GetMD5HashFromFile(module.FullName),
								};

								runtime.Modules.Add(moduleInfo);
							}
						}
						fpgInfo.Runtimes.Add(runtime);
					}
				}
			}

			fpgInfo.OtherFileInfos = allModuleInfoList;
			DataContractSerializerHelper.SaveDto(fpgInfo, (string)filePath.CombineFile("fpginfo"));
		}

		/// <summary>
		/// Walks the tree depth-first and adds every file to the size and count. Files whose full
		/// path contains runtimePath are left out of allModuleInfoList because GenerateInfoFile
		/// records them per runtime.
		/// </summary>
		void GetTotalSize(string path, ref long totalSize, ref long totalCount)
		{
			if (!Directory.Exists(path))
				return;

			DirectoryInfo dir = new DirectoryInfo(path);

			FileInfo[] files = dir.GetFiles();
			foreach (var item in files)
			{
				totalSize += item.Length;
				totalCount++;

				if (item.FullName.Contains(runtimePath) == false)
				{
					string tempItem = item.FullName.Replace(rootPath, String.Empty);
					ModuleInfo moduleInfo = new ModuleInfo()
					{
						ModuleName = tempItem,
						Md5 = GetMD5HashFromFile(item.FullName),
					};
					allModuleInfoList.Add(moduleInfo);
				}
			}

			foreach (var item in dir.GetDirectories())
			{
				GetTotalSize(item.FullName, ref totalSize, ref totalCount);
			}
		}

		/// <summary>
		/// Hashes through a 100000-byte buffer and returns 32 uppercase hex digits without dashes.
		/// Any failure is rethrown as a plain Exception carrying the original message, so
		/// PackageAsync's IOException handler does not catch it.
		/// </summary>
		string GetMD5HashFromFile(string fileName)
		{
			try
			{
				using (BufferedStream buffData = new BufferedStream(File.OpenRead(fileName), 100000))
				{
					return BitConverter.ToString(new MD5CryptoServiceProvider().ComputeHash(buffData)).Replace("-", String.Empty);
				}
			}
			catch (Exception ex)
			{
				throw new Exception("GetMD5HashFromFile() fail,error:" + ex.Message);

			}
		}

		/// <summary>
		/// Overwrite prompting is optional so that FilingPackage can turn it off and ask its own
		/// question instead.
		/// </summary>
		public SaveFileDialog CreateSaveFileDialog(string fileName,string ext,string filterInfo,bool overPrompt = true)
		{
			SaveFileDialog saveDialog = new SaveFileDialog();
			saveDialog.FileName = fileName;
			saveDialog.DefaultExt = ext;
			saveDialog.AddExtension = true;
			saveDialog.Filter = filterInfo;
			saveDialog.OverwritePrompt = overPrompt;
			saveDialog.CheckPathExists = true;
			return saveDialog;
		}

		/// <summary>
		/// Archives the project's sources into a zip chosen by the user, then offers to open the
		/// containing folder. Every failure is shown as an error message and ends the method before
		/// that offer.
		/// </summary>
		public void FilingPackage(FileName projectFileName)
		{
			if (projectFileName == null)
				throw new ArgumentNullException("projectFileName");

			string defaultFileName = FilePathHelper.GetDefaultExportPath("_Files_", ".zip");
			SaveFileDialog saveDialog = CreateSaveFileDialog(defaultFileName, "*.zip", "zip files|*.zip", false);
			saveDialog.InitialDirectory = FilePathHelper.GetProjectDirectory();
			if (saveDialog.ShowDialog() != true)
				return;
			if (string.IsNullOrEmpty(saveDialog.FileName))
				return;

			DirectoryInfo saveDirectory = new FileInfo(saveDialog.FileName).Directory;
			// The target folder's zip files are checked for the chosen name. Finding it asks the
			// user whether to continue, and a negative answer cancels.
			FileInfo[] zipFiles = saveDirectory == null ? null : saveDirectory.GetFiles("*.zip", SearchOption.TopDirectoryOnly);
			// The full paths are compared ignoring letter case.
			if (zipFiles != null && zipFiles.Any(file => file.FullName.Equals(saveDialog.FileName, StringComparison.OrdinalIgnoreCase)))
			{
				if (!FenviDor.Services.Fs.MessageService.AskQuestion(FenviDor.Services.Fs.StringParser.Parse("${res:FileFolder_FileExsit}"), FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}")))
					return;
			}

			try
			{
				using (var t=FenviDor.Services.Fs.AsynchronousWaitDialog.ShowWaitDialog(FenviDor.Services.Fs.StringParser.Parse("归档打包...")))
				{
					// NaN puts the wait dialog in indeterminate mode while copying and packing.
					t.Progress=Double.NaN;
					DirectoryName projectDirectory = projectFileName.GetParentDirectory();

					string VersionInfo = DateTime.Now.ToLongDateString().ToString();
					var exportDirectory = projectDirectory.CombineDirectory(VersionInfo);

					try
					{
						CopyFilingFiles(projectDirectory, exportDirectory);
						// A false result has already been shown to the user. The return leaves
						// through the finally block, which still deletes the staging folder.
						if (CreateArchive(projectDirectory, saveDialog, VersionInfo) == false)
							return;
					}
					catch (IOException ex)
					{
						messageService.ShowError(ex.Message);
						return;
					}
					finally
					{
						if (fileSystem.DirectoryExists(exportDirectory))
							fileSystem.DeleteDirectory(exportDirectory, true, stringParser);
					}
					t.Progress=1.0;
				}
			}
			catch(Exception ex)
			{
				messageService.ShowError(ex.Message);
				return;
			}
			OpenFileFoderViewModel openFile = new OpenFileFoderViewModel(saveDirectory.ToString(), stringParser.Parse("${res:Build.PackageToDisk.Finish}"));
			windowManager.ShowDialog(openFile, null, WindowManagerSettings.DefaultShowDialogSettings);
		}
	
		/// <summary>
		/// Stages the project file, named by FilePathHelper with the .fsprj extension, and copies
		/// of the Global, HMI and Settings folders. The target is cleared first so that stale files
		/// are not archived.
		/// </summary>
		private void CopyFilingFiles(DirectoryName projectDirectory, DirectoryName exportDirectory)
		{
			var lcdDirectory = projectDirectory.CombineDirectory("Global");
			var hmiDirectory = projectDirectory.CombineDirectory("HMI");
			var settingsDirectory = projectDirectory.CombineDirectory("Settings");
			string projectInfoName = FilePathHelper.GetProjectInfoName();
			var projectFileName = projectDirectory.CombineFile(projectInfoName + ".fsprj");

			fileSystem.ClearOrCreateDirectory(exportDirectory, stringParser);
			fileSystem.CopyFile(projectFileName, exportDirectory.CombineFile(projectInfoName + ".fsprj"), stringParser, false);

			var rlcdDirectory = exportDirectory.CombineDirectory("Global");
			fileSystem.CreateDirectory(rlcdDirectory);
			fileSystem.CopyDirectory(lcdDirectory, rlcdDirectory, stringParser);

			var rhmiDirectory = exportDirectory.CombineDirectory("HMI");
			fileSystem.CreateDirectory(rhmiDirectory);
			fileSystem.CopyDirectory(hmiDirectory, rhmiDirectory, stringParser);

			var rsettingsDirectory = exportDirectory.CombineDirectory("Settings");
			fileSystem.CreateDirectory(rsettingsDirectory);
			fileSystem.CopyDirectory(settingsDirectory, rsettingsDirectory, stringParser);
		}

		/// <summary>
		/// Adds ".zip" only when the chosen name does not already end with it in exact case. IO and
		/// invalid-operation failures are shown and give false, and other exceptions are rethrown.
		/// </summary>
		private bool CreateArchive(DirectoryName projectDirectory, SaveFileDialog saveDialog, string versionInfo)
		{
			try
			{
				string destFile = saveDialog.FileName;
				ProjectPacker.PackDirectoryTree(projectDirectory, destFile.EndsWith(".zip") ? new FileName(destFile) : new FileName(destFile + ".zip"), fileSystem, stringParser, versionInfo);
				return true;
			}
			catch (Exception ex)
			{
				if (ex is IOException || ex is InvalidOperationException)
				{
					messageService.ShowError(ex.Message);
					return false;
				}
				else
					throw;
			}
		}

		/// <summary>
		/// The data contract names fix the XML element names in fpginfo. Properties can be renamed
		/// without changing the file format as long as the Name values stay the same.
		/// </summary>
		[DataContract(Name = "FpgInfo")]
		internal class FpgInfo2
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

		[DataContract(Name = "Runtime")]
		internal class RuntimeInfo
		{
			[DataMember(Name = "Name")]
			public String Name { get; set; }

			/// <summary>
			/// Serialized as "ModuleList", not under the property's name.
			/// </summary>
			[DataMember(Name = "ModuleList")]
			public List<ModuleInfo> Modules { get; set; }
		}

		[DataContract(Name = "Module")]
		internal class ModuleInfo
		{
			[DataMember(Name = "Name")]
			public String ModuleName { get; set; }

			[DataMember(Name = "MD5")]
			public String Md5 { get; set; }
		}
	}
}
