/*
 * Runs a dialog that patches the installed application in one of three ways: from a downloaded
 * patch, from a local .patch file, or by restoring the PatchBackup folder. Btn_SelectedPatch sets
 * OnlineUpdatePath and DownLoadUrl, and Btn_SelectedLocal sets LocalUpdatePath; these values
 * decide IsEnableOk. Btn_OK checks elevation, versions and free space, then sends local patches to
 * ExtractPatch, online patches through DownLoadFile (which ends in ExtractPatch), and recovery
 * straight to FirmwareHelper.ReplacePatchFile. ExtractPatch unzips into PatchTemp, verifies the
 * files with CheckPatchIntegrity, backs up with BackupPatch, and only then replaces files.
 * Download objects live in static fields so a one-second timer can tear them down if the network
 * drops, and success always ends in Restart.
 */
using Caliburn.Micro;
using Torvoto.Core;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using FenviDor.Asynchronous;
using FenviDor.Services;
using FenviDor.Services.Fs;
using ICSharpCode.Core;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Timers;
using System.Windows;
using StringParser = FenviDor.Services.Fs.StringParser;
using MessageService = FenviDor.Services.Fs.MessageService;
using LoggingService = FenviDor.Services.Fs.LoggingService;

namespace FenviDor.PatchUpdate
{
    /// <summary>
    ///
    /// </summary>
    public class PatchUpdateViewModel : Screen
    {
        /// <summary>
        ///
        /// </summary>
        public PatchUpdateViewModel()
        {
            // Online is the starting mode, so IsEnableOk reads false until the online picker
            // supplies a version, because OnlineUpdatePath is still null.
            CurrentEnumUpdateType = EnumUpdateType.Online;
            DisplayName = StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Title}");
        }

        private EnumUpdateType currentEnumUpdateType;

        /// <summary>
        ///
        /// </summary>
        public EnumUpdateType CurrentEnumUpdateType
        {
            get { return currentEnumUpdateType; }
            set
            {
                // IsEnableOk is raised as well because its getter recomputes from the mode;
                // without it the OK binding would keep the old state after the user switches mode.
                currentEnumUpdateType = value;
                NotifyOfPropertyChange("CurrentEnumUpdateType");
                NotifyOfPropertyChange("IsEnableOk");
            }
        }

        private string localUpdatePath;

        /// <summary>
        ///
        /// </summary>
        public string LocalUpdatePath
        {
            get { return localUpdatePath; }
            set
            {
                // Raising IsEnableOk here lets the OK button turn on as soon as a local file is
                // picked while in Local mode.
                localUpdatePath = value;
                NotifyOfPropertyChange("LocalUpdatePath");
                NotifyOfPropertyChange("IsEnableOk");
            }
        }

        private string onlineUpdatePath;

        /// <summary>
        ///
        /// </summary>
        public string OnlineUpdatePath
        {
            get { return onlineUpdatePath; }
            set
            {
                // Holds the version number picked in the online dialog, not a path; it is later
                // parsed as a Version and used as the download file name.
                onlineUpdatePath = value;
                NotifyOfPropertyChange("OnlineUpdatePath");
                NotifyOfPropertyChange("IsEnableOk");
            }
        }

        /// <summary>
        /// Filled only together with OnlineUpdatePath when the online picker returns true, and read
        /// only by the online branch of Btn_OK; it stays empty until then.
        /// </summary>
        private string DownLoadUrl = string.Empty;

        /// <summary>
        /// The getter overwrites this field on every read, so a value stored through the setter
        /// only lasts until the next get; the setter mainly serves to raise the notification.
        /// </summary>
        private bool isEnableOk;

        /// <summary>
        ///
        /// </summary>
        public bool IsEnableOk
        {
            get
            {
                if (this.CurrentEnumUpdateType == EnumUpdateType.Local)
                {
                    this.isEnableOk = !string.IsNullOrEmpty(this.LocalUpdatePath);
                }
                else if (this.CurrentEnumUpdateType == EnumUpdateType.Online)
                {
                    this.isEnableOk = !string.IsNullOrEmpty(this.OnlineUpdatePath);
                }
                else
                {
                    this.isEnableOk = true;
                }
                return this.isEnableOk;
            }
            set
            {
                this.isEnableOk = value;
                NotifyOfPropertyChange("IsEnableOk");
            }
        }

