/*
 * Brings an HMI project that an older build of the software saved up to the running build, then
 * repairs window and recipe data inside it. Initialize loads the project file once and records
 * three versions. DoUpdate compares them, asks the user when the project is prepared, and backs
 * the folder up into Backups unless an earlier GlobalBackup stands in. It then runs every injected
 * IHmiProjectUpdater and finally SoftwareUpgrade, whose database steps are guarded by the build
 * stored in the project. The sync methods walk the windows that AllWindows loads lazily: they
 * rebuild operation-log and vectorgraph data, give duplicate graphic ids fresh ones, and convert
 * old recipe displays and their formulas.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using Torvoto.Annotations;
using Torvoto.Core;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Components.Common;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Components.Parts.RecipePart;
using FenviDor.Components.Parts.SingleSelectorPart;
using FenviDor.Components.Parts.SlidingPart;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.DAL;
using FenviDor.GraphicsDesign;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Components;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Formula;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Components;
using FenviDor.Hmi.Models.Components.Common;
using FenviDor.Hmi.Models.Components.Common.Variable;
using FenviDor.Hmi.Models.Components.Parts;
using FenviDor.Hmi.Models.Components.Parts.NumericCharPart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart;
using FenviDor.Hmi.Models.Components.Parts.RecipePart.DataConfig;
using FenviDor.Hmi.Models.Components.Parts.SingleSelectorPart;
using FenviDor.Hmi.Models.Components.Parts.SlidingPart;
using FenviDor.Hmi.Models.Components.Parts.SwitchChangePart;
using FenviDor.Hmi.Models.Components.Parts.SwitchPart;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using FenviDor.HMI.Formula;
using FenviDor.HMI.Window;
using FenviDor.Models.HMI;
using FenviDor.Options;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using ICSharpCode.Core;
using StringParser = ICSharpCode.Core.StringParser;

namespace FenviDor.Project
{
    ///<summary>
    ///Provides methods to update a HMI Project.
    ///</summary>
    public class HmiProjectUpdater
    {
        /// <summary>
        /// UpdateCore runs these in enumeration order, after any backup has succeeded, and gives
        /// each one the project directory and the version the project file reports.
        /// </summary>
        private readonly IEnumerable<IHmiProjectUpdater> _projectUpdaters;
        private readonly IMessageService _messageService;
        private readonly IStringParser _stringParser;
        private readonly IProductInformation _productInformation;
        private readonly IFsProjectStatusService _projectStatusService;
        private readonly IFileSystem _fileSystem;
        /// <summary>
        /// Set only after the project file and its versions have been read, so an Initialize that
        /// throws while loading can be called again; a second successful call throws.
        /// </summary>
        private bool _initialized;
        private FileName _projectFileName;
        private DirectoryName _projectDirectory;
        private FsProjectDto _projectDto;
        /// <summary>
        /// _currentVersion is the running software's version and _documentVersion is the version
        /// the project file reports; DoUpdate takes the upgrade path only when the first is newer.
        /// </summary>
        private Version _currentVersion;
        private Version _documentVersion;
        /// <summary>
        /// Parsed from the project's SoftwareVersion text. Every step in SoftwareUpgrade tests its
        /// Major and Build against a fixed build threshold. A text with only major and minor gives
        /// Build -1, which passes every Build test.
        /// </summary>
        private Version _softwareVersion;
        /// <summary>
        /// Comes from the project status service. Only a prepared project gets the confirmation
        /// question in DoUpdate and the backup in UpdateCore.
        /// </summary>
        private bool _isProjectPrepared;
        /// <summary>
        /// Together with _password, tells Backup and GlobalBackup to encrypt the copied project
        /// file again. Only the newer encryption scheme uses the password.
        /// </summary>
        private bool _isDecrypt;
        private string _password;
        /// <summary>
        /// Keeps InitialWindowAndComponent to at most one run between Initialize calls; whichever
        /// version step reaches window initialization first sets it.
        /// </summary>
        private bool _isInitWindow;
        /// <summary>
        /// Cache behind AllWindows, where null means load on the next access. Initialize,
        /// UpdateOperationlogDataSync and RecipeComponentsDataSync clear it so they see the windows
        /// as currently stored.
        /// </summary>
        private IEnumerable<HmiWindowModel> _allWindows;
        /// <summary>
        /// GlobalBackup sets this and UpdateCore consumes it. UpdateCore clears it on every path
        /// that reaches the backup check, so it replaces at most one automatic backup.
        /// </summary>
        private bool isExecuteGlobalBackup;
        /// <summary>
        /// Mirrors _softwareVersion after Initialize; assigning it later does not change the
        /// version that SoftwareUpgrade tests.
        /// </summary>
        public Version SoftVersion { get; set; }
        /// <summary>Initializes a new instance of the <see cref="HmiProjectUpdater" /> class.</summary>
        /// <param name="messageService">The service to display message boxes.</param>
        /// <param name="stringParser">The service to parse string.</param>
        /// <param name="productInformation">The service to provider product information.</param>
        /// <param name="projectStatusService">The service to check project status.</param>
        /// <param name="fileSystem">The service to access file system.</param>
        /// <param name="projectUpdaters">The updaters who update some special objects belongs to the project.</param>
        public HmiProjectUpdater([NotNull] IMessageService messageService,
            [NotNull] IStringParser stringParser, [NotNull] IProductInformation productInformation,
            [NotNull] IFsProjectStatusService projectStatusService,
            [NotNull] IFileSystem fileSystem,
            [NotNull] IEnumerable<IHmiProjectUpdater> projectUpdaters)
        {
            // All six dependencies are required, and the first null argument throws before any
            // field is assigned.
            if (messageService == null) throw new ArgumentNullException("messageService");
            if (stringParser == null) throw new ArgumentNullException("stringParser");
            if (productInformation == null) throw new ArgumentNullException("productInformation");
            if (projectStatusService == null) throw new ArgumentNullException("projectStatusService");
            if (fileSystem == null) throw new ArgumentNullException("fileSystem");
            if (projectUpdaters == null) throw new ArgumentNullException("projectUpdaters");

            _messageService = messageService;
            _stringParser = stringParser;
            _productInformation = productInformation;
            _projectStatusService = projectStatusService;
            _fileSystem = fileSystem;
            _projectUpdaters = projectUpdaters;
        }

        /// <summary>Loads the project file and reads its version information.</summary>
        /// <param name="projectFileName">The project file.</param>
        /// <param name="isDecrypt">Whether the project file has been decrypted.</param>
        /// <param name="password">The password it was decrypted with (none for a file of the old scheme).</param>
        public void Initialize([NotNull] FileName projectFileName, bool isDecrypt, string password = null)
        {
            // The instance is single-use: a second Initialize throws rather than reading another
            // project.
            if (projectFileName == null) throw new ArgumentNullException("projectFileName");
            if (_initialized) throw new InvalidOperationException("Already initialized.");

            _projectFileName = projectFileName;
            _projectDirectory = projectFileName.GetParentDirectory();
            // Reads the whole project file as an FsProjectDto. A read or parse failure propagates
            // and leaves the instance uninitialized.
            _projectDto = DataContractSerializerHelper.LoadDto<FsProjectDto>(projectFileName);
            _currentVersion = Versioning.GetVersion();
            _documentVersion = _projectDto.GetVersion();
            // new Version throws on a missing or malformed SoftwareVersion text, again before
            // _initialized is set.
            _softwareVersion = new Version(_projectDto.SoftwareVersion);
            _isProjectPrepared = _projectStatusService.IsProjectPrepared(_projectDirectory);

            _initialized = true;
            _isDecrypt = isDecrypt;
            _password = password;
            _isInitWindow = false;

            // Drops any earlier window cache, so the first access to AllWindows loads from this
            // project's directory.
            _allWindows = null;
            SoftVersion = _softwareVersion;
        }

private IEnumerable<HmiWindowModel> AllWindows
{
get
{
// Loaded lazily because only window-related steps and the sync methods need it.
// ParallelLoadWindows reads the project's windows once, and the result is reused until a method
// sets the field back to null.
if (_allWindows == null)
{
_allWindows = HmiWindowModel.ParallelLoadWindows(_projectDirectory);
}

return _allWindows;
}
}

/// <summary>
/// Guards DoUpdate, which reads the versions and directory that Initialize sets.
/// </summary>
private void CheckIsInitialized()
{
if (!_initialized) throw new InvalidOperationException("Not initialized yet.");
}

/// <summary>Executes this instance.</summary>
/// <returns>true if the project is up to date or was updated; otherwise false.</returns>
public bool DoUpdate()
{
CheckIsInitialized();

// Version compares Major, Minor, Build and Revision in turn. With running 3.1.15091.0 and project
// 3.1.15091.0 the project counts as current, so no question, backup or updater runs.
// SoftwareUpgrade still applies any build-guarded steps and its cleanup tail.
if (_currentVersion <= _documentVersion)
{

// The using block disposes the wait dialog even when a step throws.
using (var waittingDialog = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HMI_UpgradeProjectCaption}")))
{
SoftwareUpgrade(waittingDialog);
}

return true;
}

var upgradeSuccess = false;
// Only a prepared project gets the question, and declining returns false before anything is
// changed. An unprepared project goes straight to UpdateCore without asking.
if (_isProjectPrepared)
{
if (!_messageService.AskQuestion(
_stringParser.Format("${res:HMI_UpgradeProjectMesaage}", _productInformation.ProductName) +
Environment.NewLine +
Environment.NewLine +
_stringParser.Parse("${res:HMI_UpgradeProjectMesaage2}"),
_stringParser.Parse("${res:HMI_UpgradeProjectCaption}")))
{
return false;
}

// Records that the user confirmed. It gates the brand-type block below, so an unprepared project
// never reaches that block.
upgradeSuccess = true;
}

using (var indicator = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HMI_UpgradeProjectCaption}")))
{
// UpdateCore makes the backup and runs the updaters. When it returns false the dialog closes and
// DoUpdate reports failure without running SoftwareUpgrade.
var success = UpdateCore();

if (success)
{
// Runs after the updaters, so the version steps see the project as the updaters left it.
SoftwareUpgrade(indicator);
if (upgradeSuccess)
{
//3.0.14007与3.1.15091的区别是是否合并全局组态.
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 14007)
    {
        var oldOem = HMIBrandTypeDAL.OldProjectOEMName;
        // The OEM name recorded for the old project decides the value: the fixed name compared
        // here sets the flag directly.
        if (oldOem == "305")
        {
            //升级过来的项目,外部OEM的是305往内部OEM转,视为全局组态
            HMIBrandTypeDAL.isGlobalMatic = true;
        }
        else
        {
            // For every other OEM name, the result of GetBrandTypeInfo becomes the flag.
            HMIBrandTypeDAL.isGlobalMatic = HMIBrandTypeDAL.GetBrandTypeInfo();
        }
    }
}
}

// Reports UpdateCore's result. An exception from SoftwareUpgrade propagates after the dialog has
// been disposed.
return success;
}
}


/// <summary>取得软件的升级日志
/// </summary>
private string getUpdateLog()
{
// Returns the downloaded change-log text. If the download fails for any reason, it shows a message
// and returns an empty string.
var log = string.Empty;
var cultureOptions = IoC.Resolve<ICultureOptions>();
// OEM builds always use the English file name. Otherwise a current UI language code of zh,
// compared case-insensitively, selects the Chinese-named log.
var logFileName = ProductInformation.IsOem ? "ChangeLog.txt" :
cultureOptions.CurrentLanguage.Code.Equals("zh", StringComparison.InvariantCultureIgnoreCase) ? "更新日志.txt" : "ChangeLog.txt";
// Three cases choose the base address: OEM builds use a path that contains the OEM name, products
// whose name contains Preview use the preview folder, and all others use the release folder.
var url = ProductInformation.IsOem ? "http://oem.example/" + ProductInformation.OemName + "/Studio/Packages/" : ProductInformation.ProductName.Contains("Preview") ? "http://downloads.example/Preview/Packages/" : "http://downloads.example/v3/Packages/";

// Repeats the file-name choice made for logFileName, so both give the same name in each case.
var logfileUrl = ProductInformation.IsOem ? $"{url}{logFileName}" : cultureOptions.CurrentLanguage.Code.Equals("zh", StringComparison.InvariantCultureIgnoreCase) ? $"{url}更新日志.txt" : $"{url}ChangeLog.txt";

try
{
var client = new WebClient();
log = client.DownloadString(new Uri(logfileUrl));
}
catch (Exception)
{
ICSharpCode.Core.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:Update_DownloadLogFailed}"));
}

return log;
}

/// <summary>复制文件
/// </summary>
/// <param name="sourcePath"></param>
/// <param name="savePath"></param>
private void CopyFilesToTargetPath(string sourcePath, string savePath)
{
// Creates the target first so files can be copied into it. Files already in the target are
// overwritten, and nothing is deleted from it.
if (!Directory.Exists(savePath))
{
Directory.CreateDirectory(savePath);
}

// Files at this level are copied before subfolders are visited. Paths are joined with a backslash,
// so the method works with Windows-style paths.
string[] directionName = Directory.GetDirectories(sourcePath);
string[] fileName = Directory.GetFiles(sourcePath);
if (fileName.Length != 0)
{
for (int i = 0; i < fileName.Length; i++)
{
// The third argument, true, overwrites a file of the same name in savePath.
File.Copy(sourcePath + "\\" + Path.GetFileName(fileName[i]), savePath + "\\" + Path.GetFileName(fileName[i]), true);
}
}

if (directionName.Length != 0)
{
foreach (var dir in directionName)
{
Directory.GetDirectories(sourcePath + "\\" + Path.GetFileName(dir));
// Each subfolder is copied into a same-named subfolder of savePath, and the recursion ends at
// folders that have no subfolders.
CopyFilesToTargetPath(sourcePath + "\\" + Path.GetFileName(dir), savePath + "\\" + Path.GetFileName(dir));//递归
}
}
}

private bool UpdateCore()
{
var backuped = false;
//backup
if (_isProjectPrepared)
{
// A GlobalBackup made just before stands in for this backup once. The flag is cleared so a later
// update backs up again.
if (isExecuteGlobalBackup)
{
isExecuteGlobalBackup = false;
}
else
{
// A failed backup stops the update before any updater touches the project, so the project stays as
// it was.
backuped = Backup();
if (!backuped)
{
return false;
}
}
}

// Also clears the flag for unprepared projects, which get no backup either way.
if (isExecuteGlobalBackup)
{
isExecuteGlobalBackup = false;
}

// Each updater receives the version the project file reported, not the running version. An
// exception from one stops the rest and propagates to DoUpdate.
foreach (var updater in _projectUpdaters)
updater.Update(_projectDirectory, _documentVersion);

// The Backups folder is opened only after this call made a backup; Process.Start with a folder
// path opens it in the shell's file browser.
var logDirPath = Path.Combine(_projectDirectory.FullPath, "Backups");
if (backuped && Directory.Exists(logDirPath))
{
System.Diagnostics.Process.Start(logDirPath);
}
return true;
}

private bool Backup()
{
// Example: project file Line1 with document version 3.1.14007.0 gives Backups\Line1_3.1, because
// ToString(2) keeps only major and minor. Every document version with the same major and minor
// maps to the same folder.
var directory = _projectDirectory.CombineDirectory("Backups").CombineDirectory(_projectFileName.GetFileNameWithoutExtension() + "_" + _documentVersion.ToString(2));
// An existing folder is never overwritten. The user sees an error and the update stops, so a
// second upgrade from the same major and minor is blocked until that folder is moved.
if (_fileSystem.DirectoryExists(directory))
{
_messageService.ShowError(_stringParser.Format("${res:HMI_UpgradeProject_Backup_DirecotryExists}", directory));
return false;
}

try
{
_fileSystem.CopyDirectory(_projectDirectory, directory, "Backups");
// When the project was opened decrypted, the copied project file is encrypted again as the project
// was, so that the backup opens with the password its settings hold. The working project file is left
// as it is.
if (_isDecrypt)
{
EncryptBackupFile(directory.FullPath + "\\" + _projectFileName.GetFileName());
}
return true;
}
catch (PathTooLongException ex)
{
// A too-long path puts an explanatory text in front of the exception message; otherwise both
// failure paths behave alike.
_messageService.ShowError(_stringParser.Format("${res:HMI_UpgradeProject_BackupFailed}", _stringParser.Parse("${res:HMI_UpgradeProject_Backup_PathTooLong}") + ex.Message));

try
{
// Removes the partly copied folder so a retry does not hit the existing-folder check. A failed
// delete is ignored, since the original error has already been shown.
_fileSystem.DeleteDirectory(directory);
}
catch (Exception)
{
}
return false;
}
catch (Exception ex)
{
_messageService.ShowError(_stringParser.Format("${res:HMI_UpgradeProject_BackupFailed}", ex.Message));

try
{
_fileSystem.DeleteDirectory(directory);
}
catch (Exception)
{
}
return false;
}
}

private void EncryptBackupFile(string projectName)
{
// FsProjectService.isOldEncryptVersion chooses the scheme. The old scheme's static
// EncryptProjectFile rewrites the file in place with its whole text encrypted under the fixed
// public key and needs no password. The newer scheme uses the password given to Initialize.
if (FsProjectService.isOldEncryptVersion)
{
EncryptProjectFile(projectName);
}
else
{
FsProjectService.EncryptProjectFile(projectName, _password);
}
}

/// <summary>工程加密备份
/// </summary>
/// <param name="projectName"></param>
public static void EncryptProjectFile(string projectName)
{
//读取文件内容
var contentStr = Md5EncryptDecryptHelper.Encrypt(File.ReadAllText(projectName), Md5EncryptDecryptHelper.PublicKey);
//文件回写新的内容
File.WriteAllText(projectName, contentStr);
}
/// <summary>
/// 软件升级逻辑
/// </summary>
private void SoftwareUpgrade(IProgressMonitor progressMonitor)
{
// Each block below is a step guarded by the build stored in the project. A project saved by build
// B runs, in source order, every step whose threshold is at least B, and every step when Major is
// below 3. Example: build 13500 skips all steps through 13442 and runs 13610, 13638 and each later
// step.
if (_softwareVersion == null)
return;
// One HmiProjectFix is shared by every step that initializes windows or fixes window data.
var hmiProjectFix = new HmiProjectFix(_projectDirectory);
// Progress restarts at 0 here. Each IncreaseProcess adds 0.1 and stops at 1, so the bar is full
// after about ten steps while later steps keep running.
progressMonitor.Progress = 0;

// Only this branch prepares the database file. When it does, it also calls UpgradeTo12180, which
// the 12180 step calls again later.
if (_softwareVersion.Major < 3)
{
progressMonitor.TaskName = $"Run script of 3.0 initialize.";
// Windows are initialized here only when InitDBFile reports that it initialized the database. The
// flag then keeps later steps from initializing windows again.
var hasInit = DALInit.InitDBFile(_projectDirectory);
if (hasInit)
{
_isInitWindow = true;
IncrementalDAL.UpgradeTo12180(_projectDirectory);
// Gets a tenth of the progress range as a sub-task. The argument is true here and in the 11748 and
// 12658 steps, and false in the 11843 step.
hmiProjectFix.InitialWindowAndComponent(true, progressMonitor.CreateSubTask(0.1));
}
}

//SQLite
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 11488)
{
// The TaskName text is only shown to the user. The build number in the guard alone decides whether
// a step runs, and a few labels below name a different build than their guard.
progressMonitor.TaskName = $"Run script of 3.0.11488.0";
IncreaseProcess(progressMonitor);
UpdateOPCUATable(_projectDirectory);
}

if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 11510)
{
progressMonitor.TaskName = $"Run script of 3.0.11510.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
IncrementalDAL.UpgradeTo11510(_projectDirectory);
BuildCacheDAL.CreateTable(_projectDirectory);
}

if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 11609)
{
progressMonitor.TaskName = $"Run script of 3.0.11609.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
StringTableDAL.CreateTable(_projectDirectory);
}
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 11628)
{
progressMonitor.TaskName = $"Run script of 3.0.11628.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
IncrementalDAL.UpgradeTo11628(_projectDirectory);
}
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 11691)
{
progressMonitor.TaskName = $"Run script of 3.0.11691.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
FSTablesInfoDAL.CreateTable(_projectDirectory);
// Registers the two operation-record tables by name, then adds the operation-record trigger for
// this project.
FSTablesInfoDAL.InsertFSTablesInfo("OperationRecordComponent");
FSTablesInfoDAL.InsertFSTablesInfo("OperationRecordTextLib");
OperationRecordDAL.CreateTrigger(_projectDirectory);
}
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 11697)
{
progressMonitor.TaskName = $"Run script of 3.0.11697.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
AlarmAndEventInfoDAL.CreateTable(_projectDirectory);
IncrementalDAL.UpgradeTo11697(_projectDirectory);
}

if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 11744)
{
progressMonitor.TaskName = $"Run script of 3.0.11744.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
IncrementalDAL.UpgradeTo11744(_projectDirectory);
// The inserts need the FSTablesInfo table from the 11691 step; the check skips them on a database
// that lacks it, while the triggers below are still created.
if (DALInit.IsTableExists("FSTablesInfo"))
{
FSTablesInfoDAL.InsertFSTablesInfo("AlarmAndEventDetailInfo");
FSTablesInfoDAL.InsertFSTablesInfo("StringTableInfo");
FSTablesInfoDAL.InsertFSTablesInfo("StringTableContent");

}
AlarmAndEventInfoDAL.CreateTrigger(_projectDirectory);
StringTableDAL.CreateTrigger(_projectDirectory);
}
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 11748)
{
progressMonitor.TaskName = $"Run script of 3.0.11748.0";
//text库按钮字符串个数不超过5个
DALInit.SetProjectDir(_projectDirectory);
hmiProjectFix.DatabaseWindowInfoFix(progressMonitor);
// The column is added only when a connection string could be set and the column is missing, so it
// is never added twice.
if (SQLiteHelper.SetConnectString(_projectDirectory.FullPath))
{
if (!DALInit.IsColumnExists("OperationRecordComponent", "IsRecordChanges"))
{
OperationRecordDAL.AddOperationRecordComponentColumn("ALTER TABLE OperationRecordComponent ADD COLUMN [IsRecordChanges] BOOLEAN DEFAULT '''FALSE''' NOT NULL");
}
}
// Only the first step that reaches window initialization runs it; later steps see _isInitWindow
// already set.
if (!_isInitWindow)
{
_isInitWindow = true;
hmiProjectFix.InitialWindowAndComponent(true, progressMonitor.CreateSubTask(0.1));
}
}
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 11771)
{
progressMonitor.TaskName = $"Run script of 3.0.11771.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
IncrementalDAL.UpgradeTo11771(_projectDirectory);
}
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 11822)
{
progressMonitor.TaskName = $"Run script of 3.0.11822.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
VariableTagDAL.CreateTable(_projectDirectory);
}

if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 11843)
{
progressMonitor.TaskName = $"Run script of 3.0.11843.0";
DALInit.SetProjectDir(_projectDirectory);
if (!_isInitWindow)
{
_isInitWindow = true;
hmiProjectFix.InitialWindowAndComponent(false, progressMonitor.CreateSubTask(0.1));
}

IncrementalDAL.UpgradeTo11843(_projectDirectory);
}
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 11857)
{
progressMonitor.TaskName = $"Run script of 3.0.11857.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
IncrementalDAL.UpgradeTo11857(_projectDirectory);
}

if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 11866)
{
progressMonitor.TaskName = $"Run script of 3.0.11866.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
IncrementalDAL.UpgradeTo11866(_projectDirectory);
}
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 11879)
{
progressMonitor.TaskName = $"Run script of 3.0.11879.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
SystemSettingDAL.CreateTable(_projectDirectory);
}
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 11914)
{
progressMonitor.TaskName = $"Run script of 3.0.11914.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
VariableTagDAL.CreateTableV2(_projectDirectory);
}
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 12106)
{
DALInit.SetProjectDir(_projectDirectory);
// This step sets no task name and adds no progress.
var tagMappings = VariableTagDAL.GetTagMappingList(false);
// A null or empty mapping list skips the step. Each mapping registers a table name built from its
// device id; for example, device id 7 gives VariableTagNodeInfo_7.
if (tagMappings?.Count > 0)
{
tagMappings.ForEach(x => FSTablesInfoDAL.InsertOrUpdateFSTablesInfo($"VariableTagNodeInfo_{x.DeviceId}"));
}
}

if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 12180)
{
progressMonitor.TaskName = $"Run script of 3.0.12180.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
IncrementalDAL.UpgradeTo12180(_projectDirectory);
OperationRecordDAL.CreateTable(_projectDirectory);
}

if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 12213)
{
progressMonitor.TaskName = $"Run script of 3.0.12213.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
IncrementalDAL.UpgradeTo12213(_projectDirectory);
}

if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 12419)
{
progressMonitor.TaskName = $"Run script of 3.0.12419.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
VariableTagV2DAL.CreateTable(_projectDirectory);
}

if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 12490)
{
progressMonitor.TaskName = $"Run script of 3.0.12490.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
IncrementalDAL.UpgradeTo12490(_projectDirectory);
}

if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 12576)
{
progressMonitor.TaskName = $"Run script of 3.0.12576.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
RecipeFunctionDAL.CreateTable(_projectDirectory);
}
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 12658)
{
progressMonitor.TaskName = $"Run script of 3.0.12658.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);

if (!_isInitWindow)
{
_isInitWindow = true;
hmiProjectFix.InitialWindowAndComponent(true, progressMonitor.CreateSubTask(0.1));
}
}
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 12678)
{
progressMonitor.TaskName = $"Run script of 3.0.12678.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
IncrementalDAL.UpgradeTo12678(_projectDirectory);
}

if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 12751)
{
progressMonitor.TaskName = $"Run script of 3.0.12751.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
DataSampleInfoDAL.CreateTable(_projectDirectory);
FillBuildCacheWindowInfoInUpgrade();//填充BuildCache表,这么做只能1次性的，做多了会导致有些视图被删除
}

if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 13082)
{
progressMonitor.TaskName = $"Run script of 3.0.13082.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
IotMqttDAL.CreateTable(_projectDirectory);
}

if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 13140)
{
progressMonitor.TaskName = $"Run script of 3.0.13140.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
IotMqttDAL.AddDefauleLibraryInternalVariable(_projectDirectory);
}
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 13209)
{
progressMonitor.TaskName = $"Run script of 3.0.13165.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
PaymentDAL.CreateTable(_projectDirectory);
}

// Steps run in source order, not in build order. This 13288 step comes before the 13265 step, so a
// project at build 13270 runs this one but not the next.
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 13288)
{
progressMonitor.TaskName = $"Run script of 3.0.13265.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
BuildModeTypeDAL.CreateTable(_projectDirectory);
}

if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 13265)
{
progressMonitor.TaskName = $"Run script of 3.0.13265.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
IotMqttDAL.UpgradeTo13265(_projectDirectory);
}

//安装时间和有效时间
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 13442)
{
progressMonitor.TaskName = $"Run script of 3.0.13265.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
BuildModeTypeDAL.UpgradeTo13442(_projectDirectory);
}

if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 13610)
{
progressMonitor.TaskName = $"Run script of 3.0.13610.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
IncrementalDAL.UpgradeTo13557(_projectDirectory);
}

//Iot添加产品数据功能
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 13638)
{
progressMonitor.TaskName = $"Run script of 3.0.13638.0";
IncreaseProcess(progressMonitor);
IotMqttDAL.CreateTable(_projectDirectory);
DALInit.SetProjectDir(_projectDirectory);
IotMqttDAL.UpgradeTo13626(_projectDirectory);
}

//新增支付定价管理
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 13771)
{
progressMonitor.TaskName = $"Run script of 3.0.13771.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
IncrementalDAL.UpgradeTo13653(_projectDirectory);

}
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 13777)
{
// This step calls nothing but IncreaseProcess and SetProjectDir.
progressMonitor.TaskName = $"Run script of 3.0.13777.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
}

if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 13961)
{
progressMonitor.TaskName = $"Run script of 3.0.13961.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
FSTablesInfoDAL.InsertFSTablesInfo("PaymentManage");
PaymentDAL.CreateTrigger(_projectDirectory);
}
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 14034)
{
progressMonitor.TaskName = $"Run script of 3.0.14034.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
HMIBrandTypeDAL.CreateTable(_projectDirectory);
}

//3.10 3.0.14064
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 14064)
{
progressMonitor.TaskName = $"Run script of 3.0.14064.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
IotMqttDAL.UpgradeTo14064(_projectDirectory);
}

if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 14198)
{
// Projects at build 14198 or below meet both this guard and the next, so UpgradeTo14086 runs twice
// for them. Builds 14199 to 14215 reach it once, through the next step.
progressMonitor.TaskName = $"Run script of 3.0.14198.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
IotMqttDAL.UpgradeTo14086(_projectDirectory);
SystemSettingDAL.DeleteSystemSetting("MigradeVariableTagV2");
}

//3.11
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 14215)
{
progressMonitor.TaskName = $"Run script of 3.0.14215.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);

IotMqttDAL.UpgradeTo14086(_projectDirectory);
}
//3.11
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 14261)
{
progressMonitor.TaskName = $"Run script of 3.0.14261.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);

IotMqttDAL.UpgradeTo14254(_projectDirectory);
}

//4.0
if (_softwareVersion.Major < 3 || _softwareVersion.Build <= 15032)
{
progressMonitor.TaskName = $"Run script of 3.0.15032.0";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);

IotPlatformVariableInfoDAL.CreateTable(_projectDirectory);
}

// The tail below runs on every call, whatever the version. Even an up-to-date project is vacuumed
// and loses its temp Metadatas folder each time DoUpdate runs.
progressMonitor.TaskName = "Optimize disk space";
IncreaseProcess(progressMonitor);
DALInit.SetProjectDir(_projectDirectory);
if (SQLiteHelper.SetConnectString(_projectDirectory.FullPath))
{
try
{
// Vacuum runs only when a connection string could be set, and any failure is swallowed, so it
// never fails the upgrade.
DALInit.VacuumDB();
}
catch (Exception)
{
}
}



var metadatasPath = Path.Combine(_projectDirectory.FullPath, "temp\\Metadatas");
if (Directory.Exists(metadatasPath))
{
try
{
// Deletes the folder with everything in it. A locked file makes the delete throw; the exception is
// ignored, which can leave the folder partly removed.
Directory.Delete(metadatasPath, true);
}
catch (Exception)
{
}
}

// Leaves the data layer pointed at this project when SoftwareUpgrade returns.
DALInit.SetProjectDir(_projectDirectory);
}
/// <summary>
/// 将数据库中OPC相关信息表更新为WINO，即整合相关信息，只更新一次
/// </summary>
/// <param name="projectDirectory"></param>
private void UpdateOPCUATable(DirectoryName projectDirectory)
{
// Only creates the OPC UA server table; the step for build 11488 and below calls it.
OPCUAServerDAL.CreateTable(projectDirectory);
}

private void FillBuildCacheWindowInfoInUpgrade()
{
// Reading AllWindows loads the windows if needed. Each window's graphics are saved into the build
// cache under its UniqueId text, and only the 12751 step calls this.
if (AllWindows != null)
{
foreach (var win in AllWindows)
{
HmiWindowHelper.SaveBuildCacheWindowInfo(win.UniqueId.ToString(), win.Graphics.ToList<IGraphicModel>());
}
}
}

/// <summary>
/// 每次递增量
/// </summary>
private void IncreaseProcess(IProgressMonitor progressMonitor, double step = 0.1)
{
// A null monitor or a full bar is left unchanged. Example: at 0.95 a step of 0.1 gives 1.05, which
// is clamped to 1; at 0.3 it gives 0.4.
if (progressMonitor == null || progressMonitor.Progress >= 1d)
{
return;
}

progressMonitor.Progress = progressMonitor.Progress + step > 1 ? 1 : progressMonitor.Progress + step;
}


/// <summary>
/// Rebuilds operation-log data for every window with the given SN, at most once per project.
/// </summary>
public void OperationlogDataSync(int SN)
{
if (AllWindows != null)
{
var keyStr = "SettingKeyLogSynchronization";
// The setting is written only after the loop finishes. If something inside the loop throws, the
// setting stays unwritten and the sync runs again next time.
if (!SystemSettingDAL.IsSystemSettingExists(keyStr))
{
using (var waitDialog = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HMI_UpgradeProjectCaption}")))
{
waitDialog.TaskName = $"Run script of 3.0 log synchronization.";
foreach (var window in AllWindows)
{
IncreaseProcess(waitDialog);
// AllWindows supplies the window ids, but the graphics come from the currently open project's
// window service. A window that service does not return is skipped, still counts toward progress,
// and the setting is written anyway.
var win = HmiServices.ProjectService.CurrentProject?.Services.WindowService.GetWindowsById(window.UniqueId) as HmiWindowModel;
if (win != null)
{
// Graphics are passed in ascending ZIndex order.
HmiWindowHelper.OperationlogDataSync(SN, window.UniqueId.ToString(), win.Graphics.OrderBy(x => x.ZIndex));
}
}
}

SystemSettingDAL.InsertSystemSetting(keyStr, "true");
}
}
}
/// <summary>
/// Walks one list of graphics in a window and recurses into groups. KeyValuePairs must already hold
/// a dictionary. The first graphic seen with an id only registers it; each later one with the same
/// id gets a new Guid, sets isSave and, for the component types below, gets an operation-record
/// row.
/// </summary>
private void GetGropuModelDetail(List<GraphicBaseModel> graphicsBases, Guid windowId)
{
var graphicId = string.Empty;
var componentId = string.Empty;
foreach (var graphicsItem in graphicsBases)
{
var groupModel = graphicsItem as GroupGraphicModel;
if (groupModel != null)
{
GetGropuModelDetail(groupModel.Graphics, windowId);
}
else
{
if (KeyValuePairs.ContainsKey(graphicsItem.UniqueId))
{
graphicsItem.UniqueId = Guid.NewGuid();
isSave = true;
var switchModel = graphicsItem as SwitchModel;
if (switchModel != null)
{
// A switch gets a record only when its switch settings exist and UseSwitch is on, and its
// component id column stays empty.
if (switchModel.SwitchSettings != null && switchModel.SwitchSettings.UseSwitch)
{
graphicId = ComponentBaseModel.GetComponentNameWithId(graphicsItem.GraphicName, switchModel.ComponentId);
componentId = string.Empty;
}
}
else
{
var numericChar = graphicsItem as NumericCharModel;
if (numericChar != null)
{
// Numeric and character displays get a record only when they are set for input; display-only ones
// get none here.
if (numericChar.NormalData.OperationAttrib == OperationAttrib.CharInput ||
numericChar.NormalData.OperationAttrib == OperationAttrib.NumericInput)
{
graphicId = ComponentBaseModel.GetComponentNameWithId(graphicsItem.GraphicName, numericChar.ComponentId);
componentId = string.Empty;
}
}
else
{
var switchChangeModel = graphicsItem as SwitchChangeModel;
if (switchChangeModel != null)
{
// For switch-change, single-selector and sliding graphics, the display name is stored as the
// component id; a recipe display uses its component name for both values.
graphicId = ComponentBaseModel.GetComponentNameWithId(switchChangeModel.GraphicName, switchChangeModel.ComponentId);
componentId = switchChangeModel.GetDisplayName();
}
else
{
var model = graphicsItem as SingleSelectorModel;
if (model != null)
{
graphicId = ComponentBaseModel.GetComponentNameWithId(model.GraphicName, model.ComponentId);
componentId = model.GetDisplayName();
}
else
{
var slidModel = graphicsItem as SlidingModel;
if (slidModel != null)
{
graphicId = ComponentBaseModel.GetComponentNameWithId(slidModel.GraphicName, slidModel.ComponentId);
componentId = slidModel.GetDisplayName();
}
else
{
var recipeModel = graphicsItem as RecipeDisplayModel;
if (recipeModel != null)
{
graphicId = ComponentBaseModel.GetComponentNameWithId(recipeModel.GraphicName, recipeModel.ComponentId);
componentId = graphicId;
}
}
}
}
}
}
// The row is inserted under the graphic's new id, so it belongs to the renamed duplicate and not
// to the first occurrence.
if (!string.IsNullOrEmpty(graphicId))
{
OperationRecordDAL.InsertOperationRecordComponent(graphicsItem.UniqueId.ToString(), graphicId, componentId, graphicsItem.GraphicName,
windowId.ToString(), false, false);
}
}
else
{
// Key and value are the same id. The dictionary works as a set of ids already seen in this pass
// and is shared across all windows.
KeyValuePairs.Add(graphicsItem.UniqueId, graphicsItem.UniqueId);
}
}
}

}

/// <summary>
/// Works like OperationlogDataSync but keeps no completion setting, so every window is synced again
/// on each call.
/// </summary>
internal void VectorgraphDataSync()
{
if (AllWindows != null)
{
using (var waitDialog = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HMI_UpgradeProjectCaption}")))
{
waitDialog.TaskName = $"Run script of 3.0 log synchronization.";
foreach (var window in AllWindows)
{
IncreaseProcess(waitDialog);
var win = HmiServices.ProjectService.CurrentProject?.Services.WindowService.GetWindowsById(window.UniqueId) as HmiWindowModel;
if (win != null)
{
HmiWindowHelper.VectorgraphDataSync(window.UniqueId.ToString(), win.Graphics.OrderBy(x => x.ZIndex));
}

}
}
}
}

/// <summary>整体备份
/// </summary>
/// <param name="backupPath"></param>
public bool GlobalBackup(string backupPath)
{
// The flag is set before any check, so it stays set even when this backup fails. The next
// UpdateCore then skips its own backup and clears the flag.
isExecuteGlobalBackup = true;
var backupDir = new DirectoryName(backupPath);
// Uses Backups2 with the same naming rule as Backup, for example Backups2\Line1_3.1, and refuses
// an existing folder in the same way.
var directory = _projectDirectory.CombineDirectory("Backups2").CombineDirectory(_projectFileName.GetFileNameWithoutExtension() + "_" + _documentVersion.ToString(2));
if (_fileSystem.DirectoryExists(directory))
{
_messageService.ShowError(_stringParser.Format("${res:HMI_UpgradeProject_Backup_DirecotryExists}", directory));
return false;
}

try
{
// Failure handling below matches Backup: an error message, an attempt to delete the partial copy,
// and false.
_fileSystem.CopyDirectory(_projectDirectory, directory, "Backups2");
if (_isDecrypt)
{
EncryptBackupFile(directory.FullPath + "\\" + _projectFileName.GetFileName());
}
return true;
}
catch (PathTooLongException ex)
{
_messageService.ShowError(_stringParser.Format("${res:HMI_UpgradeProject_BackupFailed}", _stringParser.Parse("${res:HMI_UpgradeProject_Backup_PathTooLong}") + ex.Message));

try
{
_fileSystem.DeleteDirectory(directory);
}
catch (Exception)
{
}
return false;
}
catch (Exception ex)
{
_messageService.ShowError(_stringParser.Format("${res:HMI_UpgradeProject_BackupFailed}", ex.Message));

try
{
_fileSystem.DeleteDirectory(directory);
}
catch (Exception)
{
}
return false;
}
}
/// <summary>
/// Each sync pass creates a fresh dictionary here and GetGropuModelDetail reads it. It holds no
/// dictionary until UpdateOperationlogDataSync or RecipeComponentsDataSync has run.
/// </summary>
private Dictionary<Guid, Guid> KeyValuePairs { get; set; }

/// <summary>
/// Per-window flag. It is cleared before each window and set when any graphic in it got a new id,
/// which decides whether the window is written back.
/// </summary>
bool isSave;

public void UpdateOperationlogDataSync()
{
// Clears the cache so the pass sees the windows as currently stored, not as loaded earlier.
_allWindows = null;
if (AllWindows != null)
{
using (var waitDialog = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HMI_UpgradeProjectCaption}")))
{
// A new dictionary per call, so ids seen in a previous pass do not count as duplicates.
KeyValuePairs = new Dictionary<Guid, Guid>();
waitDialog.TaskName = $"Run script of 3.0 log synchronization.";
foreach (var window in AllWindows)
{
// SaveTo gives the window as a DTO. New ids are written into that DTO, and it is what gets saved
// below.
var windowInfo = window.SaveTo();
isSave = false;
// Top-level groups are recursed into; a group's own id is not registered, only the ids of its
// members.
foreach (var item in windowInfo.Graphicses)
{
var groupGraphics = item as GroupGraphicsInfoDto;
if (groupGraphics != null)
{
GetGropuModelDetail(groupGraphics.Graphicses, window.UniqueId);
}
else
{
// A duplicate top-level graphic goes through the same handler wrapped in a one-item list. Example:
// windows W1 and W2 both hold a switch with id A. In W1 it is registered; in W2 it gets a new id,
// a record row is inserted, and W2 is saved.
if (KeyValuePairs.ContainsKey(item.UniqueId))
{
GetGropuModelDetail(new List<GraphicsBaseDto> { item }, window.UniqueId);
}
else
{
KeyValuePairs.Add(item.UniqueId, item.UniqueId);
}
}
}

if (isSave)
{
// Written to the folder for the window's type, taken from the currently open project.
HMIWindowInfo.FetchAsChild(windowInfo, GetConfigDir(window.Type)).SaveToFile();
}
}
// Cleared after all windows, so duplicates are detected across the whole project, but only within
// one pass.
KeyValuePairs.Clear();
}
}
}

/// <summary>
/// Resolves the window folder from the currently open project, not from the directory given to
/// Initialize, so a project must be open when this is called.
/// </summary>
public static string GetConfigDir(WindowType type)
{
return HmiPathManager.Windows.GetWindowDirectory(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory, type).FullPath;
}

/// <summary>
/// DTO counterpart of the overload above, used by UpdateOperationlogDataSync. It changes UniqueId
/// on the DTO itself, so the caller's window data carries the new ids.
/// </summary>
private void GetGropuModelDetail(List<GraphicsBaseDto> graphicsBases, Guid windowId)
{
var graphicId = string.Empty;
var componentId = string.Empty;
foreach (var graphicsItem in graphicsBases)
{
var groupDto = graphicsItem as GroupGraphicsInfoDto;
if (groupDto != null)
{
GetGropuModelDetail(groupDto.Graphicses, windowId);
}
else
{
if (KeyValuePairs.ContainsKey(graphicsItem.UniqueId))
{
graphicsItem.UniqueId = Guid.NewGuid();
isSave = true;
var switchDto = graphicsItem as SwitchInfoDto;
if (switchDto != null)
{
if (switchDto.SwitchSettings != null && switchDto.SwitchSettings.UseSwitch)
{
graphicId = ComponentBaseModel.GetComponentNameWithId(graphicsItem.GraphicsName, switchDto.ComponentId);
componentId = string.Empty;
}
}
else
{
var numericCharDto = graphicsItem as NumericCharInfoDto;
if (numericCharDto != null)
{
if (numericCharDto.NormalData.OperationAttrib == OperationAttribDto.CharInput ||
numericCharDto.NormalData.OperationAttrib == OperationAttribDto.NumericInput)
{
graphicId = ComponentBaseModel.GetComponentNameWithId(graphicsItem.GraphicsName, numericCharDto.ComponentId);
componentId = string.Empty;
}
}
else
{
var switchChangeDto = graphicsItem as SwitchChangeInfoDto;
if (switchChangeDto != null)
{
// Switch-change, single-selector and sliding DTOs are loaded into models only to read their
// display names.
var switchChangeModel = SwitchChangeModel.Load(switchChangeDto);
graphicId = ComponentBaseModel.GetComponentNameWithId(graphicsItem.GraphicsName, switchChangeDto.ComponentId);
componentId = switchChangeModel.GetDisplayName();
}
else
{
var selectorDto = graphicsItem as SingleSelectorInfoDto;
if (selectorDto != null)
{
var selectorModel = SingleSelectorModel.Load(selectorDto);
graphicId = ComponentBaseModel.GetComponentNameWithId(graphicsItem.GraphicsName, selectorDto.ComponentId);
componentId = selectorModel.GetDisplayName();
}
else
{
var slidingDto = graphicsItem as SlidingInfoDto;
if (slidingDto != null)
{
var slidModel = SlidingModel.Load(slidingDto);
graphicId = ComponentBaseModel.GetComponentNameWithId(graphicsItem.GraphicsName, slidingDto.ComponentId);
componentId = slidModel.GetDisplayName();
}
else
{
var recipeDto = graphicsItem as RecipeDisplayInfoDto;
if (recipeDto != null)
{
graphicId = ComponentBaseModel.GetComponentNameWithId(graphicsItem.GraphicsName, recipeDto.ComponentId);
componentId = graphicId;
}
}
}
}
}
}
if (!string.IsNullOrEmpty(graphicId))
{
OperationRecordDAL.InsertOperationRecordComponent(graphicsItem.UniqueId.ToString(), graphicId, componentId, graphicsItem.GraphicsName,
windowId.ToString(), false, false);
}
}
else
{
KeyValuePairs.Add(graphicsItem.UniqueId, graphicsItem.UniqueId);
}
}
}
}

///<summary>
///同步并配方数据
///</summary>
public void RecipeComponentsDataSync()
{
// Runs two passes over freshly loaded windows, both ordered by Id. The first turns an old formula
// that a recipe display refers to into a recipe, filling its data items from the display's
// settings. The second rebuilds each old display's item settings from its formula and marks the
// display as version 1.
_allWindows = null;
if (AllWindows != null)
{
using (var waitDialog = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:HMI_UpgradeProjectCaption}")))
{
KeyValuePairs = new Dictionary<Guid, Guid>();
waitDialog.TaskName = $"Run script of 3.0 log syncRecipe";

// The break at the end of this loop ends the first pass after the first window it saves.
foreach (var window in AllWindows.OrderBy(x => x.Id).ToList())
{
var needChange = false;
var windowInfo = window.SaveTo();
isSave = false;
foreach (var item in windowInfo.Graphicses)
{
var groupGraphics = item as GroupGraphicsInfoDto;
if (groupGraphics != null)
{
// Groups go to RecipeSyncUpdateRecipModel, which converts only settings with Version below 0;
// top-level displays here are converted when Version is below 1.
needChange = RecipeSyncUpdateRecipModel(groupGraphics.Graphicses, window.UniqueId);
}
else
{
var graphics = item as RecipeDisplayInfoDto;
// A display qualifies only with a non-empty recipe id, Version below 1 and at least one item
// setting, and its formula must still be marked as not a recipe.
if (graphics != null && graphics.RecipeSetting != null && graphics.RecipeSetting.RecipeId != null &&
graphics.RecipeSetting.RecipeId != Guid.Empty && graphics.RecipeSetting.Version < 1 &&
graphics.RecipeSetting.RecipeItemSettingList.Count > 0)
{
// The cast relies on the null check on RecipeId above.
var formulaInfo = HmiServices.ProjectService.CurrentProject.Services.FormulaService.GetFormula((Guid)graphics.RecipeSetting.RecipeId);
if (formulaInfo != null)
{
var recipeInfo = formulaInfo as FormulaInfo;
if (recipeInfo != null && recipeInfo.IsRecipe == false)
{
var formulaDataInfos = recipeInfo.DataProperty.FormulaDataInfos.ToList();
//将formulaDataInfos内的组地址ReciptGroupDataInfos全部取出
List<IFormulaDataModel> formulaDataInfoNew = new List<IFormulaDataModel>();
var isExistsNew = false;
var recipeItemSettingId = 0;
var stringLength = 0;

var groupDataIndex = new Dictionary<Guid, Guid>();

// First collects the ids of settings that point at a data group rather than a single data item,
// each group once.
foreach (var recipeItem in graphics.RecipeSetting.RecipeItemSettingList)
{
if (!recipeItem.Id.IsEmpty())
{
var formulaDataItem = formulaDataInfos.FirstOrDefault(x => x.Id == recipeItem.Id);
if (formulaDataItem != null)
if (formulaDataItem.IsDataGroup && !groupDataIndex.ContainsKey(recipeItem.Id))
{
groupDataIndex.Add(recipeItem.Id, formulaDataItem.Id);
}
}
}

var groups = new List<ReciptGroupDataInfo>();

foreach (var keys in groupDataIndex.Keys)
{
var groupData = formulaDataInfos.FirstOrDefault(x => x.Id == keys) as FormulaDataInfo;
if (groupData != null && groupData.IsDataGroup)
{
// Settings carrying a group id are pointed, in list order, at the group's members. Example: group
// G with members M0, M1 and M2, and three settings carrying G, gives settings M0, M1 and M2, and
// each member's PId is set to G.
var recipeItems = graphics.RecipeSetting.RecipeItemSettingList.Where(x => x.Id == keys).ToList();
for (var index = 0; index < recipeItems.Count(); index++)
{
if (index <= groupData.GroupFormulaData.Count)
{
recipeItems[index].Id = groupData.GroupFormulaData[index].Id;
groupData.GroupFormulaData[index].PId = groupData.Id;
if (groups.FirstOrDefault(x => x.Id == recipeItems[index].Id) == null)
{
groups.Add(groupData.GroupFormulaData[index]);
}
}
else
{
throw new Exception();
}
}
}
}

//strLength 需要初始化，用于计算组数据的变量地址
foreach (var recipeItem in graphics.RecipeSetting.RecipeItemSettingList)
{
// Settings with an empty id are skipped and do not move the address offset.
if (!recipeItem.Id.IsEmpty())
{
var formulaGroupData = groups.FirstOrDefault(x => x.Id == recipeItem.Id);
if (formulaGroupData != null)
{
// A group-member setting takes the member's name, and its numeric settings are copied into the
// member; leading zero can be turned on here but never off.
recipeItem.DataItemName = formulaGroupData.Name;
var formuladataItem = formulaDataInfos.FirstOrDefault(x => x.Id == formulaGroupData.PId) as FormulaDataInfo;
if (formuladataItem != null)
if (formuladataItem.IsDataGroup)
{
for (var index = 0; index < formuladataItem.GroupFormulaData.Count; index++)
{
if (formuladataItem.GroupFormulaData[index].Id == recipeItem.Id)
{
if (formuladataItem.GroupFormulaData[index].IntergerPlace != recipeItem.IntergerPlace)
{
formuladataItem.GroupFormulaData[index].IntergerPlace = recipeItem.IntergerPlace;
}
if (formuladataItem.GroupFormulaData[index].DecimalPlace != recipeItem.DecimalPlace)
{
formuladataItem.GroupFormulaData[index].DecimalPlace = recipeItem.DecimalPlace;
}
if (formuladataItem.GroupFormulaData[index].IsNumericalLimit != recipeItem.NumericLimit.UseLimit)
{
formuladataItem.GroupFormulaData[index].IsNumericalLimit = recipeItem.NumericLimit.UseLimit;
}
if (formuladataItem.GroupFormulaData[index].IsNumericalLimit)
{
formuladataItem.GroupFormulaData[index].MaxLimit = new VariableData(recipeItem.NumericLimit.MaxLimit);
formuladataItem.GroupFormulaData[index].MinLimit = new VariableData(recipeItem.NumericLimit.MinLimit);
// Constant limits are shown as text with the setting's decimal places; variable limits show N/A.
if (formuladataItem.GroupFormulaData[index].MaxLimit.VariableType == VariableType.Constant)
{
formuladataItem.GroupFormulaData[index].InputMaxValue = formuladataItem.GroupFormulaData[index]
.MaxLimit.Constant.HmiProject_SetDecimalBit(recipeItem.DecimalPlace, recipeItem.DataType.FromDto());
}
else
{
formuladataItem.GroupFormulaData[index].InputMaxValue = "N/A";
}

if (formuladataItem.GroupFormulaData[index].MinLimit.VariableType == VariableType.Constant)
{
formuladataItem.GroupFormulaData[index].InputMinValue = formuladataItem.GroupFormulaData[index]
.MinLimit.Constant.HmiProject_SetDecimalBit(recipeItem.DecimalPlace, recipeItem.DataType.FromDto());
}
else
{
formuladataItem.GroupFormulaData[index].InputMinValue = "N/A";
}
}

if (!formuladataItem.GroupFormulaData[index].IsLeadZero && recipeItem.IsLeadZero)
{
formuladataItem.GroupFormulaData[index].IsLeadZero = recipeItem.IsLeadZero;
}
}
}
}
// A group member advances the offset by the whole group's StringLength.
stringLength = formuladataItem.StringLength;
}
else
{
var formulaDataItem = formulaDataInfos.FirstOrDefault(x => x.Id == recipeItem.Id);
var dataInfo = formulaDataItem as FormulaDataInfo;
if (dataInfo != null)
{
// Renaming a data item also rebuilds its index address from the formula name and the new item
// name; formula F and item Speed give RPWI_F_Speed.
if (dataInfo.Name != recipeItem.DataItemName)
{
dataInfo.Name = recipeItem.DataItemName;
dataInfo.IndexAddress = "RPWI_" + formulaInfo.DataProperty.FormulaName + "_" +
recipeItem.DataItemName;
}

// AdressNum is the running offset, so each item gets the sum of the lengths of the items before
// it. Example: if the first two items have StringLength 2 and 1, they get 0 and 2, and the third
// gets 3.
if (dataInfo.AdressNum != recipeItemSettingId)
{
dataInfo.AdressNum = recipeItemSettingId;
}

if (dataInfo.DataType != recipeItem.DataType.FromDto())
{
dataInfo.DataType = recipeItem.DataType.FromDto();
}

if (dataInfo.IntergerPlace != recipeItem.IntergerPlace)
{
dataInfo.IntergerPlace = recipeItem.IntergerPlace;
}

if (dataInfo.DecimalPlace != recipeItem.DecimalPlace)
{
dataInfo.DecimalPlace = recipeItem.DecimalPlace;
}

if (dataInfo.IsNumericalLimit != recipeItem.NumericLimit.UseLimit)
{
dataInfo.IsNumericalLimit = recipeItem.NumericLimit.UseLimit;
}

if (dataInfo.IsNumericalLimit)
{
dataInfo.MaxLimit = new VariableData(recipeItem.NumericLimit.MaxLimit);
dataInfo.MinLimit = new VariableData(recipeItem.NumericLimit.MinLimit);
if (dataInfo.MaxLimit.VariableType == VariableType.Constant)
{
dataInfo.InputMaxValue = dataInfo.MaxLimit.Constant.HmiProject_SetDecimalBit(
recipeItem.DecimalPlace, recipeItem.DataType.FromDto());
}
else
{
dataInfo.InputMaxValue = "N/A";
}

if (dataInfo.MinLimit.VariableType == VariableType.Constant)
{
dataInfo.InputMinValue = dataInfo.MinLimit.Constant.HmiProject_SetDecimalBit(
recipeItem.DecimalPlace, recipeItem.DataType.FromDto());
}
else
{
dataInfo.InputMinValue = "N/A";
}
}
// For single items, leading zero is copied in both directions, unlike for group members.
dataInfo.IsLeadZero = recipeItem.IsLeadZero;
formulaDataInfoNew.Add(dataInfo);
stringLength = dataInfo.StringLength;
}
else
{
// A setting with no matching data item creates one. Its range comes from the data type and the
// integer and decimal places, its length is the type's word count, and it is marked Version 2.
object minValue;
object maxValue;
HmiProject_DataTypeHelper.HmiProject_GetMinMaxValue(out minValue, out maxValue, recipeItem.IntergerPlace,
recipeItem.DecimalPlace, recipeItem.DataType.FromDto());

var newDataInfo = FormulaDataInfo.FetchAsChild(new FormulaDataInfoDto
{
Id = recipeItem.Id,
Name = recipeItem.DataItemName,
AdressNum = recipeItemSettingId,
IndexAddress = "RPWI_" + formulaInfo.DataProperty.FormulaName + "_" + recipeItem.DataItemName,
DataType = recipeItem.DataType,
GroupLength = 1,
StringLength = recipeItem.DataType.FromDto().GetWordCount(),
IntergerPlace = recipeItem.IntergerPlace,
DecimalPlace = recipeItem.DecimalPlace,
MaxLimit = new VariableDto
{
Constant = maxValue,
VariableType = VariableTypeDto.Constant,
Variable = new AddressDto
{
AddressType = AddressTypeDto.Word,
DataType = recipeItem.DataType
}
},
InputMaxValue = maxValue.HmiProject_SetDecimalBit(recipeItem.DecimalPlace, recipeItem.DataType.FromDto()),
MinLimit = new VariableDto
{
Constant = minValue,
VariableType = VariableTypeDto.Constant,
Variable = new AddressDto
{
AddressType = AddressTypeDto.Word,
DataType = recipeItem.DataType
}
},
InputMinValue = minValue.HmiProject_SetDecimalBit(recipeItem.DecimalPlace, recipeItem.DataType.FromDto()),
IsLeadZero = recipeItem.IsLeadZero,
Version = 2
});
formulaDataInfoNew.Add(newDataInfo);
isExistsNew = true;
stringLength = newDataInfo.StringLength;
}
}

recipeItemSettingId += stringLength;
}
}

// The formula's list is replaced only when a data item was created. The new list holds just the
// single items found or created here, in setting order, so group entries and items no setting
// refers to are left out; otherwise the edited original list stays.
if (isExistsNew)
{
recipeInfo.DataProperty.FormulaDataInfos = formulaDataInfoNew;
}

// Marking the formula as a recipe keeps it from passing the IsRecipe test of a later first pass.
recipeInfo.IsRecipe = true;
recipeInfo.Save();

//3.0.13184.0升级3.0.13243.0,3.0.12000.0升级3.0.13243.0
graphics.RecipeSetting.Version = 1;
needChange = true;
break;
}
}
}
}
}
if (needChange)
{
HMIWindowInfo.FetchAsChild(windowInfo, GetConfigDir(window.Type)).SaveToFile();
// This break ends the first pass only; the second pass below still runs over every window.
break;
}
}


foreach (var window in AllWindows.OrderBy(x => x.Id).ToList())
{
var needChange = false;
var windowInfo = window.SaveTo();
isSave = false;
foreach (var graphicsItem in windowInfo.Graphicses)
{
var groupGraphics = graphicsItem as GroupGraphicsInfoDto;
if (groupGraphics != null)
{
needChange = UpdateRecipeRecipModel(groupGraphics.Graphicses, window.UniqueId);
}
else
{
var graphics = graphicsItem as RecipeDisplayInfoDto;
// Here any FormulaInfo qualifies, whether or not it is already a recipe.
if (graphics != null && graphics.RecipeSetting.Version < 1 &&
graphics.RecipeSetting.RecipeItemSettingList.Count > 0)
{
var projectInfo = HmiServices.ProjectService.CurrentProject;
var formulaInfo = projectInfo.Services.FormulaService.GetFormula((Guid)graphics.RecipeSetting.RecipeId);
if (formulaInfo != null)
{
var recipeInfo = formulaInfo as FormulaInfo;
if (recipeInfo != null)
{
var formulaDataInfos = recipeInfo.DataProperty.FormulaDataInfos.ToList();
// Settings pointing at ids the formula no longer has are removed before the merge.
RemoveItemNew(formulaDataInfos, graphics.RecipeSetting.RecipeItemSettingList);
// Starts from the default settings for the display format. Each default the display already has,
// matched by id and name, is replaced by the display's own setting, which moves to the end of the
// list.
var recipeDataConfig = new RecipeItemSettingDataList(projectInfo.Services.LanguageConfigurationService, graphics.RecipeSetting.DisplayFormat);
var newConfigs = recipeDataConfig.SaveTo();
foreach (var item in recipeDataConfig.SaveTo())
{
var findDto = graphics.RecipeSetting.RecipeItemSettingList.FirstOrDefault(x => x.Id == item.Id && x.DataItemName == item.DataItemName);
if (findDto != null)
{
var removeDto = newConfigs.FirstOrDefault(x => x.Id == item.Id && x.DataItemName == item.DataItemName);
if (removeDto != null)
{
newConfigs.Remove(removeDto);
}
newConfigs.Add(findDto);
continue;
}
var removeNewDto = newConfigs.FirstOrDefault(x => x.Id == item.Id && x.DataItemName == item.DataItemName);
if (removeNewDto != null)
{
newConfigs.Remove(removeNewDto);
}
newConfigs.Add(removeNewDto);
}

// The default recipe-name row, found by its localized name and empty id, is dropped when the
// formula's data info says no recipe name is set.
var recipeName = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
var recipeRemoveItem = newConfigs.FirstOrDefault(x => x.DataItemName == recipeName && x.Id == Guid.Empty);
var oldFormulaInfo = projectInfo.Services.FormulaService.GetFormula(Guid.Parse(graphics.RecipeSetting.RecipeId.ToString()));
if (oldFormulaInfo != null)
{
var strInfo = oldFormulaInfo as FormulaInfo;
if (strInfo != null && strInfo.FormulaDataInfo != null && !strInfo.FormulaDataInfo.IsSetRecipeName)
{
if (recipeRemoveItem != null)
{
newConfigs.Remove(recipeRemoveItem);
}
}
}


// Each single formula item, or each member of a data group, is then matched by id against the
// display's settings. A match is updated from the formula and appended; a missing one gets a
// default setting.
foreach (var formulaDataInfo in formulaDataInfos)
{
// maxIndex is the number of language configurations and is passed to each default setting.
var maxIndex = projectInfo.Services.LanguageConfigurationService.Configurations.Count;
var maxSingle = new VariableDto
{
Constant = formulaDataInfo.MaxLimit.Constant
};
var minSingle = new VariableDto
{
Constant = formulaDataInfo.MinLimit.Constant
};
if (formulaDataInfo.IsDataGroup)
{
var groupData = formulaDataInfo as FormulaDataInfo;
for (var i = 0; i < groupData.GroupFormulaData.Count; i++)
{
if (graphics.RecipeSetting.RecipeItemSettingList == null)
{
var defaultSetting = RecipeItemSettingDto.Default(groupData.GroupFormulaData[i].Id, groupData.GroupFormulaData[i].Name, groupData.GroupFormulaData[i].DataType.ToDto(), i, maxIndex, groupData.GroupFormulaData[i].IntergerPlace, groupData.GroupFormulaData[i].DecimalPlace, groupData.GroupFormulaData[i].IsLeadZero, maxSingle, minSingle);
new RecipeItemSettingData(defaultSetting);
defaultSetting.IsUse = true;
defaultSetting.IsEdit = true;
newConfigs.Add(defaultSetting);
}
else
{
var findItem = graphics.RecipeSetting.RecipeItemSettingList.FirstOrDefault(x => x.Id == groupData.GroupFormulaData[i].Id);
if (findItem != null)
{
var index = graphics.RecipeSetting.RecipeItemSettingList.IndexOf(findItem);
if (index != -1)
{
findItem.DataItemName = groupData.GroupFormulaData[i].Name;
// When the type changes, limits and digit counts are checked again through UpdateDataType and
// UpdateMaxMinLength before the places are overwritten from the formula.
if (findItem.DataType != groupData.GroupFormulaData[i].DataType.ToDto())
{
findItem.DataType = groupData.GroupFormulaData[i].DataType.ToDto();
UpdateDataType(findItem);
UpdateMaxMinLength(findItem);
}
findItem.IntergerPlace = groupData.GroupFormulaData[i].IntergerPlace;
findItem.DecimalPlace = groupData.GroupFormulaData[i].DecimalPlace;
findItem.IsLeadZero = groupData.GroupFormulaData[i].IsLeadZero;
// String and File items carry no integer or decimal places and no leading zero.
if (groupData.GroupFormulaData[i].DataType == DataType.String || groupData.GroupFormulaData[i].DataType == DataType.File)
{
findItem.IntergerPlace = 0;
findItem.DecimalPlace = 0;
findItem.IsLeadZero = false;
}
findItem.IsEdit = true;
newConfigs.Add(findItem);
}
}
else
{
// Defaults for group members are marked IsUse and IsEdit; defaults for single items are marked
// IsEdit only.
var newItem = RecipeItemSettingDto.Default(groupData.GroupFormulaData[i].Id, groupData.GroupFormulaData[i].Name, groupData.GroupFormulaData[i].DataType.ToDto(), i, maxIndex, groupData.GroupFormulaData[i].IntergerPlace, groupData.GroupFormulaData[i].DecimalPlace, groupData.GroupFormulaData[i].IsLeadZero, maxSingle, minSingle);
new RecipeItemSettingData(newItem);
newItem.IsUse = true;
newItem.IsEdit = true;
newConfigs.Add(newItem);
}
}
}
}
else
{
if (graphics.RecipeSetting.RecipeItemSettingList == null)
{
var defaultSetting = RecipeItemSettingDto.Default(formulaDataInfo.Id, formulaDataInfo.Name, formulaDataInfo.DataType.ToDto(), 0, maxIndex, formulaDataInfo.IntergerPlace, formulaDataInfo.DecimalPlace, formulaDataInfo.IsLeadZero, maxSingle, minSingle);
new RecipeItemSettingData(defaultSetting);
defaultSetting.IsEdit = true;
newConfigs.Add(defaultSetting);
}
else
{
var findItem = graphics.RecipeSetting.RecipeItemSettingList.FirstOrDefault(x => x.Id == formulaDataInfo.Id);
if (findItem != null)
{
findItem.DataItemName = formulaDataInfo.Name;
if (findItem.DataType != formulaDataInfo.DataType.ToDto())
{
findItem.DataType = formulaDataInfo.DataType.ToDto();
UpdateDataType(findItem);
UpdateMaxMinLength(findItem);
}
findItem.IntergerPlace = formulaDataInfo.IntergerPlace;
findItem.DecimalPlace = formulaDataInfo.DecimalPlace;
findItem.IsLeadZero = formulaDataInfo.IsLeadZero;
if (formulaDataInfo.DataType == DataType.String || formulaDataInfo.DataType == DataType.File)
{
findItem.IntergerPlace = 0;
findItem.DecimalPlace = 0;
findItem.IsLeadZero = false;
}
findItem.IsEdit = true;
newConfigs.Add(findItem);
}
else
{
var newItem = RecipeItemSettingDto.Default(formulaDataInfo.Id, formulaDataInfo.Name, formulaDataInfo.DataType.ToDto(), 0, maxIndex, formulaDataInfo.IntergerPlace, formulaDataInfo.DecimalPlace, formulaDataInfo.IsLeadZero, maxSingle, minSingle);
new RecipeItemSettingData(newItem);
newItem.IsEdit = true;
newConfigs.Add(newItem);
}
}
}
}
// The merged list replaces the old one, and Version 1 keeps the display from being rebuilt on a
// later call.
graphics.RecipeSetting.RecipeItemSettingList = newConfigs;
graphics.RecipeSetting.Version = 1;
needChange = true;
}
}
}
}
}
if (needChange)
{
HMIWindowInfo.FetchAsChild(windowInfo, GetConfigDir(window.Type)).SaveToFile();
}
}
}
}
}


/// <summary>
/// Removes each setting whose id matches neither a single data item nor a member of a data group; a
/// group's own id does not count as a match. The first setting and settings with an empty id are
/// always kept.
/// </summary>
private void RemoveItemNew(List<IFormulaDataModel> formulaDataInfos, List<RecipeItemSettingDto> RecipeItemSettingList)
{
if (RecipeItemSettingList != null)
{
List<Guid> groupData = new List<Guid>();
for (int i = 0; i < formulaDataInfos.Count; i++)
{
if (formulaDataInfos[i].IsDataGroup)//当前遍历的数据项是否为数据组,是数据组的话将其组地址数据全部添加到List
{
var groupDataInfos = formulaDataInfos[i] as FormulaDataInfo;
for (int j = 0; j < groupDataInfos.GroupFormulaData.Count; j++)
{
groupData.Add(groupDataInfos.GroupFormulaData[j].Id);
}
continue;
}
groupData.Add(formulaDataInfos[i].Id);
}
for (int i = 0; i < RecipeItemSettingList.Count; i++)
{
if (i == 0 || RecipeItemSettingList[i].Id == Guid.Empty)
{
continue;
}

if (groupData.All(p => p != RecipeItemSettingList[i].Id))
{
// Stepping i back keeps the index on the setting that moved into the freed slot. Example: for [S0,
// X, Y] with X unknown, X is removed at i 1, i returns to 0, and the next turn checks Y at 1.
RecipeItemSettingList.RemoveAt(i);
i--;
continue;
}
}
}
}


/// <summary>
/// The same conversion as the first pass of RecipeComponentsDataSync, applied inside a group, but
/// only to settings with Version below 0.
/// </summary>
private bool RecipeSyncUpdateRecipModel(List<GraphicsBaseDto> graphicsBases, Guid windowId)
{
bool needChange = false;
foreach (var graphicsItem in graphicsBases)
{
var groupModel = graphicsItem as GroupGraphicsInfoDto;
if (groupModel != null)
{
// A nested group ends this scan: its result is returned directly, and siblings after it are not
// visited.
return RecipeSyncUpdateRecipModel(groupModel.Graphicses, windowId);
}

var graphics = graphicsItem as RecipeDisplayInfoDto;
if (graphics != null && graphics.RecipeSetting != null && graphics.RecipeSetting.RecipeId != null &&
graphics.RecipeSetting.RecipeId != Guid.Empty && graphics.RecipeSetting.Version < 0 &&
graphics.RecipeSetting.RecipeItemSettingList.Count > 0)
{
var formulaInfo = HmiServices.ProjectService.CurrentProject.Services.FormulaService.GetFormula((Guid)graphics.RecipeSetting.RecipeId);
if (formulaInfo != null)
{
var recipeInfo = formulaInfo as FormulaInfo;
if (recipeInfo != null && recipeInfo.IsRecipe == false)
{
var formulaDataInfos = recipeInfo.DataProperty.FormulaDataInfos.ToList();
//将formulaDataInfos内的组地址ReciptGroupDataInfos全部取出
List<IFormulaDataModel> formulaDataInfoNew = new List<IFormulaDataModel>();
var isExistsNew = false;
var recipeItemSettingId = 0;
var stringLength = 0;

Dictionary<Guid, Guid> groupDataIndex = new Dictionary<Guid, Guid>();

foreach (var recipeItem in graphics.RecipeSetting.RecipeItemSettingList)
{
if (recipeItem.Id.IsEmpty() == false)
{
var formulaDataItem = formulaDataInfos.FirstOrDefault(x => x.Id == recipeItem.Id);
if (formulaDataItem != null)
if (formulaDataItem.IsDataGroup && !groupDataIndex.ContainsKey(recipeItem.Id))
{
groupDataIndex.Add(recipeItem.Id, formulaDataItem.Id);
}
}
}

List<ReciptGroupDataInfo> groups = new List<ReciptGroupDataInfo>();

foreach (var keys in groupDataIndex.Keys)
{
var groupData = formulaDataInfos.FirstOrDefault(x => x.Id == keys) as FormulaDataInfo;
if (groupData != null && groupData.IsDataGroup)
{
var recipeItems = graphics.RecipeSetting.RecipeItemSettingList.Where(x => x.Id == keys).ToList();
for (int index = 0; index < recipeItems.Count(); index++)
{
if (index <= groupData.GroupFormulaData.Count)
{
recipeItems[index].Id = groupData.GroupFormulaData[index].Id;
groupData.GroupFormulaData[index].PId = groupData.Id;
if (groups.FirstOrDefault(x => x.Id == recipeItems[index].Id) == null)
{
groups.Add(groupData.GroupFormulaData[index]);
}
}
else
{
throw new Exception();
}
}
}
}

//strLength 需要初始化，用于计算组数据的变量地址
foreach (var recipeItem in graphics.RecipeSetting.RecipeItemSettingList)
{
if (recipeItem.Id.IsEmpty() == false)
{
var formulaGroupData = groups.FirstOrDefault(x => x.Id == recipeItem.Id);
if (formulaGroupData != null)
{
recipeItem.DataItemName = formulaGroupData.Name;
var formuladataItem = formulaDataInfos.FirstOrDefault(x => x.Id == formulaGroupData.PId) as FormulaDataInfo;
if (formuladataItem != null)
if (formuladataItem.IsDataGroup)
{
for (var index = 0; index < formuladataItem.GroupFormulaData.Count; index++)
{
if (formuladataItem.GroupFormulaData[index].Id == recipeItem.Id)
{
if (formuladataItem.GroupFormulaData[index].IntergerPlace != recipeItem.IntergerPlace)
{
formuladataItem.GroupFormulaData[index].IntergerPlace = recipeItem.IntergerPlace;
}
if (formuladataItem.GroupFormulaData[index].DecimalPlace != recipeItem.DecimalPlace)
{
formuladataItem.GroupFormulaData[index].DecimalPlace = recipeItem.DecimalPlace;
}
if (formuladataItem.GroupFormulaData[index].IsNumericalLimit != recipeItem.NumericLimit.UseLimit)
{
formuladataItem.GroupFormulaData[index].IsNumericalLimit = recipeItem.NumericLimit.UseLimit;
}
if (formuladataItem.GroupFormulaData[index].IsNumericalLimit)
{
formuladataItem.GroupFormulaData[index].MaxLimit = new VariableData(recipeItem.NumericLimit.MaxLimit);
formuladataItem.GroupFormulaData[index].MinLimit = new VariableData(recipeItem.NumericLimit.MinLimit);
if (formuladataItem.GroupFormulaData[index].MaxLimit.VariableType == VariableType.Constant)
{
formuladataItem.GroupFormulaData[index].InputMaxValue = formuladataItem.GroupFormulaData[index]
.MaxLimit.Constant.HmiProject_SetDecimalBit(recipeItem.DecimalPlace, recipeItem.DataType.FromDto());
}
else
{
formuladataItem.GroupFormulaData[index].InputMaxValue = "N/A";
}

if (formuladataItem.GroupFormulaData[index].MinLimit.VariableType == VariableType.Constant)
{
formuladataItem.GroupFormulaData[index].InputMinValue = formuladataItem.GroupFormulaData[index]
.MinLimit.Constant.HmiProject_SetDecimalBit(recipeItem.DecimalPlace, recipeItem.DataType.FromDto());
}
else
{
formuladataItem.GroupFormulaData[index].InputMinValue = "N/A";
}
}

if (!formuladataItem.GroupFormulaData[index].IsLeadZero && recipeItem.IsLeadZero)
{
formuladataItem.GroupFormulaData[index].IsLeadZero = recipeItem.IsLeadZero;
}
}
}
}
stringLength = formuladataItem.StringLength;
}
else
{
var formulaDataItem = formulaDataInfos.FirstOrDefault(x => x.Id == recipeItem.Id);
var dataInfo = formulaDataItem as FormulaDataInfo;
if (dataInfo != null)
{
if (dataInfo.Name != recipeItem.DataItemName)
{
dataInfo.Name = recipeItem.DataItemName;
dataInfo.IndexAddress = "RPWI_" + formulaInfo.DataProperty.FormulaName + "_" +
recipeItem.DataItemName;
}

if (dataInfo.AdressNum != recipeItemSettingId)
{
dataInfo.AdressNum = recipeItemSettingId;
}

if (dataInfo.DataType != recipeItem.DataType.FromDto())
{
dataInfo.DataType = recipeItem.DataType.FromDto();
}

if (dataInfo.IntergerPlace != recipeItem.IntergerPlace)
{
dataInfo.IntergerPlace = recipeItem.IntergerPlace;
}

if (dataInfo.DecimalPlace != recipeItem.DecimalPlace)
{
dataInfo.DecimalPlace = recipeItem.DecimalPlace;
}

if (dataInfo.IsNumericalLimit != recipeItem.NumericLimit.UseLimit)
{
dataInfo.IsNumericalLimit = recipeItem.NumericLimit.UseLimit;
}

if (dataInfo.IsNumericalLimit)
{
dataInfo.MaxLimit = new VariableData(recipeItem.NumericLimit.MaxLimit);
dataInfo.MinLimit = new VariableData(recipeItem.NumericLimit.MinLimit);
if (dataInfo.MaxLimit.VariableType == VariableType.Constant)
{
dataInfo.InputMaxValue = dataInfo.MaxLimit.Constant.HmiProject_SetDecimalBit(
recipeItem.DecimalPlace, recipeItem.DataType.FromDto());
}
else
{
dataInfo.InputMaxValue = "N/A";
}

if (dataInfo.MinLimit.VariableType == VariableType.Constant)
{
dataInfo.InputMinValue = dataInfo.MinLimit.Constant.HmiProject_SetDecimalBit(
recipeItem.DecimalPlace, recipeItem.DataType.FromDto());
}
else
{
dataInfo.InputMinValue = "N/A";
}
}
dataInfo.IsLeadZero = recipeItem.IsLeadZero;
formulaDataInfoNew.Add(dataInfo);
stringLength = dataInfo.StringLength;
}
else
{
object minValue;
object maxValue;
HmiProject_DataTypeHelper.HmiProject_GetMinMaxValue(out minValue, out maxValue, recipeItem.IntergerPlace,
recipeItem.DecimalPlace, recipeItem.DataType.FromDto());

var newDataInfo = FormulaDataInfo.FetchAsChild(new FormulaDataInfoDto
{
Id = recipeItem.Id,
Name = recipeItem.DataItemName,
AdressNum = recipeItemSettingId,
IndexAddress = "RPWI_" + formulaInfo.DataProperty.FormulaName + "_" + recipeItem.DataItemName,
DataType = recipeItem.DataType,
GroupLength = 1,
StringLength = recipeItem.DataType.FromDto().GetWordCount(),
IntergerPlace = recipeItem.IntergerPlace,
DecimalPlace = recipeItem.DecimalPlace,
MaxLimit = new VariableDto
{
Constant = maxValue,
VariableType = VariableTypeDto.Constant,
Variable = new AddressDto
{
AddressType = AddressTypeDto.Word,
DataType = recipeItem.DataType
}
},
InputMaxValue = maxValue.HmiProject_SetDecimalBit(recipeItem.DecimalPlace, recipeItem.DataType.FromDto()),
MinLimit = new VariableDto
{
Constant = minValue,
VariableType = VariableTypeDto.Constant,
Variable = new AddressDto
{
AddressType = AddressTypeDto.Word,
DataType = recipeItem.DataType
}
},
InputMinValue = minValue.HmiProject_SetDecimalBit(recipeItem.DecimalPlace, recipeItem.DataType.FromDto()),
IsLeadZero = recipeItem.IsLeadZero,
Version = 2
});
formulaDataInfoNew.Add(newDataInfo);
isExistsNew = true;
stringLength = newDataInfo.StringLength;
}
}

recipeItemSettingId += stringLength;
}
}

if (isExistsNew)
{
recipeInfo.DataProperty.FormulaDataInfos = formulaDataInfoNew;
}

recipeInfo.IsRecipe = true;
recipeInfo.Save();

//3.0.13184.0升级3.0.13243.0,3.0.12000.0升级3.0.13243.0
needChange = true;
graphics.RecipeSetting.Version = 1;
// Stops after the first converted display in this list.
break;
}
}
}
}
return needChange;
}
/// <summary>
/// The same rebuild as the second pass of RecipeComponentsDataSync, for a group's members. Settings
/// are not pruned against the formula first, and each default with no matching setting is replaced
/// by a blank Int setting with a new id.
/// </summary>
private bool UpdateRecipeRecipModel(List<GraphicsBaseDto> graphicsBases, Guid windowId)
{
bool needChange = false;
foreach (var graphicsItem in graphicsBases)
{
var groupModel = graphicsItem as GroupGraphicsInfoDto;
if (groupModel != null)
{
// The nested result is not used, so the return value reflects only recipe displays directly in
// this list.
UpdateRecipeRecipModel(groupModel.Graphicses, windowId);
}
else
{
var graphics = graphicsItem as RecipeDisplayInfoDto;
if (graphics != null && graphics.RecipeSetting.Version < 1 &&
graphics.RecipeSetting.RecipeItemSettingList.Count > 0)
{

var projectInfo = HmiServices.ProjectService.CurrentProject;
var formulaInfo = projectInfo.Services.FormulaService.GetFormula((Guid)graphics.RecipeSetting.RecipeId);
if (formulaInfo != null)
{
var recipeInfo = formulaInfo as FormulaInfo;
if (recipeInfo != null)
{
var formulaDataInfos = recipeInfo.DataProperty.FormulaDataInfos.ToList();
var recipeDataConfig = new RecipeItemSettingDataList(projectInfo.Services.LanguageConfigurationService, graphics.RecipeSetting.DisplayFormat);
var newConfigs = recipeDataConfig.SaveTo();
foreach (var item in recipeDataConfig.SaveTo())
{
var findDto = graphics.RecipeSetting.RecipeItemSettingList.FirstOrDefault(x => x.Id == item.Id && x.DataItemName == item.DataItemName);
if (findDto != null)
{
var removeDto = newConfigs.FirstOrDefault(x => x.Id == item.Id && x.DataItemName == item.DataItemName);
if (removeDto != null)
{
newConfigs.Remove(removeDto);
}
newConfigs.Add(findDto);
continue;
}
// The blank setting has an empty name and a fresh Guid.
var newDto = RecipeItemSettingDto.Default(Guid.NewGuid(), "", DataTypeDto.Int, 0, 1, 0, 0, false, null, null, true);
var removeNewDto = newConfigs.FirstOrDefault(x => x.Id == item.Id && x.DataItemName == item.DataItemName);
if (removeNewDto != null)
{
newConfigs.Remove(removeNewDto);
}
newConfigs.Add(newDto);
}

var recipeName = StringParser.Parse("${res:FenviDor.HMI.Formula.FenviDor.HMI.Formula.FormulaDataViewModel.Recipe.Name}");
var recipeRemoveItem = newConfigs.FirstOrDefault(x => x.DataItemName == recipeName && x.Id == Guid.Empty);
var oldFormulaInfo = projectInfo.Services.FormulaService.GetFormula(Guid.Parse(graphics.RecipeSetting.RecipeId.ToString()));
if (oldFormulaInfo != null)
{
var strInfo = oldFormulaInfo as FormulaInfo;
if (strInfo != null && strInfo.FormulaDataInfo != null && !strInfo.FormulaDataInfo.IsSetRecipeName)
{
if (recipeRemoveItem != null)
{
newConfigs.Remove(recipeRemoveItem);
}
}
}


foreach (var formulaDataInfo in formulaDataInfos)
{
var maxIndex = projectInfo.Services.LanguageConfigurationService.Configurations.Count;
var maxSingle = new VariableDto
{
Constant = formulaDataInfo.MaxLimit.Constant
};
var minSingle = new VariableDto
{
Constant = formulaDataInfo.MinLimit.Constant
};
if (formulaDataInfo.IsDataGroup)
{
var groupData = formulaDataInfo as FormulaDataInfo;
for (var i = 0; i < groupData.GroupFormulaData.Count; i++)
{
if (graphics.RecipeSetting.RecipeItemSettingList == null)
{
var defaultSetting = RecipeItemSettingDto.Default(groupData.GroupFormulaData[i].Id, groupData.GroupFormulaData[i].Name, groupData.GroupFormulaData[i].DataType.ToDto(), i, maxIndex, groupData.GroupFormulaData[i].IntergerPlace, groupData.GroupFormulaData[i].DecimalPlace, groupData.GroupFormulaData[i].IsLeadZero, maxSingle, minSingle);
new RecipeItemSettingData(defaultSetting);
newConfigs.Add(defaultSetting);
}
else
{
var findItem = graphics.RecipeSetting.RecipeItemSettingList.FirstOrDefault(x => x.Id == groupData.GroupFormulaData[i].Id);
if (findItem != null)
{
var index = graphics.RecipeSetting.RecipeItemSettingList.IndexOf(findItem);
if (index != -1)
{
findItem.DataItemName = groupData.GroupFormulaData[i].Name;
if (findItem.DataType != groupData.GroupFormulaData[i].DataType.ToDto())
{
findItem.DataType = groupData.GroupFormulaData[i].DataType.ToDto();
UpdateDataType(findItem);
UpdateMaxMinLength(findItem);
}
findItem.IntergerPlace = groupData.GroupFormulaData[i].IntergerPlace;
findItem.DecimalPlace = groupData.GroupFormulaData[i].DecimalPlace;
findItem.IsLeadZero = groupData.GroupFormulaData[i].IsLeadZero;
if (groupData.GroupFormulaData[i].DataType == DataType.String || groupData.GroupFormulaData[i].DataType == DataType.File)
{
findItem.IntergerPlace = 0;
findItem.DecimalPlace = 0;
findItem.IsLeadZero = false;
}
// Updated settings are appended without setting IsEdit, unlike the top-level pass.
newConfigs.Add(findItem);
}
}
else
{
var newItem = RecipeItemSettingDto.Default(groupData.GroupFormulaData[i].Id, groupData.GroupFormulaData[i].Name, groupData.GroupFormulaData[i].DataType.ToDto(), i, maxIndex, groupData.GroupFormulaData[i].IntergerPlace, groupData.GroupFormulaData[i].DecimalPlace, groupData.GroupFormulaData[i].IsLeadZero, maxSingle, minSingle);
new RecipeItemSettingData(newItem);
newConfigs.Add(newItem);
}

}
}
}
else
{
if (graphics.RecipeSetting.RecipeItemSettingList == null)
{
var defaultSetting = RecipeItemSettingDto.Default(formulaDataInfo.Id, formulaDataInfo.Name, formulaDataInfo.DataType.ToDto(), 0, maxIndex, formulaDataInfo.IntergerPlace, formulaDataInfo.DecimalPlace, formulaDataInfo.IsLeadZero, maxSingle, minSingle);
new RecipeItemSettingData(defaultSetting);
newConfigs.Add(defaultSetting);
}
else
{
var findItem = graphics.RecipeSetting.RecipeItemSettingList.FirstOrDefault(x => x.Id == formulaDataInfo.Id);
if (findItem != null)
{
findItem.DataItemName = formulaDataInfo.Name;
if (findItem.DataType != formulaDataInfo.DataType.ToDto())
{
findItem.DataType = formulaDataInfo.DataType.ToDto();
UpdateDataType(findItem);
UpdateMaxMinLength(findItem);
}
findItem.IntergerPlace = formulaDataInfo.IntergerPlace;
findItem.DecimalPlace = formulaDataInfo.DecimalPlace;
findItem.IsLeadZero = formulaDataInfo.IsLeadZero;
if (formulaDataInfo.DataType == DataType.String || formulaDataInfo.DataType == DataType.File)
{
findItem.IntergerPlace = 0;
findItem.DecimalPlace = 0;
findItem.IsLeadZero = false;
}
newConfigs.Add(findItem);
}
else
{
var newItem = RecipeItemSettingDto.Default(formulaDataInfo.Id, formulaDataInfo.Name, formulaDataInfo.DataType.ToDto(), 0, maxIndex, formulaDataInfo.IntergerPlace, formulaDataInfo.DecimalPlace, formulaDataInfo.IsLeadZero, maxSingle, minSingle);
new RecipeItemSettingData(newItem);
newConfigs.Add(newItem);
}
}
}
}
graphics.RecipeSetting.RecipeItemSettingList = newConfigs;
graphics.RecipeSetting.Version = 1;
needChange = true;
}
}
}
}
}
return needChange;
}




/// <summary>
/// 数据类型变更后同步数值限制
/// </summary>
private void UpdateDataType(RecipeItemSettingDto item)
{
// Runs only for settings that are in use and have limits on; a String or File type just switches
// the limits off.
if (!item.IsUse || !item.NumericLimit.UseLimit)
{
return;
}
if (item.DataType == DataTypeDto.String || item.DataType == DataTypeDto.File)
{
item.NumericLimit.UseLimit = false;
return;
}

// The local minimum holds the current maximum limit and maximum holds the current minimum limit;
// the clamp below uses them in that sense.
var minimum = item.NumericLimit.MaxLimit.Constant;
var maximum = item.NumericLimit.MinLimit.Constant;
// Both limit addresses take the new data type, and for limits bound to a variable the occupied
// word count is also adjusted.
item.NumericLimit.MaxLimit.Variable.DataType = item.DataType;
if (item.NumericLimit.MaxLimit.VariableType == VariableTypeDto.Variable && item.NumericLimit.MaxLimit.Variable != null)
{
ForceUpdateOccupiedWordByDataType(item.NumericLimit.MaxLimit.Variable, item.DataType);
}
item.NumericLimit.MinLimit.Variable.DataType = item.DataType;
if (item.NumericLimit.MinLimit.VariableType == VariableTypeDto.Variable && item.NumericLimit.MinLimit.Variable != null)
{
ForceUpdateOccupiedWordByDataType(item.NumericLimit.MinLimit.Variable, item.DataType);
}

object min;
object max;
HmiProject_DataTypeHelper.GetMaxMinValue(out min, out max, item.DataType.FromDto());

// Clamps to the type's range using Int32 conversions. Example: with a type maximum of 100, a
// maximum limit of 500 becomes 100; with a type minimum of 0, a minimum limit of -5 becomes 0.
// Fractional constants are rounded only for the comparison.
item.NumericLimit.MaxLimit.Constant = Convert.ToInt32(minimum) > Convert.ToInt32(max) ? max : minimum;
item.NumericLimit.MinLimit.Constant = Convert.ToInt32(maximum) < Convert.ToInt32(min) ? min : maximum;
}

/// <summary>
/// Caps the digit count of numeric types at the length DataTypeToMinMaxLength returns. Example: a
/// length of 5 and places 4 + 3 = 7 give 5 integer places and 0 decimal places, while 3 + 2 = 5 is
/// kept.
/// </summary>
private void UpdateMaxMinLength(RecipeItemSettingDto item)
{
if (item.DataType == DataTypeDto.String || item.DataType == DataTypeDto.File)
{
return;
}
int stringLength = HmiProject_DataTypeHelper.DataTypeToMinMaxLength(HmiProject_DataTypeHelper.HmiProject_MinMaxLength.MaxInt, item.DataType.FromDto(), 0);
if (item.IntergerPlace + item.DecimalPlace > stringLength)
{
//兼容数据存储
item.IntergerPlace = stringLength;
item.DecimalPlace = 0;
}
}

/// <summary>
/// Converts an address's word count when its type moves between the UShort, Short and Hex class and
/// any other type, then stores the new type. Every type outside those three, including unlisted
/// ones, falls to default.
/// </summary>
private static void ForceUpdateOccupiedWordByDataType(AddressDto address, DataTypeDto actualDataType)
{
if (address == null)
{
return;
}
#region 判断原数据类型是否是SHORT,HEX......
bool isShortDataType = false;
switch (address.DataType)
{
case DataTypeDto.UShort:
case DataTypeDto.Short:
case DataTypeDto.Hex:
isShortDataType = true;
break;
case DataTypeDto.Bit:
case DataTypeDto.Byte:
case DataTypeDto.Int:
case DataTypeDto.Float:
case DataTypeDto.DateTime:
case DataTypeDto.GB2312:
case DataTypeDto.String:
case DataTypeDto.File:
default:
break;
}
#endregion

//判断SHORT型是否发生变化
bool isActualShortDataType = false;
switch (actualDataType)
{
case DataTypeDto.UShort:
case DataTypeDto.Short:
case DataTypeDto.Hex:
isActualShortDataType = true;
break;
case DataTypeDto.Bit:
case DataTypeDto.Byte:
case DataTypeDto.Int:
case DataTypeDto.Float:
case DataTypeDto.DateTime:
case DataTypeDto.GB2312:
case DataTypeDto.String:
case DataTypeDto.File:
default:
break;
}

// Moving into the short class doubles the count, and moving out halves it, rounding up. Example: 3
// words become 6 when switching to Short; switching away, 3 becomes 3/2 + 3%2 = 2 and 4 becomes 2.
// Staying within one class leaves the count unchanged.
if (isShortDataType != isActualShortDataType)
{
if (isActualShortDataType)
{
address.OccupiedWord = address.OccupiedWord * 2;
}
else
{
address.OccupiedWord = address.OccupiedWord / 2 + address.OccupiedWord % 2;
}
}
//地址数据类型写死
address.DataType = actualDataType;
}
}
}