        /// <summary>
        ///
        /// </summary>
        public void Btn_SelectedPatch()
        {
            try
            {
                // The network check comes before the picker is built, so no online list is opened
                // while offline; the user only gets the network warning.
                if (!FirmwareHelper.IsiNetworkAvailable())
                {
                    MessageService.ShowWarning(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Network.Error}"));
                    return;
                }

                var patchOnlineViewModel = new PatchOnlineViewModel();
                // ShowDialog returns a nullable bool, and only an explicit true copies the
                // selection; cancelling or closing keeps the previous OnlineUpdatePath and
                // DownLoadUrl.
                var result = IoC.Resolve<IWindowManager>().ShowDialog(patchOnlineViewModel, null, ViewSettingsProvider.GetWindowSettings("UpdatePatchOnlineView"));
                if (result == true)
                {
                    this.OnlineUpdatePath = patchOnlineViewModel.SelectedItems.versionNo;
                    this.DownLoadUrl = patchOnlineViewModel.SelectedItems.downloadUrl;
                }
            }
            catch (Exception ex)
            {
                // Failures are only logged; the user gets no message and the earlier selection
                // stays in place.
                LoggingService.Error("SelectedPatch Online===>" + ex.ToString());
            }
        }

        /// <summary>
        ///
        /// </summary>
        public void Btn_SelectedLocal()
        {
            var dlg = new OpenFileDialog()
            {
                DefaultExt = "*.patch",
                AddExtension = true,
                Filter = "Import Files|*.patch",
                CheckPathExists = true,
            };
            // The filter limits the dialog to .patch, but the user can still type another name, so
            // the result is checked again below.
            var result = dlg.ShowDialog();
            //如果结果为True,且文件不为空
            if (result != true || string.IsNullOrEmpty(dlg.FileName) || !File.Exists(dlg.FileName))
            {
                return;
            }
            // The extension is lowercased before the compare, so "a.PATCH" is accepted; any other
            // extension is ignored silently and LocalUpdatePath keeps its old value.
            var ext = Path.GetExtension(dlg.FileName).ToLower();
            if (ext == ".patch")
            {
                LocalUpdatePath = dlg.FileName;
            }
        }

        /// <summary>
        ///
        /// </summary>
        public void Btn_OK()
        {
            //判断程序是否是C:\\盘安装,如果是提示管理员身份运行
            if (!FirmwareHelper.IsRunningAsAdmin() && FirmwareHelper.IsRootDirectoryC())
            {
                // This prompt appears only when IsRunningAsAdmin returns false and
                // IsRootDirectoryC returns true. Declining returns at once. Accepting calls
                // RestartAsAdmin(true) and stops here only if isRestartFailed is set; otherwise
                // the update goes on in this process.
                if (MessageService.AskQuestion(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Start.With.Admin}")))
                {
                    LoggingService.Error("Is running no admin and restrat ==>");
                    FirmwareHelper.RestartAsAdmin(true);
                    if (FirmwareHelper.isRestartFailed)
                    {
                        return;
                    }
                }
                else
                {
                    return;
                }
            }
            else
            {
                // Logged whenever the elevation prompt is skipped, even though nothing failed.
                LoggingService.Error("IsRunningAsAdmin or Other disk==>");
            }

            if (this.CurrentEnumUpdateType == EnumUpdateType.Local)
            {
                // This fixed version string and the version taken from the file name go to
                // FirmwareHelper.EqualPatchVersions; the local update goes on only when it returns
                // true.
                var version = "2.8.12542.0";
                var patchVersion = Path.GetFileNameWithoutExtension(this.LocalUpdatePath).Replace("FStudio.", "");
                var res = FirmwareHelper.EqualPatchVersions(version, patchVersion);
                if (!res)
                {
                    MessageService.ShowWarning(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Local.VersionError}"));
                    return;
                }

                string strResult = string.Empty;
                if (File.Exists(this.LocalUpdatePath))
                {
                    //升级需要至少补丁的5倍空闲空间。
                    var driveInfo = new DriveInfo("C");
                    var useSize = driveInfo.AvailableFreeSpace;
                    var fileInfo = new FileInfo(this.LocalUpdatePath);
                    var fileLength = fileInfo.Length;
                    // The update needs at least five times the patch size free on drive C,
                    // wherever the application is installed: a 100 MB patch needs 500 MB free.
                    if (useSize < fileLength * 5)
                    {
                        MessageService.ShowWarning(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Disk.Space}"));
                        return;
                    }
                }
                else
                {
                    MessageService.ShowWarning(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Local.PatchNoFound}"));
                    return;
                }

                //判断当前补丁版本是否小于或者是等于本地补丁版本
                var resLocal = EqualPatchVersions();
                // The private EqualPatchVersions returns false only when the patch is strictly
                // older than the recorded current version; an equal version is allowed through.
                if (!resLocal)
                {
                    MessageService.ShowWarning(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Version.Lower}"));
                    return;
                }

                // The dialog closes before the long extraction, so the wait dialog is the only
                // window left open while files are replaced.
                this.TryClose();

                using (var wait = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Now.Doing}"), false))
                {
                    // Progress is set to NaN rather than a fraction because ExtractPatch reports
                    // no steps.
                    wait.Progress = double.NaN;
                    strResult = this.ExtractPatch(this.LocalUpdatePath);
                }
                // ExtractPatch reports success with an empty string; any other text is a localized
                // failure message that gets appended to the failure prompt.
                if (string.IsNullOrEmpty(strResult))
                {
                    MessageService.ShowMessage(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Successful}"));
                    // Restart runs only after the success message is dismissed, so replaced files
                    // take effect in a fresh process.
                    this.Restart();
                }
                else
                {
                    MessageService.ShowMessage(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Failed}") + strResult);
                }
            }
            else if (this.CurrentEnumUpdateType == EnumUpdateType.Recovery)
            {
                var resultRecovery = false;
                //Default
                var strMessageResult = string.Empty;
                //备份目录
                var patchBackPath = Path.Combine(FirmwareHelper.GetRomingPath(), "PatchBackup");
                //升级错误信息
                var updateErrorPath = Path.Combine(FirmwareHelper.GetRomingPath(), "RecoveryError.xml");
                // Recovery needs the PatchBackup folder that BackupPatch fills during an earlier
                // update; if the folder is missing, nothing is touched.
                if (!Directory.Exists(patchBackPath))
                {
                    MessageService.ShowWarning(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Original}"));
                    return;
                }

                using (var wait = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Recoverying}"), false))
                {
                    wait.Progress = double.NaN;
                    // The dialog closes inside the wait dialog's scope, so the wait dialog is
                    // already showing when the owning view goes away.
                    this.TryClose();
                    // The backup's integrity is checked before any file is copied back. A failed
                    // check sets its own message and leaves resultRecovery false, so no restore is
                    // attempted.
                    if (!FirmwareHelper.CheckBackupFileIntegrity(patchBackPath))
                    {
                        strMessageResult = StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.BackupFile.Error}");
                    }
                    else
                    {
                        if (!File.Exists(updateErrorPath))
                        {
                            // An empty RecoveryError.xml is created as a marker while files are
                            // copied back. File.Create returns an open stream, so Close releases
                            // the handle and the delete below can succeed.
                            File.Create(updateErrorPath).Close();
                        }
                        // Copies the backup tree over the application root. The third argument is
                        // true here, while ExtractPatch passes false when applying a patch.
                        resultRecovery = FirmwareHelper.ReplacePatchFile(patchBackPath, PathManager.ApplicationRootDirectory, true);
                        if (resultRecovery)
                        {
                            // Backup files and folders are removed only after a successful
                            // restore, so a failed restore leaves the backup in place for another
                            // try.
                            FirmwareHelper.RemoveBackupFileAndDir();
                        }
                    }
                }

                try
                {
                    // The marker is removed whatever the outcome, and any error while deleting it
                    // is ignored.
                    if (File.Exists(updateErrorPath))
                    {
                        File.Delete(updateErrorPath);
                    }
                }
                catch
                {
                }

                if (resultRecovery)
                {
                    // On success the PatchBackup folder is also passed to DeleteDicDecompression
                    // before the restart.
                    FirmwareHelper.DeleteDicDecompression(patchBackPath);
                    MessageService.ShowMessage(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Recovery.Finish}"));
                    this.Restart();
                }
                else
                {
                    // An empty strMessageResult means the integrity check passed but
                    // ReplacePatchFile failed, so a generic failure message is shown; otherwise
                    // the integrity warning is shown.
                    if (string.IsNullOrEmpty(strMessageResult))
                    {
                        MessageService.ShowMessage(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Recovery.Failed}"));
                    }
                    else
                    {
                        MessageService.ShowWarning(strMessageResult);
                    }
                }
            }
            else
            {
                //判断当前补丁版本是否小于或者是等于Online补丁版本
                var resOnline = EqualPatchVersions();
                // Same strictly-older rule as the local branch, compared against OnlineUpdatePath;
                // no download starts for an older patch.
                if (!resOnline)
                {
                    MessageService.ShowWarning(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Version.Lower}"));
                    return;
                }

                var patchZipPath = Path.Combine(FirmwareHelper.GetRomingPath(), "PatchPackage");
                // The PatchPackage folder is created on demand because the FileStream in
                // DownLoadFile does not create folders.
                if (!Directory.Exists(patchZipPath))
                {
                    Directory.CreateDirectory(patchZipPath);
                }
                var patchZipFullPath = Path.Combine(patchZipPath, this.OnlineUpdatePath + ".patch");
                // DownLoadFile is async void, so Btn_OK returns at its first await; all outcomes,
                // including errors, are reported inside DownLoadFile itself.
                this.DownLoadFile(this.DownLoadUrl, patchZipFullPath);
            }
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="zipPath"></param>
        private String ExtractPatch(String zipPath)
        {
            // Returns an empty string on success or a localized message on any failure, and never
            // throws: exceptions are caught and turned into a message that includes the exception
            // text.
            var strResult = string.Empty;
            //patch的解压缩目录
            var patchTempPath = Path.Combine(FirmwareHelper.GetRomingPath(), "PatchTemp");
            //升级错误信息
            var updateErrorPath = Path.Combine(FirmwareHelper.GetRomingPath(), "UpdateError.xml");

            try
            {
                // A leftover PatchTemp from an earlier run is wiped first, so stale files cannot
                // pass the integrity check or be copied into the application.
                if (Directory.Exists(patchTempPath))
                {
                    Directory.Delete(patchTempPath, true);
                }

                // With an empty zipPath nothing is unpacked, so the integrity check finds no
                // PatchData.dat and the method returns the check-failed message.
                if (!string.IsNullOrEmpty(zipPath))
                {
                    if (!Directory.Exists(patchTempPath))
                    {
                        //创建解压patch的目录
                        Directory.CreateDirectory(patchTempPath);
                    }
                    //unzip patch
                    DefaultContextualHelpService.UnZip(new FileName(zipPath), new DirectoryName(patchTempPath));
                }

                // Only a patch whose files all match their recorded MD5 values goes on to backup
                // and replacement.
                if (CheckPatchIntegrity(patchTempPath))
                {
                    if (Directory.Exists(patchTempPath))
                    {
                        //备份patch
                        string strBackResult = BackupPatch(patchTempPath);
                        // Backup must succeed before anything in the application folder is
                        // overwritten; a backup error ends the method with no file replaced.
                        if (string.IsNullOrEmpty(strBackResult))
                        {
                            if (!File.Exists(updateErrorPath))
                            {
                                // UpdateError.xml is an empty marker that exists only while files
                                // are being replaced; both the normal path and the exception path
                                // delete it afterwards.
                                File.Create(updateErrorPath).Close();
                            }

                            // The patch-update service (065/066 IsFSUpdateState) reads "<version>=true" as the designer updating and
                            // holds its own check until "=false".
                            PatchServiceHelper.WriteFSUpdateState(GetCurrentPatchVersion() + "=true");
                            // Passes false as the third argument, unlike recovery. A failed
                            // replace only sets the message; the state is still written back to
                            // "=false" below.
                            if (!FirmwareHelper.ReplacePatchFile(patchTempPath, PathManager.ApplicationRootDirectory, false))
                            {
                                strResult = StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Replace.Failed}");
                            }
                            // GetCurrentPatchVersion reads the record again here, after
                            // BackupPatch has rewritten it, so this write and the earlier "=true"
                            // one both come from the current record.
                            PatchServiceHelper.WriteFSUpdateState(GetCurrentPatchVersion() + "=false");

                            //是否有未找到文件
                            FirmwareHelper.RemoveNoFoundFileAndDir();
                        }
                        else
                        {
                            // The backup message already holds the exception text, so the user
                            // sees both the reason and the details.
                            strResult = StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Backup.Failed}") + strBackResult;
                        }
                    }
                    else
                    {
                        strResult = StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Backup.Path.NoFound}");
                    }
                }
                else
                {
                    // The integrity failure is logged without details; CheckPatchIntegrity logs
                    // any exception on its own side.
                    LoggingService.Error("CheckPatchIntegrity failed===>");
                    strResult = StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Patch.CheckFailed}");
                }
            }
            catch (Exception ex)
            {
                // On an exception the temp folder and the marker are removed before returning, so
                // the normal cleanup below is skipped but not needed.
                LoggingService.Error("ExtractPatch===>" + ex.ToString());
                strResult = StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Decompression.Exception}") + ex.ToString();
                FirmwareHelper.DeleteDicDecompression(patchTempPath);
                try
                {
                    if (File.Exists(updateErrorPath))
                    {
                        File.Delete(updateErrorPath);
                    }
                }
                catch
                {
                }

                return strResult;
            }
            // On the normal path, handled failures included, the marker and the unpacked PatchTemp
            // are removed before the result is returned.
            try
            {
                if (File.Exists(updateErrorPath))
                {
                    File.Delete(updateErrorPath);
                }
            }
            catch (Exception exDelete)
            {
                LoggingService.Error("updateErrorPath delete exception===>" + exDelete.Message);
            }

            FirmwareHelper.DeleteDicDecompression(patchTempPath);

            return strResult;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="zipPath"></param>
        private String BackupPatch(String zipPath)
        {
            // PatchNoFoundList is static on FirmwareHelper and is cleared here, so it holds only
            // this patch's DELETE targets when ExtractPatch later calls RemoveNoFoundFileAndDir.
            FirmwareHelper.PatchNoFoundList.Clear();
            var strResult = string.Empty;
            try
            {
                // The records are read twice around SerializePatchInfo. The first list is the one
                // updated and written back at the end; the second is used only to build the lookup
                // of backup paths.
                var patchInfoCompareLastLst = FirmwareHelper.DeserializationRecordInfo();
                FirmwareHelper.SerializePatchInfo();
                var patchInfoLst = FirmwareHelper.DeserializationRecordInfo();
                //备份记录字典
                Dictionary<string, PatchUpgradeRecord> dicPatchRecordInfo = new Dictionary<string, PatchUpgradeRecord>();
                var patchBackPath = Path.Combine(FirmwareHelper.GetRomingPath(), "PatchBackup");
                foreach (var patchInfo in patchInfoLst)
                {
                    var updateFileFullPath = Path.Combine(patchBackPath, patchInfo.UpdateFileName);
                    // Keys are full paths under PatchBackup; if two records share a file name, the
                    // first one is kept.
                    if (!dicPatchRecordInfo.ContainsKey(updateFileFullPath))
                    {
                        dicPatchRecordInfo.Add(updateFileFullPath, patchInfo);
                    }
                }
                //备份patch补丁文件
                var patchDataPath = Path.Combine(zipPath, "PatchData.dat");
                //output the file detail
                var ser = new System.Xml.Serialization.XmlSerializer(typeof(PatchData));
                using (StreamReader reader = new StreamReader(patchDataPath))
                {
                    var patch = (PatchData)ser.Deserialize(reader);
                    // When the patch lists no files, nothing is backed up, but the records are
                    // still written back below.
                    if (patch != null && patch.FileDetail.Count() > 0)
                    {
                        //尚未备份，先备份patch包含的文件
                        if (!Directory.Exists(patchBackPath))
                        {
                            Directory.CreateDirectory(patchBackPath);
                        }
                        //备份时，取自应用程序安装目录
                        var packageRootDir = PathManager.ApplicationRootDirectory;

                        // Every existing record takes the incoming version, so the first record,
                        // which GetCurrentPatchVersion reads, carries it in the list written back
                        // at the end.
                        foreach (var item in patchInfoCompareLastLst)
                        {
                            item.NowPatchVersion = patch.PatchVersion;
                        }

                        // One timestamp is taken for the whole patch, so all history entries from
                        // this run share the same UpdateTime.
                        var dt = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        foreach (var oneFile in patch.FileDetail)
                        {
                            var singlePackageFilePath = Path.Combine(packageRootDir, oneFile.RelateFilePath);
                            // Three states: true for a file, false for a directory, null for a
                            // DELETE target that does not exist. Entries that are not DELETE stay
                            // true.
                            bool? updateFileType = true;//true为文件，false为文件夹，默认为文件
                            // A DELETE target that exists is listed in PatchNoFoundList as "File"
                            // or "Directory". A missing target is listed as "File" and gets no
                            // backup copy.
                            if (oneFile.Oper == "DELETE")
                            {
                                if (File.Exists(singlePackageFilePath))
                                {
                                    //文件
                                    updateFileType = true;
                                    if (!FirmwareHelper.PatchNoFoundList.ContainsKey(singlePackageFilePath))
                                    {
                                        FirmwareHelper.PatchNoFoundList.Add(singlePackageFilePath, "File");
                                    }
                                }
                                else if (Directory.Exists(singlePackageFilePath))
                                {
                                    //文件夹
                                    updateFileType = false;
                                    if (!FirmwareHelper.PatchNoFoundList.ContainsKey(singlePackageFilePath))
                                    {
                                        FirmwareHelper.PatchNoFoundList.Add(singlePackageFilePath, "Directory");
                                    }
                                }
                                else
                                {
                                    //都不是
                                    updateFileType = null;
                                    if (!FirmwareHelper.PatchNoFoundList.ContainsKey(singlePackageFilePath))
                                    {
                                        FirmwareHelper.PatchNoFoundList.Add(singlePackageFilePath, "File");
                                    }
                                }
                            }
                            var packageBackPath = Path.Combine(patchBackPath, oneFile.RelateFilePath);
                            try
                            {
                                // A file is copied only if it exists, has no backup yet, and has
                                // no record keyed by its backup path. The oldest copy is kept:
                                // after patch 3.1 and then 3.2 both touch a.dll, the backup still
                                // holds the copy from before 3.1.
                                if (updateFileType == true)
                                {
                                    //备份目录，建立文件路径，并写入文件
                                    var packageBackDir = Path.GetDirectoryName(packageBackPath);
                                    if (!Directory.Exists(packageBackDir))
                                    {
                                        Directory.CreateDirectory(packageBackDir);
                                    }
                                    //加一判断，如果备份文件已存在，则不再重复备份，且JSon记录已经存在，则也不再重复记录
                                    if (File.Exists(singlePackageFilePath) && !File.Exists(packageBackPath) &&
                                        !dicPatchRecordInfo.ContainsKey(packageBackPath))
                                    {
                                        //升级前，将老文件备份，
                                        File.Copy(singlePackageFilePath, packageBackPath, true);
                                    }
                                }
                                else if (updateFileType == false)
                                {
                                    //备份目录
                                    if (!Directory.Exists(packageBackPath))
                                    {
                                        // A directory to be deleted is copied into the backup tree
                                        // as a whole by ReplacePatchFile, from the live folder to
                                        // the backup folder.
                                        Directory.CreateDirectory(packageBackPath);
                                    }
                                    //文件夹
                                    FirmwareHelper.ReplacePatchFile(singlePackageFilePath, packageBackPath, false);
                                }

                                #region 升级前备份文件记录，记录原文件的Md5及升级时间及补丁包版本

                                // History is written for every entry, including DELETE targets
                                // that were not found; nothing is written when the first record
                                // read returned null.
                                if (patchInfoCompareLastLst != null)
                                {
                                    //本次调用备份函数，将对每一个Patch包括的文件对应的记录JSON进行一次备份
                                    var upRecord = patchInfoCompareLastLst.FirstOrDefault(p => p.UpdateFileName == oneFile.RelateFilePath);
                                    // A known file gets a new history entry. An unknown file gets
                                    // a new record whose OriginalFileMd5 is taken from the live
                                    // file before replacement.
                                    if (upRecord != null)
                                    {
                                        //存在时间戳记录
                                        TimeAndVersion tv = new TimeAndVersion();
                                        tv.UpdateTime = dt;
                                        tv.UpdateMd5 = oneFile.MD5;
                                        tv.PatchVersion = patch.PatchVersion;
                                        tv.Operation = oneFile.Oper;
                                        upRecord.NowPatchVersion = patch.PatchVersion;
                                        upRecord.UpdateFileDetail.Add(tv);
                                    }
                                    else
                                    {
                                        //不存在新增一条升级记录，包括因为老的文件已经升级后再升级带来的是一个文件无时间戳而仅有当前补丁版本的FileDetail项
                                        PatchUpgradeRecord newInfo = new PatchUpgradeRecord();
                                        newInfo.UpdateFileName = oneFile.RelateFilePath;
                                        newInfo.NowPatchVersion = patch.PatchVersion;
                                        newInfo.OriginalFileMd5 = FirmwareHelper.GetMD5(singlePackageFilePath);
                                        TimeAndVersion tv = new TimeAndVersion();
                                        tv.UpdateTime = dt;
                                        tv.UpdateMd5 = oneFile.MD5;
                                        tv.PatchVersion = patch.PatchVersion;
                                        tv.Operation = oneFile.Oper;
                                        newInfo.UpdateFileDetail.Add(tv);
                                        patchInfoCompareLastLst.Add(newInfo);
                                    }
                                }
                                #endregion 升级前备份文件记录，记录原文件的Md5及升级时间及补丁包版本
                            }
                            catch (Exception ex)
                            {
                                // The first failing entry stops the backup. SerializeRecordInfo is
                                // skipped, so the records are not rewritten, while files already
                                // copied stay in PatchBackup.
                                LoggingService.Error("BackupPatch===>" + ex.ToString());
                                strResult = StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.BackupPatch.Exception}") + ex.ToString();
                                return strResult;
                            }
                        }
                    }
                }
                //调用写文件函数重写记录
                FirmwareHelper.SerializeRecordInfo(patchInfoCompareLastLst);
                return strResult;
            }
            catch (Exception exOut)
            {
                // The outer catch covers a missing PatchData.dat, bad XML and errors reading the
                // records, and turns each into the same localized message.
                LoggingService.Error("BackupPatch===>" + exOut.ToString());
                strResult = StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.BackupPatch.Exception}") + exOut.ToString();
                return strResult;
            }
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="downloadUrl"></param>
        /// <param name="localPath"></param>
        private async void DownLoadFile(String downloadUrl, String localPath)
        {
            // The shared static flags are reset first, so the one-time network warning and the
            // timer's teardown start fresh for each download.
            var strResult = string.Empty;
            var useSpaceError = false;
            isNetWindow = false;
            downProgress = null;

            try
            {
                // The timer checks the network every second on a thread-pool thread. When the
                // network is gone, its handler disposes the shared client, response, streams and
                // wait dialog, which ends the read loop.
                _timer = new Timer(1000);
                _timer.Elapsed += new ElapsedEventHandler(_timer_Elapsed);
                _timer.Start();

                using (downProgress = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Download.Doing}"), false))
                {
                    downProgress.Progress = 0;
                    // Each disposable is assigned to a static field inside its using, so
                    // _timer_Elapsed can reach and dispose it while the await is pending.
                    using (httpClient = new HttpClient())
                    {
                        // ResponseHeadersRead lets the body be read in 8192-byte chunks instead of
                        // being buffered whole in memory first.
                        using (httpResponse = await httpClient.GetAsync(downloadUrl, HttpCompletionOption.ResponseHeadersRead))
                        {
                            using (stream = await httpResponse.Content.ReadAsStreamAsync())
                            {
                                // FileMode.Create overwrites an earlier download with the same
                                // version name. The file is created before the space check, so it
                                // exists even when nothing is written to it.
                                using (fileStream = new FileStream(localPath, FileMode.Create, FileAccess.Write, FileShare.None, 8192, true))
                                {
                                    var buffer = new byte[8192];
                                    var responseLength = 0L;
                                    int byteSize = 0;
                                    //网络文件大小
                                    var netFileSize = httpResponse.Content.Headers.ContentLength ?? -1;
                                    LoggingService.Error("Patch Size Length:" + netFileSize);
                                    var driveInfo = new DriveInfo("C");
                                    var useSize = driveInfo.AvailableFreeSpace;
                                    LoggingService.Error("useSize Length:" + useSize);

                                    // Same five-times rule as a local patch: a 200 MB download
                                    // needs 1 GB free on C. On failure nothing is read, and the
                                    // dialog stays open because TryClose is skipped.
                                    if (useSize < netFileSize * 5)
                                    {
                                        useSpaceError = true;
                                    }
                                    else
                                    {
                                        this.TryClose();

                                        while ((byteSize = await stream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                                        {
                                            await fileStream.WriteAsync(buffer, 0, byteSize);
                                            responseLength += byteSize;
                                            // Download progress fills 0 to 0.7 and leaves the rest
                                            // for extraction: 50 MB of 100 MB gives 0.5 after
                                            // rounding, times 0.7, which is 0.35.
                                            downProgress.Progress = Math.Round(Convert.ToDouble(responseLength) / netFileSize, 2) * 0.7d;
                                        }
                                    }

                                    downProgress.Progress = 0.7;
                                    buffer = null;
                                }
                            }
                        }
                    }

                    // Unhooking and stopping the timer here keeps the network check from disposing
                    // downProgress while ExtractPatch runs.
                    _timer.Elapsed -= new ElapsedEventHandler(_timer_Elapsed);
                    _timer.Stop();

                    // Extraction runs only when the file exists and the space check passed; a file
                    // left empty by a failed space check is never extracted.
                    if (File.Exists(localPath) && useSpaceError == false)
                    {
                        downProgress.TaskName = StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Backup.Path.DownLoad.Finish}");

                        strResult = this.ExtractPatch(localPath);
                    }
                    //完成进度
                    downProgress.Progress = 1.0;
                }
                // Messages are shown after the wait dialog's using block has disposed it.
                if (useSpaceError)
                {
                    MessageService.ShowWarning(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Disk.Space}"));
                }
                else
                {
                    // The downloaded patch is deleted after extraction, whether it succeeded or
                    // failed; only the space-error path leaves it in place.
                    this.DeleteFileDownLoad(localPath);

                    if (string.IsNullOrEmpty(strResult))
                    {
                        MessageService.ShowMessage(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Successful}"));
                        this.Restart();
                    }
                    else
                    {
                        MessageService.ShowMessage(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Failed}") + strResult);
                    }
                }
            }
            catch (Exception ex)
            {
                // This catches failures from the request, the read loop and the timer's teardown.
                // With the network up, the error text is shown; without it, isNetWindow ensures
                // one network warning between this block and the timer.
                LoggingService.Error("DownLoadFile===>" + ex.ToString());

                _timer.Elapsed -= new ElapsedEventHandler(_timer_Elapsed);
                _timer.Stop();

                this.DeleteFileDownLoad(localPath);
                if (FirmwareHelper.IsiNetworkAvailable())
                {
                    MessageService.ShowWarning(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Failed}") + ex.Message);
                }
                else
                {
                    if (isNetWindow == false)
                    {
                        isNetWindow = true;
                        MessageService.ShowWarning(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Network.Error}"));
                    }
                }
            }
        }

        /// <summary>
        /// These fields are static, so every instance of this view model shares one timer, one
        /// progress dialog and one set of download objects.
        /// </summary>
        private static Timer _timer;

        private static IProgressMonitor downProgress;

        private static Boolean isNetWindow = false;

        private static HttpClient httpClient = null;

        private static HttpResponseMessage httpResponse = null;

        private static Stream stream = null;

        private static FileStream fileStream = null;

        /// <summary>
        /// Runs on a System.Timers thread and does nothing while the network is available. The
        /// first failed check stops the timer, then closes the progress dialog and disposes every
        /// shared download object that is not null.
        /// </summary>
        private void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!FirmwareHelper.IsiNetworkAvailable())
            {
                if (_timer != null)
                {
                    _timer.Stop();
                }

                if (downProgress != null)
                {
                    downProgress.Progress = 1;
                    downProgress.Dispose();
                }

                if (httpClient != null)
                {
                    httpClient.Dispose();
                }

                if (httpResponse != null)
                {
                    httpResponse.Dispose();
                }

                if (stream != null)
                {
                    stream.Dispose();
                }

                if (fileStream != null)
                {
                    fileStream.Dispose();
                }

                // isNetWindow is shared with the catch in DownLoadFile, so losing the network
                // shows only one warning even though both paths react.
                if (isNetWindow == false)
                {
                    isNetWindow = true;
                    MessageService.ShowWarning(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Update.Network.Error}"));
                }
            }
        }

        /// <summary>
        /// 得到当前版本号
        /// </summary>
        /// <returns></returns>
        private string GetCurrentPatchVersion()
        {
            // Returns the NowPatchVersion of the first record, or an empty string when the record
            // list is null or empty.
            string result = string.Empty;
            var pathInfoList = FirmwareHelper.DeserializationRecordInfo();
            if (pathInfoList != null && pathInfoList.Count > 0)
            {
                result = pathInfoList[0].NowPatchVersion;
            }

            return result;
        }

        /// <summary>
        ///
        /// </summary>
        /// <returns></returns>
        private bool EqualPatchVersions()
        {
            bool result = true;
            var updatePatchVersion = string.Empty;
            var nowPatchVersion = this.GetCurrentPatchVersion();
            if (this.CurrentEnumUpdateType == EnumUpdateType.Local)
            {
                updatePatchVersion = Path.GetFileNameWithoutExtension(this.LocalUpdatePath).Replace("FStudio.", "");
            }
            else if (this.CurrentEnumUpdateType == EnumUpdateType.Online)
            {
                updatePatchVersion = this.OnlineUpdatePath;
            }

            if (!string.IsNullOrEmpty(nowPatchVersion))
            {
                var updateVersion = new Version(updatePatchVersion);
                var nowVersion = new Version(nowPatchVersion);
                if (updateVersion > nowVersion)
                {
                    result = true;
                }
                else if (updateVersion < nowVersion)
                {
                    result = false;
                }
                else
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="localPath"></param>
        private void DeleteFileDownLoad(String localPath)
        {
            // The delete is tried once more in the catch; a second failure is not caught and
            // passes to the caller.
            try
            {
                if (File.Exists(localPath))
                {
                    File.Delete(localPath);
                }
            }
            catch
            {
                if (File.Exists(localPath))
                {
                    File.Delete(localPath);
                }
            }
        }

        /// <summary>
        ///
        /// </summary>
        public void Restart()
        {
            // Starts a new instance through the Windows Forms Application class, then shuts down
            // the current WPF application.
            System.Windows.Forms.Application.Restart();
            Application.Current.Shutdown();
        }

        /// <summary>
        ///
        /// </summary>
        /// <param name="patchPath"></param>
        /// <returns></returns>
        private bool CheckPatchIntegrity(String patchPath)
        {
            // Each listed file must exist in the unpacked folder with a matching MD5; a missing
            // file is allowed only when its entry is a DELETE. The first mismatch stops the loop,
            // and an empty list, a missing PatchData.dat or any exception gives false.
            int ifailure = 0;
            try
            {
                var patchDataPath = Path.Combine(patchPath, "PatchData.dat");
                //output the file detail
                var ser = new System.Xml.Serialization.XmlSerializer(typeof(PatchData));
                using (StreamReader reader = new StreamReader(patchDataPath))
                {
                    var patch = (PatchData)ser.Deserialize(reader);
                    if (patch != null && patch.FileDetail.Count() > 0)
                    {
                        foreach (var oneFile in patch.FileDetail)
                        {
                            //文件
                            var zipFilePath = Path.Combine(patchPath, oneFile.RelateFilePath);
                            try
                            {
                                if (File.Exists(zipFilePath))
                                {
                                    // Example: the entry "bin\a.dll" with MD5 X passes only if
                                    // PatchTemp\bin\a.dll hashes to exactly X.
                                    if (FirmwareHelper.GetMD5(zipFilePath) != oneFile.MD5)
                                    {
                                        ifailure++;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (oneFile.Oper != "DELETE")
                                    {
                                        ifailure++;
                                        break;
                                    }
                                }
                            }
                            catch (Exception)
                            {
                                // An error hashing a single file fails the whole check at once,
                                // without logging.
                                return false;
                            }
                        }

                        if (ifailure > 0)
                        {
                            return false;
                        }

                        return true;
                    }
                    return false;
                }
            }
            catch (Exception ex)
            {
                LoggingService.Error("CheckPatchIntegrity===>" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        ///
        /// </summary>
        public void Btn_Close()
        {
            // Closes the dialog without applying anything; selections made so far are simply
            // dropped with the view model.
            this.TryClose();
        }
    }
}
