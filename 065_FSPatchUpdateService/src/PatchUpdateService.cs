/*
 * Runs as a Windows service that regularly asks a cloud endpoint for patch packages matching the
 * installed software version, downloads the newest one above the version in the local upgrade
 * record, and applies it. Three timers drive the work: a check timer runs CheckVersionFunc, an
 * update timer retries an install that was put off, and a two-second timer restores files from the
 * PatchBackup folder when a stored flag asks for it. Static fields carry state between the timer
 * callbacks: isExcuteDownloading and isBackuping keep downloads and installs from overlapping, and
 * downLocalPath with CurrentPatchVersion hands a finished download to the retry. An install runs
 * ExtractPatch, then UnZip, CheckPatchIntegrity, BackupPatch and ReplacePatchFile, and finally
 * merges the package's change logs.
 */
using System;
using System.Collections.Generic;
using System.ServiceProcess;
using System.Linq;
using System.IO;
using FSPatchUpdateD;
using System.Diagnostics;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Serialization;
using System.Configuration;
using System.Net.Http;

namespace FSPatchUpdateService
{
    /// <summary>
    /// Patch更新 服务
    /// </summary>
    public class PatchUpdateService : ServiceBase
    {
        /// <summary>
        /// 定时器
        /// </summary>
        private System.Timers.Timer _timerCheck;
        /// <summary>
        /// Retry timer. Only ExcuteBackupAndCopy turns it on, when it has to wait because the
        /// target process is running or a backup is in progress; every other path turns it off.
        /// </summary>
        private System.Timers.Timer _timerUpdate;
        /// <summary>
        /// Polls the restore-request flag every 2000 ms; it is started in OnStart and paused only
        /// while a restore is copying files.
        /// </summary>
        private System.Timers.Timer _timerUpdateBackup;

        /// <summary>
        /// 云端patch版本列表接口
        /// </summary>
        private static readonly string urlApi = "/api/sdk/upgradePack/7/supportedVersions?modelCode=SWIDFSFSFS01";
        /// <summary>
        /// function服务本地当前版本号
        /// </summary>
        private static string CurrentFsVersion = string.Empty;
        /// <summary>
        /// 云端firmware版本号
        /// </summary>
        private static string CurrentPatchVersion = string.Empty;
        /// <summary>
        /// Set to the package version just before each download and cleared by InitData.
        /// </summary>
        private static string CurrentDownLoadPatchVersion = string.Empty;
        /// <summary>
        /// True from the start of DownLoadFile until the transfer ends, fails or is torn down by
        /// DisposeObj. While it is set, CheckVersionFunc skips its work and OnTimedUpdateEvent
        /// stops the retry timer.
        /// </summary>
        private static bool isExcuteDownloading = false;//是否正在下载patch
        /// <summary>
        /// True while ExtractPatch or a restore from PatchBackup is running. CheckVersionFunc and
        /// ExcuteBackupAndCopy refuse to start while it is set.
        /// </summary>
        private bool isBackuping = false;//是否正在备份
        /// <summary>
        /// Path of the last download that got past the disk-space check. OnTimedUpdateEvent passes
        /// it back into ExcuteBackupAndCopy when it retries.
        /// </summary>
        public static string downLocalPath = string.Empty;
        /// <summary>
        /// 本地实际patch包 version
        /// </summary>
        private static string LocalPatchVersion = string.Empty;

        /// <summary>
        /// 定时器执行的间隔
        /// </summary>
        private static readonly string CheckVersionTime = ConfigurationManager.AppSettings["CheckVersionTime"];
        private static readonly string CheckBackupTime = ConfigurationManager.AppSettings["CheckBackupTime"];

        private static readonly string IsStartService = ConfigurationManager.AppSettings["IsStartService"];

        //临时变量
        static System.Timers.Timer _timer;
        /// <summary>
        /// These are static so DisposeObj, run from the network watchdog, can dispose them in the
        /// middle of a transfer. The blocking read in DownLoadFile then throws and ends up in its
        /// catch block.
        /// </summary>
        static HttpClient httpClient;
        static HttpResponseMessage httpResponse;
        static Stream stream;
        static FileStream fileStream;

        /// <summary>
        /// Container released by Dispose; InitializeComponent creates it empty.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Reads the installed software version once at construction. IsFSUpdateState overwrites
        /// CurrentFsVersion later whenever the update-info string carries a version.
        /// </summary>
        public PatchUpdateService()
        {
            InitializeComponent();
            //获取FStudio的版本
            CurrentFsVersion = CloudServerHelper.GetSoftwareVersion();
        }

        /// <summary>
        /// Clears the shared flags and paths and disposes any leftover download objects, so a
        /// restarted service does not take over half-finished state.
        /// </summary>
        private void InitData()
        {
            CurrentPatchVersion = string.Empty;
            CurrentDownLoadPatchVersion = string.Empty;
            isExcuteDownloading = false;
            isBackuping = false;
            downLocalPath = string.Empty;
            DisposeObj();
        }

        protected override void OnStart(string[] args)
        {
            PatchUpdateHelper.WriteLog("Service OnStart===>");

            // The check interval comes from CheckVersionTime in milliseconds. This timer starts
            // right away and keeps firing until OnStop.
            _timerCheck = new System.Timers.Timer();
            // Tell the timer what to do when it elapses.
            _timerCheck.Interval = Convert.ToDouble(CheckVersionTime); 
            _timerCheck.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedCheckEvent);
            // Allow the timer to start counting.
            _timerCheck.Enabled = true;

            // Created but not enabled here; only ExcuteBackupAndCopy turns it on, and only when an
            // install has to wait.
            _timerUpdate = new System.Timers.Timer();
            _timerUpdate.Interval = Convert.ToDouble(CheckBackupTime);
            _timerUpdate.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedUpdateEvent);

            _timerUpdateBackup = new System.Timers.Timer();
            _timerUpdateBackup.Interval = 2000;
            _timerUpdateBackup.Elapsed += new System.Timers.ElapsedEventHandler(OnTimedUpdateBackupEvent);
            _timerUpdateBackup.Enabled = true;
            // Reset runs before the first check, so the task started below sees cleared flags.
            InitData();
            // The first check runs on a thread-pool task, so OnStart returns at once and does not
            // wait a full check interval before the first query.
            System.Threading.Tasks.Task.Run(() => CheckVersionFunc());
        }
        //检查备份是否需要执行
        private void OnTimedUpdateBackupEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            try
            {
                // A restore runs only when the stored backup flag reads true and a PatchBackup
                // folder exists. The timer is stopped first so a later tick cannot start a second
                // restore while files are still being copied.
                if (IsFSUpdateBackupState())
                {
                    string pathFile = Path.Combine(PatchUpdateHelper.GetRomingPath(), "PatchBackup");
                    if (Directory.Exists(pathFile))
                    {
                        PatchUpdateHelper.WriteLog("OnTimedUpdateBackupEvent pathFile===>" + pathFile);
                        _timerUpdateBackup.Stop();
                        isBackuping = true;
                        // If the backup contents fail the helper's integrity check, nothing is
                        // copied, but the timer restarts and the flag is cleared all the same.
                        if (PatchUpdateHelper.CheckBackupFileIntegrity(pathFile))
                        {
                            PatchUpdateHelper.WriteLog("OnTimedUpdateBackupEvent start===>");
                            // Copies the backup tree over the application root with the last
                            // argument true, whereas installs pass false. Only after a full copy
                            // are the backup records and the backup folder removed.
                            if (PatchUpdateHelper.ReplacePatchFile(pathFile, PatchUpdateHelper.ApplicationRootDirectory, true))
                            {
                                PatchUpdateHelper.RemoveBackupFileAndDir();
                                PatchUpdateHelper.DeleteDicDecompression(pathFile);
                                
                            }
                            else
                            {
                                PatchUpdateHelper.WriteLog("OnTimedUpdateBackupEvent Failed");
                            }
                        }
                        isBackuping = false;
                        _timerUpdateBackup.Start();
                    }
                }
                // The flag is written back to "false" on every tick, so each request is used once.
                // A true flag with no PatchBackup folder is dropped without any restore.
                PatchUpdateHelper.WriteFSUpdateBackupState("false");
            }
            catch (Exception ex)
            {
                // On failure the timer restarts, and the flag and isBackuping are cleared, so the
                // service can accept the next request.
                PatchUpdateHelper.WriteLog("OnTimedUpdateBackupEvent Exception===>" + ex.Message);
                _timerUpdateBackup.Start();
                PatchUpdateHelper.WriteFSUpdateBackupState("false");
                isBackuping = false;
            }
        }
        /// <summary>
        /// Retry path for an install that was put off. It reuses downLocalPath and
        /// CurrentPatchVersion from the last download. If the process is still running, the timer
        /// is left on and the retry happens again one interval later.
        /// </summary>
        private void OnTimedUpdateEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            if (!CloudServerHelper.IsSoftwareInstalled())
            {
                //不执行后续操作
                PatchUpdateHelper.WriteLog("Update.Failed==> the Fs is not install");
                // With the software absent, retrying has no purpose, so the timer is stopped until
                // ExcuteBackupAndCopy turns it on again.
                _timerUpdate.Enabled = false;
                _timerUpdate.Stop();
            }
            else
            {
                if (!isExcuteDownloading)
                {
                    if (!IsProcessesRuning())
                    {
                        ExcuteBackupAndCopy(downLocalPath, CurrentPatchVersion);
                    }
                    else
                    {
                        PatchUpdateHelper.WriteLog("FSProcesses is runing ==>");
                    }
                }
                else
                {
                    // A new download is under way; DownLoadFile calls ExcuteBackupAndCopy itself
                    // when it ends, so this older retry is dropped.
                    PatchUpdateHelper.WriteLog("ExcuteDownloading is true ==>");
                    //不执行后续操作
                    _timerUpdate.Enabled = false;
                    _timerUpdate.Stop();
                }
            }
        }

        private void OnTimedCheckEvent(object source, System.Timers.ElapsedEventArgs e)
        {
            // Runs on the timer's thread. A download and install started from here block this
            // callback until they finish.
            CheckVersionFunc();
        }
        private void CheckVersionFunc()
        {
            try
            {
                // All four conditions must hold: software installed, no external update in
                // progress, no download and no backup. IsFSUpdateState may also refresh
                // CurrentFsVersion.
                if (CloudServerHelper.IsSoftwareInstalled() && !IsFSUpdateState()
                    && !isExcuteDownloading && !isBackuping)
                {
                    PatchUpdateHelper.WriteLog("Start CheckVersionFunc===>");

                    // Returns the highest cloud version that matches the installed software, or
                    // null when none matches or the request failed.
                    PatchOnlineInfo newOlnInfo = HasNewCloudInfo();
                    if (newOlnInfo != null)
                    {

                        // True when the cloud version is higher than the recorded patch version,
                        // or when no patch has been recorded yet.
                        if (EqualPatchVersions(newOlnInfo))
                        {
                            //全新的安装包 需要走下载逻辑
                            PatchUpdateHelper.WriteLog("PatchPackage start Downloading===>");
                            // The retry timer is stopped so it cannot apply the older
                            // downLocalPath while the new package downloads.
                            _timerUpdate.Enabled = false;
                            _timerUpdate.Stop();
                            isExcuteDownloading = true;
                            string patchVersion = newOlnInfo.versionNo;
                            string downloadUrl = newOlnInfo.downloadUrl;

                            string localPath = Path.Combine(PatchUpdateHelper.GetRomingPath(), "PatchPackage");
                            PatchUpdateHelper.DeleteDicDecompression(localPath);
                            if (!Directory.Exists(localPath))
                            {
                                Directory.CreateDirectory(localPath);
                            }
                            string ver = Path.Combine(localPath, patchVersion + ".patch");
                            PatchUpdateHelper.WriteLog("DownLoadFile path===>" + ver);
                            CurrentDownLoadPatchVersion = patchVersion;
                            // Runs synchronously. When the transfer succeeds, it goes straight on
                            // into ExcuteBackupAndCopy on this same thread.
                            DownLoadFile(downloadUrl, ver, patchVersion);
                        }
                        else
                        {
                            //不执行后续操作
                            _timerUpdate.Enabled = false;
                            _timerUpdate.Stop();
                            PatchUpdateHelper.WriteLog("CurrentPatchVersion is too low or already exists.");
                        }
                    }
                    else
                    {
                        PatchUpdateHelper.WriteLog("PatchPackage is null");
                    }
                }
                else
                {
                    PatchUpdateHelper.WriteLog("Software:"+ CloudServerHelper.IsSoftwareInstalled());
                    PatchUpdateHelper.WriteLog("isFsUpdating:" + IsFSUpdateState());
                    PatchUpdateHelper.WriteLog("isExcuteDownloading:" + isExcuteDownloading);
                    PatchUpdateHelper.WriteLog("isBackuping:" + isBackuping);
                    //不执行后续操作
                    _timerUpdate.Enabled = false;
                    _timerUpdate.Stop();
                }
            }
            catch (Exception ex)
            {
                // The exception is only logged; the next check tick starts over from the gates.
                PatchUpdateHelper.WriteLog("OnTimedCheckEvent Exception===>" + ex.ToString());
            }
        }

        protected override void OnStop()
        {
            PatchUpdateHelper.WriteLog("Service OnStop===>");

            _timerCheck.Enabled = false;
            _timerCheck.Stop();
            _timerCheck.Dispose();

            _timerUpdate.Enabled = false;
            _timerUpdate.Stop();
            _timerUpdate.Dispose();
        }
        /// <summary>
        /// 从服务器获取最适合的打补丁包
        /// </summary>
        /// <returns></returns>
        private PatchOnlineInfo HasNewCloudInfo()
        {
            // Gets an access token first and then requests the version list with it. Any failure,
            // including a null list that makes the foreach throw, is logged and returns null.
            try
            {
                string domain;
                // domain holds the access token that is passed to the request.
                domain = CloudServerHelper.GetTokenFromServer().access_token;

                List<PatchOnlineInfo> patchLst = CloudServerHelper.TryGetAsyncByToken<List<PatchOnlineInfo>>(urlApi, domain);
                List<PatchOnlineInfo> newstSelectPatchinfo = new List<PatchOnlineInfo>();
                PatchUpdateHelper.WriteLog("HasNewCloudInfo CurrentFsVersion===>"+ CurrentFsVersion);
                //筛选出与CurrentFsVersion匹配的
                foreach (PatchOnlineInfo onlineInfo in patchLst)
                {
                    // Keeps only the entries that the helper matches against CurrentFsVersion, so
                    // packages built for another software version are never chosen.
                    if (PatchUpdateHelper.EqualPatchVersions(CurrentFsVersion, onlineInfo.versionNo))
                    {
                        newstSelectPatchinfo.Add(onlineInfo);
                    }
                }

                //排序并返回最大值
                if (newstSelectPatchinfo.Count > 0)
                {
                    // Sorting by System.Version compares each component as a number, so 1.0.10
                    // ranks above 1.0.9, which plain string order would get wrong. One versionNo
                    // that Version cannot parse throws, and the whole lookup returns null.
                    return newstSelectPatchinfo.OrderByDescending(p => new Version(p.versionNo)).ToList()[0];
                }
                return null;
            }
            catch (Exception ex)
            {
                PatchUpdateHelper.WriteLog("CheckedCloudInfo===>" + ex.ToString());
                return null;
            }
        }
        //检查拿到的patch版本是否高于现有版本
        private bool EqualPatchVersions(PatchOnlineInfo CurrentPatch)
        {
            // Defaults to true, so an empty upgrade record (no patch applied yet) always leads to
            // a download.
            bool IsUpdate = true;//是否升级

            string selectnewVersion = CurrentPatch.versionNo;
            string oldVersion = GetCurrentPatchVersion();
            // The pre-update version is kept in LocalPatchVersion; ExtractPatch later passes it to
            // WritePatchLogJson to pick the change-log entries.
            LocalPatchVersion = oldVersion;
            PatchUpdateHelper.WriteLog("SelectedNewVersion:" + selectnewVersion);
            PatchUpdateHelper.WriteLog("OldFSPatchVersion:" + oldVersion);
            if (!string.IsNullOrEmpty(oldVersion))
            {
                // For example, cloud 1.0.2 against a recorded 1.0.1 gives true, and an equal or
                // lower cloud version gives false. An unparsable string throws into the catch of
                // CheckVersionFunc.
                Version selectedVersion = new Version(selectnewVersion);
                Version currentVersion = new Version(oldVersion);
                if (selectedVersion > currentVersion)
                {
                    IsUpdate = true;
                }
                else
                {
                    IsUpdate = false;
                }
            }
            return IsUpdate;
        }
        /// <summary>
        /// 获取升级记录中当前的Patch版本
        /// </summary>
        private string GetCurrentPatchVersion()
        {
            // Empty when there is no record. BackupPatch sets NowPatchVersion to the same value on
            // every record, so the first entry stands for all of them.
            string firmwareVersion = string.Empty;

            List<PatchUpgradeRecord> recodeInfoList = PatchUpdateHelper.DeserializationRecordInfo();
            if (recodeInfoList != null && recodeInfoList.Count > 0)
            {
                firmwareVersion = recodeInfoList[0].NowPatchVersion;
            }
            return firmwareVersion;
        }

        /// <summary>    
        /// 下载项目  
        /// </summary>    
        /// <param name="downloadUrl"></param>    
        /// <param name="localPath"></param>    
        private void DownLoadFile(string downloadUrl, string localPath, string patchVersion)
        {
            // true means the free-space check failed. The transfer is skipped and the method
            // returns before installing.
            bool isSaveFile = false;//判断是否磁盘空间不足
            try
            {
                // Watchdog that checks the network every 1000 ms. On loss it calls DisposeObj,
                // which closes the streams under the blocking read so this method fails instead of
                // hanging.
                _timer = new System.Timers.Timer(1000);
                _timer.Elapsed += _timer_Elapsed;
                _timer.Start();

                // ResponseHeadersRead returns as soon as the headers arrive, so the body is
                // streamed to disk rather than buffered in memory. .Result blocks this timer
                // thread until each step completes.
                using (httpClient = new HttpClient())
                using (httpResponse = httpClient.GetAsync(downloadUrl, HttpCompletionOption.ResponseHeadersRead).Result)
                using (stream = httpResponse.Content.ReadAsStreamAsync().Result)
                using (fileStream = new FileStream(localPath, FileMode.Create, FileAccess.Write, FileShare.None, 8192, true))
                {
                    byte[] buffer = new byte[8192];
                    int bytesRead;

                    long read = 0;
                    // -1 stands for an unknown length. contentLen * 5 is then -5, which no
                    // free-space value is below, so the check below always passes for responses
                    // without a Content-Length.
                    long contentLen = httpResponse.Content.Headers.ContentLength.HasValue ? httpResponse.Content.Headers.ContentLength.GetValueOrDefault() : -1;
                    PatchUpdateHelper.WriteLog("Patch Size Length:" + contentLen);
                    DriveInfo useC = new DriveInfo(Path.GetPathRoot(localPath));
                    long useSize = useC.AvailableFreeSpace;
                    PatchUpdateHelper.WriteLog("useSize Length:" + useSize);
                    // Requires five times the package size to be free on the target drive. For
                    // example, a 200 MB package needs 1000 MB free on the drive of localPath.
                    if (useSize < contentLen * 5)//目前用了5倍空间去下载验证，这是极端情况，真实情况可能没这么大
                    {
                        //空间不足了
                        isSaveFile = true;
                    }
                    else
                    {
                        // Copies in 8192-byte chunks until Read returns 0 at end of stream.
                        while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                        {
                            fileStream.Write(buffer, 0, bytesRead);
                            read += bytesRead;
                        }
                    }
                }

                // The watchdog is detached once the streams are closed, so a later network loss
                // cannot tear down anything during the install.
                _timer.Elapsed -= _timer_Elapsed;
                _timer.Stop();

                PatchUpdateHelper.WriteLog("Downloading is Finished===>");
                // Cleared before the install, so a later OnTimedUpdateEvent is allowed to retry if
                // the install is put off.
                isExcuteDownloading = false;
                if (isSaveFile)
                {
                    PatchUpdateHelper.WriteLog("Update not enough disk space");
                    return;
                }
                // Recorded only for a finished transfer, so the retry timer never points at a
                // partial file.
                downLocalPath = localPath;
                ExcuteBackupAndCopy(localPath, patchVersion);
            }
            catch (Exception ex)
            {
                // A failed or interrupted transfer deletes the partial file. The network check
                // only decides which message is logged.
                isExcuteDownloading = false;
                PatchUpdateHelper.WriteLog("DownLoadFile===>" + ex.ToString());
                _timer.Elapsed -= _timer_Elapsed;
                _timer.Stop();
                DeleteFileDownLoad(localPath);
                if (PatchUpdateHelper.IsiNetworkAvailable())
                {
                    PatchUpdateHelper.WriteLog("Firmware.Update.Failed===>"+ex.ToString());
                }
                else
                {
                    PatchUpdateHelper.WriteLog("Firmware.Update.Network.Error!");
                }
            }
        }
        /// <summary>
        /// 备份并拷贝更新包文件
        /// </summary>
        /// <param name="localPath"></param>
        /// <param name="patchVersion"></param>
        private void ExcuteBackupAndCopy(string localPath, string patchVersion)
        {
            // An empty resultInfo means success; any other value is a failure reason that is only
            // logged.
            string resultInfo = string.Empty;

            // Stored so the retry timer passes the same version back in when this install is put
            // off.
            CurrentPatchVersion = patchVersion;
            PatchUpdateHelper.WriteLog("CurrentPatchVersion===>" + CurrentPatchVersion);
            //确保精确更新,patch与当前Fsversion不匹配时不做升级动作
            if (CloudServerHelper.IsSoftwareInstalled() && !IsFSUpdateState())
            {
                // Checked again here because the retry path reaches this method without going
                // through HasNewCloudInfo, and CurrentFsVersion may have changed since the
                // download.
                if (PatchUpdateHelper.EqualPatchVersions(CurrentFsVersion, patchVersion))
                {
                    // If the FStudio process counts as running, or a backup is in progress, the
                    // install waits. The retry timer then calls back after the CheckBackupTime
                    // interval.
                    if (!IsProcessesRuning() && !isBackuping)
                    {
                        PatchUpdateHelper.WriteLog("PatchPackage start backup===>");
                        PatchUpdateHelper.WriteLog("patchVersion===>" + patchVersion);

                        // Stopped so the timer cannot start a second install of the same package
                        // while this one runs.
                        _timerUpdate.Enabled = false;
                        _timerUpdate.Stop();

                        if (File.Exists(localPath))
                        {
                            resultInfo = ExtractPatch(localPath);
                        }
                        else
                        {
                            resultInfo = "download localPath is not Exists";
                        }
                        // The package is deleted whether the install succeeds or fails. A later
                        // retry with the same downLocalPath therefore reports "download localPath
                        // is not Exists", and a new download is needed.
                        DeleteFileDownLoad(localPath);
                        if (string.IsNullOrEmpty(resultInfo))
                        {
                            PatchUpdateHelper.WriteLog("Update.Successful!");
                        }
                        else
                        {
                            PatchUpdateHelper.WriteLog("Update.Failed==>" + resultInfo);
                        }
                    }
                    else
                    {
                        PatchUpdateHelper.WriteLog("Fs is running , wait 15min==>" + resultInfo);
                        _timerUpdate.Enabled = true;
                        _timerUpdate.Start();
                    }
                }
                else
                {
                    PatchUpdateHelper.WriteLog("Update.Failed==> the patch is not current Fs version");
                    //不执行后续操作
                    _timerUpdate.Enabled = false;
                    _timerUpdate.Stop();
                }
            }
            else
            {
                PatchUpdateHelper.WriteLog("Update.Failed==> the Fs is isFsUpdating or not install");
                //不执行后续操作
                _timerUpdate.Enabled = false;
                _timerUpdate.Stop();
            }
        }

        /// <summary>
        /// Runs every second during a download. Finding no network tears down the transfer objects
        /// and clears isExcuteDownloading.
        /// </summary>
        private void _timer_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (!PatchUpdateHelper.IsiNetworkAvailable())
            {
                DisposeObj();
                PatchUpdateHelper.WriteLog("NetWork Error!");
            }
        }

        /// <summary>
        /// Disposes whatever transfer objects exist, whatever state they are in, and clears the
        /// download flag. It serves both the watchdog and InitData.
        /// </summary>
        private void DisposeObj()
        {
            try
            {
                if (_timer != null)
                {
                    _timer.Stop();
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
                isExcuteDownloading = false;
            }
            catch (Exception ex)
            {
                PatchUpdateHelper.WriteLog("DisposeObj Exception===>" + ex.ToString());
            }
        }
        /// <summary>
        /// If the first delete throws, it tries once more; a second failure propagates to the
        /// caller.
        /// </summary>
        private void DeleteFileDownLoad(string localPath)
        {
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
        //解压Patch
        private string ExtractPatch(string zipPath)
        {
            // The backup state is also written out through IsBackupRecodeJson, so the in-progress
            // state is kept outside this process as well as in the field.
            isBackuping = true;
            PatchUpdateHelper.IsBackupRecodeJson(isBackuping);
            string resultInfo = string.Empty;
            //已创建缓存目录
            string patchTempPath = Path.Combine(PatchUpdateHelper.GetRomingPath(), "PatchTemp");
            // UpdateError.xml is created just before files are replaced and deleted afterwards.
            // Its presence marks a replace that started but has not finished.
            string ErrorXmlPatch = Path.Combine(PatchUpdateHelper.GetRomingPath(), "UpdateError.xml");
            try
            {
                if (Directory.Exists(patchTempPath))
                {
                    Directory.Delete(patchTempPath, true);
                }
                // With an empty zipPath nothing is unzipped. PatchData.dat is then missing, and
                // CheckPatchIntegrity returns false.
                if (!string.IsNullOrEmpty(zipPath))
                {
                    if (!Directory.Exists(patchTempPath))
                    {
                        Directory.CreateDirectory(patchTempPath);
                    }
                    //解压zip包
                    UnZip(zipPath, patchTempPath);
                }

                //如果压缩包解压成功
                //检查完整性
                if (CheckPatchIntegrity(patchTempPath))
                {
                    //备份 之前的文件
                    if (Directory.Exists(patchTempPath))
                    {
                        // Captured before BackupPatch rewrites NowPatchVersion, so a failed
                        // replace can roll the record back to it.
                        string previousVersion = GetCurrentPatchVersion();
                        string backupInfo = BackupPatch(patchTempPath);
                        if (string.IsNullOrEmpty(backupInfo))
                        {
                            if (!File.Exists(ErrorXmlPatch))
                            {
                                File.Create(ErrorXmlPatch).Close();
                            }
                            //进行实际更新替换
                            if (!PatchUpdateHelper.ReplacePatchFile(patchTempPath, PatchUpdateHelper.ApplicationRootDirectory, false))
                            {
                                // The record is reset to the previous version, but files already
                                // copied into PatchBackup stay where they are.
                                resultInfo = "Update.Replace.Failed";
                                List<PatchUpgradeRecord> recodeInfoList = PatchUpdateHelper.DeserializationRecordInfo();
                                if (recodeInfoList != null)
                                {
                                    recodeInfoList.ForEach(p => p.NowPatchVersion = previousVersion);
                                    PatchUpdateHelper.SerializeRecordInfo(recodeInfoList);
                                }
                            }
                            // Reads change logs from PatchTemp\Log, so it must run before
                            // PatchTemp is deleted at the end of this method.
                            WritePatchLogJson(LocalPatchVersion);
                            // Removes the DELETE targets that BackupPatch collected in
                            // PatchNoFoundList.
                            PatchUpdateHelper.RemoveNoFoundFileAndDir();
                        }
                        else
                        {
                            resultInfo = "Update.Backup.Failed==>" + backupInfo;
                        }
                    }
                    else
                    {
                        resultInfo = "Update.Backup.Path.NoFound";
                    }
                }
                else
                {
                    PatchUpdateHelper.WriteLog("CheckPatchIntegrity failed===>");
                    resultInfo = "Update.Patch.CheckFailed";
                }
            }
            catch (Exception ex)
            {
                // An exception skips the normal cleanup below, so this block repeats it itself:
                // temp folder, marker file, backup state.
                PatchUpdateHelper.WriteLog("ExtractPatch===>" + ex.ToString());
                resultInfo = "Update.Decompression.Exception";
                PatchUpdateHelper.DeleteDicDecompression(patchTempPath);
                try
                {
                    if (File.Exists(ErrorXmlPatch))
                    {
                        File.Delete(ErrorXmlPatch);
                    }
                }
                catch
                {

                }
                isBackuping = false;
                PatchUpdateHelper.IsBackupRecodeJson(isBackuping);
                return resultInfo;
            }
            // Normal exit: the marker file and temp folder are removed and the backup state is
            // cleared, whatever resultInfo holds.
            try
            {
                if (File.Exists(ErrorXmlPatch))
                {
                    File.Delete(ErrorXmlPatch);
                }
            }
            catch(Exception ex)
            {
                PatchUpdateHelper.WriteLog("updateErrorPath delete exception===>" + ex.Message);
            }
            PatchUpdateHelper.DeleteDicDecompression(patchTempPath);
            isBackuping = false;
            PatchUpdateHelper.IsBackupRecodeJson(isBackuping);
            return resultInfo;
        }
        /// <summary>
        /// 解压后校验包中的数据完整性
        /// </summary>
        /// <param name="patchPath"></param>
        /// <returns></returns>
        private bool CheckPatchIntegrity(string patchPath)
        {
            // Only ever 0 or 1, because the loop breaks on the first error.
            int IsHadError = 0;
            try
            {
                // PatchData.dat is the XML manifest that lists each file with its relative path,
                // MD5 and operation.
                string filePath = Path.Combine(patchPath, "PatchData.dat");
                XmlSerializer xmlSer = new XmlSerializer(typeof(PatchData));//xml解析对象
                using (StreamReader sr = new StreamReader(filePath))
                {
                    PatchData pData = (PatchData)xmlSer.Deserialize(sr);
                    // A manifest with no entries fails the check, just as a missing one does.
                    if (pData != null && pData.FileDetail.Count() > 0)
                    {
                        foreach (BaseModelInfo oneFile in pData.FileDetail) //判断补丁包里的文件是否有缺失(除了需要从原目录 删除的文件)
                        {
                            string pathFileName = Path.Combine(patchPath, oneFile.RelateFilePath);
                            try
                            {
                                //Md5不相同则认为完整性校验未通过
                                if (File.Exists(pathFileName) && (PatchUpdateHelper.GetMD5(pathFileName) != oneFile.MD5))
                                {
                                    IsHadError += 1;
                                    break;
                                }
                                // A missing file fails unless its operation is DELETE. For
                                // example, an entry marked DELETE with no file in the package
                                // passes, while a missing entry marked anything else fails.
                                if (!File.Exists(pathFileName) && (oneFile.Oper != "DELETE"))
                                {
                                    IsHadError += 1;
                                    break;
                                }
                            }
                            catch(Exception)
                            {
                                // An error while hashing one file fails the whole check.
                                return false;
                            }
                        }
                        if (IsHadError > 0)
                        {
                            return false;
                        }
                        return true;
                    }
                }
                return false;
            }
            catch (Exception ex)
            {
                PatchUpdateHelper.WriteLog("CheckPatchIntegrity===>" + ex.ToString());
                return false;
            }
        }
        /// <summary>
        /// 备份Patch
        /// </summary>
        /// <param name="zipPath"></param>
        /// <returns></returns>
        private string BackupPatch(string zipPath)
        {
            PatchUpdateHelper.WriteLog("BackupPatch Start===>");
            // PatchNoFoundList is shared with the helper. It is cleared here so
            // RemoveNoFoundFileAndDir acts only on this package's DELETE entries.
            PatchUpdateHelper.PatchNoFoundList.Clear();//清空没有找到的备份列表
            string resultInfo = string.Empty;
            try
            {
                // The record is read twice. updateInfoLst is edited and saved, and recodeInfoList
                // only builds the lookup of earlier backups, so the edits never change that
                // lookup.
                List<PatchUpgradeRecord> updateInfoLst = PatchUpdateHelper.DeserializationRecordInfo();
                List<PatchUpgradeRecord> recodeInfoList = PatchUpdateHelper.DeserializationRecordInfo();
                // Keyed by full backup path. A file already recorded by an earlier patch is not
                // copied again, so PatchBackup keeps the pre-patch original rather than a patched
                // copy.
                Dictionary<string, PatchUpgradeRecord> _upgradeRecoodInfoDic = new Dictionary<string, PatchUpgradeRecord>();
                string pathFile = Path.Combine(PatchUpdateHelper.GetRomingPath(), "PatchBackup");

                foreach (PatchUpgradeRecord oneInfo in recodeInfoList)
                {
                    string oneFilePath = Path.Combine(pathFile, oneInfo.UpdateFileName);
                    if (!_upgradeRecoodInfoDic.ContainsKey(oneFilePath))
                    {
                        _upgradeRecoodInfoDic.Add(oneFilePath, oneInfo);
                    }
                }

                string filePath = Path.Combine(zipPath, "PatchData.dat");
                XmlSerializer xmlSer = new XmlSerializer(typeof(PatchData));//xml解析对象
                using (StreamReader sr = new StreamReader(filePath))
                {
                    PatchData pData = (PatchData)xmlSer.Deserialize(sr);
                    if (pData != null && pData.FileDetail.Count() > 0)
                    {
                        //创建备份文件夹
                        string patBackPath = Path.Combine(PatchUpdateHelper.GetRomingPath(), "PatchBackup");
                        if (!Directory.Exists(patBackPath))
                        {
                            Directory.CreateDirectory(patBackPath);
                        }
                        //实际已经安装的目录
                        string appPath = PatchUpdateHelper.ApplicationRootDirectory;
                        // Every record is moved to the new version, so GetCurrentPatchVersion,
                        // which reads the first record, returns the new version after saving.
                        foreach (PatchUpgradeRecord recodeInfo in updateInfoLst)
                        {
                            recodeInfo.NowPatchVersion = pData.PatchVersion;//当前版本以新版本为目标
                        }

                        string updateTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        foreach (BaseModelInfo oneFile in pData.FileDetail)
                        {
                            string fileName = Path.Combine(appPath, oneFile.RelateFilePath);
                            // Three states: true backs up a file, false merges a directory, and
                            // null copies nothing. Non-DELETE entries stay true; their installed
                            // file is backed up if it exists, and a file new to the install is
                            // skipped by the File.Exists check below.
                            bool? isFileOrFolder = true; //true-File false-Directory
                            // DELETE targets are kept in PatchNoFoundList with their kind, so they
                            // can be removed after the replace. A target that exists nowhere is
                            // still listed as "File".
                            if (oneFile.Oper == "DELETE")
                            {
                                //文件的备份 在实际的安装目录上
                                if (File.Exists(fileName))
                                {
                                    isFileOrFolder = true;
                                    if (!PatchUpdateHelper.PatchNoFoundList.ContainsKey(fileName))
                                    {
                                        PatchUpdateHelper.PatchNoFoundList.Add(fileName, "File");
                                    }
                                }
                                else if (Directory.Exists(fileName))
                                {
                                    isFileOrFolder = false;
                                    if (!PatchUpdateHelper.PatchNoFoundList.ContainsKey(fileName))
                                    {
                                        PatchUpdateHelper.PatchNoFoundList.Add(fileName, "Directory");
                                    }
                                }
                                else
                                {
                                    isFileOrFolder = null;
                                    if (!PatchUpdateHelper.PatchNoFoundList.ContainsKey(fileName))
                                    {
                                        PatchUpdateHelper.PatchNoFoundList.Add(fileName, "File");
                                    }
                                }
                            }
                            // The backup path mirrors the entry's relative path under PatchBackup.
                            string backupName = Path.Combine(patBackPath, oneFile.RelateFilePath);
                            try
                            {
                                if (isFileOrFolder == true) //只取文件，不取文件夹
                                {
                                    string backupNameDirPath = Path.GetDirectoryName(backupName);
                                    if (!Directory.Exists(backupNameDirPath))
                                    {
                                        Directory.CreateDirectory(backupNameDirPath);
                                    }
                                    //已备份过的文件不重复备份
                                    if (File.Exists(fileName) && (!File.Exists(backupName)) && !_upgradeRecoodInfoDic.ContainsKey(backupName))
                                    {
                                        File.Copy(fileName, backupName, true);
                                    }
                                }
                                else if (isFileOrFolder == false) //只取文件夹，不取文件
                                {
                                    if (!Directory.Exists(backupName))
                                    {
                                        Directory.CreateDirectory(backupName);
                                    }
                                    //合并存在的文件夹
                                    PatchUpdateHelper.ReplacePatchFile(fileName, backupName, false);
                                }
                                //记录升级信息
                                if (updateInfoLst != null)
                                {
                                    // Looked up by relative path. A known file gets one more
                                    // history entry, while a new file gets a record that also
                                    // stores the MD5 of the installed file.
                                    PatchUpgradeRecord upgradeRecodeInfo = updateInfoLst.FirstOrDefault(p => p.UpdateFileName == oneFile.RelateFilePath);
                                    if (upgradeRecodeInfo != null)
                                    {
                                        TimeAndVersion timeVersionInstance = new TimeAndVersion();
                                        timeVersionInstance.UpdateTime = updateTime;
                                        timeVersionInstance.UpdateMd5 = oneFile.MD5;//更改后的md5
                                        timeVersionInstance.PatchVersion = pData.PatchVersion;//更改sn信息为PatchNewVersion
                                        timeVersionInstance.Operation = oneFile.Oper;
                                        upgradeRecodeInfo.NowPatchVersion = pData.PatchVersion;
                                        upgradeRecodeInfo.UpdateFileDetail.Add(timeVersionInstance);
                                    }
                                    else
                                    {
                                        PatchUpgradeRecord upgradeRecodeInfoInstance = new PatchUpgradeRecord();
                                        upgradeRecodeInfoInstance.UpdateFileName = oneFile.RelateFilePath;
                                        upgradeRecodeInfoInstance.NowPatchVersion = pData.PatchVersion;
                                        upgradeRecodeInfoInstance.OriginalFileMd5 = PatchUpdateHelper.GetMD5(fileName);
                                        TimeAndVersion timeVersionInstance = new TimeAndVersion();
                                        timeVersionInstance.UpdateTime = updateTime;
                                        timeVersionInstance.UpdateMd5 = oneFile.MD5;//更改后的md5
                                        timeVersionInstance.PatchVersion = pData.PatchVersion;//更改sn信息为PatchNewVersion
                                        timeVersionInstance.Operation = oneFile.Oper;
                                        upgradeRecodeInfoInstance.UpdateFileDetail.Add(timeVersionInstance);
                                        updateInfoLst.Add(upgradeRecodeInfoInstance);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // The first failing entry stops the backup. The record is never
                                // saved, because SerializeRecordInfo is reached only after the
                                // loop, but the files already copied stay in PatchBackup.
                                PatchUpdateHelper.WriteLog("BackupPatch===>" + ex.ToString());
                                resultInfo = "Firmware.Update.BackupPatch.Exception";
                                return resultInfo;
                            }
                        }
                    }
                }
                //记录数据备份成功 用于json文件格式记录
                PatchUpdateHelper.SerializeRecordInfo(updateInfoLst);
                return resultInfo;
            }
            catch (Exception ex)
            {
                PatchUpdateHelper.WriteLog("BackupPatch===>" + ex.ToString());
                resultInfo = "Firmware.Update.BackupPatch.Exception2===>";
                return resultInfo;
            }
        }

        /// <summary>
        /// 解压功能函数
        /// </summary>
        /// <param name="fileToUpZip">待解压的zip文件路径</param>
        /// <param name="zipedFolder">指定解压目标目录</param>
        public static void UnZip(string fileToUpZip, string zipedFolder)
        {
            //判断要解压的文件是否存在
            if (!File.Exists(fileToUpZip))
            {
                // A missing archive returns silently; the integrity check that follows then fails
                // because PatchData.dat is absent.
                return;
            }
            //判断目标文件夹是否存在
            if (!Directory.Exists(zipedFolder))
            {
                Directory.CreateDirectory(zipedFolder);
            }
            // The root gets a trailing separator so the prefix test below cannot match a sibling
            // folder. For example, root C:\x\PatchTemp\ does not match C:\x\PatchTemp2\a.
            string rootFolder = Path.GetFullPath(zipedFolder);
            if (!rootFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                rootFolder += Path.DirectorySeparatorChar;
            }
            //读取压缩文件(zip文件)，准备解压缩
            using (ZipInputStream s = new ZipInputStream(File.OpenRead(fileToUpZip)))
            {
                ZipEntry theEntry;
                //解壓檔案到指定的目錄
                while ((theEntry = s.GetNextEntry()) != null)
                {
                    if (theEntry.Name != String.Empty) //解壓檔案到指定的目錄
                    {
                        //文件完整目录
                        string fileName = Path.Combine(zipedFolder, theEntry.Name);
                        string entryFullPath = Path.GetFullPath(fileName);
                        // An entry whose full path resolves outside the root throws, for example
                        // "..\a.dll", and ExtractPatch reports this as a decompression failure.
                        // The second clause admits an entry that resolves to the root itself.
                        if (!entryFullPath.StartsWith(rootFolder, StringComparison.OrdinalIgnoreCase)
                            && !string.Equals(entryFullPath.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar, rootFolder, StringComparison.OrdinalIgnoreCase))
                        {
                            throw new InvalidDataException("Zip entry is outside of the target folder: " + theEntry.Name);
                        }
                        // Entries ending in a separator are directories; they are created and get
                        // no data.
                        if (fileName.EndsWith("/") || fileName.EndsWith("\\"))//以目录结束则创建目录
                        {
                            Directory.CreateDirectory(fileName);
                            continue;
                        }
                        // Parent folders are created first, because zip entries can arrive without
                        // their directory entries.
                        Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                        using (FileStream streamWriter = File.Create(fileName))
                        {
                            // Copies the current entry in 2048-byte chunks; Read returns 0 at the
                            // end of this entry, not at the end of the archive.
                            int size = 2048;
                            byte[] data = new byte[2048];
                            while (true)
                            {
                                size = s.Read(data, 0, data.Length);
                                if (size > 0)
                                {
                                    streamWriter.Write(data, 0, size);
                                }
                                else
                                {
                                    break;
                                }
                            }
                        }                                   
                    }
                }
            }
        }
        /// <summary>
        /// Counts as running only when a process named FStudio has a file version containing
        /// "2.8."; a process with any other version is ignored. With no such process it returns
        /// false.
        /// </summary>
        public bool IsProcessesRuning()
        {
            bool isRuning = false;
            string processFstudio = "FStudio";
            Process[] processesFS = Process.GetProcessesByName(processFstudio);
            if (processesFS.Length > 0)
            {
                foreach (Process processInstanceCurrent in processesFS)
                {
                    FileVersionInfo info = FileVersionInfo.GetVersionInfo(processInstanceCurrent.MainModule.FileName);
                    //需要做某版本的判断
                    if (info.FileVersion.Contains("2.8."))
                    {
                        PatchUpdateHelper.WriteLog("Process Version: " + info.FileVersion);
                        isRuning = true;
                        break;
                    }
                }
            }
            else
            {
                isRuning = false;
                PatchUpdateHelper.WriteLog("Fs process is not running");
            }
            return isRuning;
        }
        /// <summary>
        /// 匹配Log文件中相应的内容，写入本地PatchLog
        /// </summary>
        public void WritePatchLogJson(string localVersion)
        {
            try
            {
                //先从Log.xml 里面查找串，满足条件 条件为 Log.xml里面的每一项的Version在 本地 Version与patchVersion之间。
                //再查看Log.xml是否存在，如果Log.xml不存在，则将上面查到的内容，写入Log.xml;
                //如果Log.xml存在，则将本地查到的内容添加到上面查到的内容后面。
                PatchUpdateHelper.WriteLog("start WritePatchLogJson===>");
                // Reads the package's logs from PatchTemp\Log, so it has to be called before
                // ExtractPatch deletes PatchTemp.
                string patchTempPath = Path.Combine(PatchUpdateHelper.GetRomingPath(), "PatchTemp");
                string pathFile = Path.Combine(PatchUpdateHelper.GetRomingPath(), "PatchBackup");
                //本地log日志目录
                string logPath = Path.Combine(patchTempPath, "Log");
                string zhLogPathName = Path.Combine(logPath, "zhLog.xml");
                string enLogPathName = Path.Combine(logPath, "enLog.xml");

                // The merged logs are stored in PatchBackup\PatchLog, a separate location from the
                // package logs.
                string zhLogPathCloudName = Path.Combine(pathFile, "PatchLog");
                //建立存放文件目录
                if (!Directory.Exists(zhLogPathCloudName))
                {
                    Directory.CreateDirectory(zhLogPathCloudName);
                }
                //本地Log.xml
                string zhFSPatchUpdateLogPathName = Path.Combine(zhLogPathCloudName, "zhLog.xml");
                string enFSPatchUpdateLogPathName = Path.Combine(zhLogPathCloudName, "enLog.xml");

                // Both the zh and en logs must be in the package; if either is missing, nothing is
                // written.
                if (File.Exists(zhLogPathName) && File.Exists(enLogPathName))
                {
                    List<FSPatchUpdateLog> newDiffPatchUpdateLogList = new List<FSPatchUpdateLog>();
                    XmlSerializer xmlSerFish = new XmlSerializer(typeof(List<FSPatchUpdateLog>));//xml解析对象
                    using (StreamReader sr = new StreamReader(zhLogPathName))
                    {
                        foreach (FSPatchUpdateLog patchUpdateLogInfo in (List<FSPatchUpdateLog>)xmlSerFish.Deserialize(sr))
                        {
                            // Keeps only the package entries that EqualPatchLogVersions accepts
                            // against the pre-update version.
                            if (PatchUpdateHelper.EqualPatchLogVersions(localVersion, patchUpdateLogInfo.PatchVersion))
                            {
                                newDiffPatchUpdateLogList.Add(patchUpdateLogInfo);
                            }
                        }
                    }

                    // Entries already stored are appended after the new ones, so the newest
                    // package's entries come first in the file.
                    if (File.Exists(zhFSPatchUpdateLogPathName))
                    {
                        //如果本地存在则将上述筛选出来的内容与本地的相加起来
                        xmlSerFish = new XmlSerializer(typeof(List<FSPatchUpdateLog>));
                        using (StreamReader sr = new StreamReader(zhFSPatchUpdateLogPathName))
                        {
                            foreach (FSPatchUpdateLog patchUpdateLogInfo in (List<FSPatchUpdateLog>)xmlSerFish.Deserialize(sr))
                            {
                                newDiffPatchUpdateLogList.Add(patchUpdateLogInfo);
                            }
                        }
                    }

                    XmlSerializer xmlSerCloud = new XmlSerializer(typeof(List<FSPatchUpdateLog>));
                    // The whole file is rewritten with the merged list.
                    using (StreamWriter sw = new StreamWriter(zhFSPatchUpdateLogPathName))
                    {
                        xmlSerCloud.Serialize(sw, newDiffPatchUpdateLogList);
                    }



                    // Same merge as above for the English log, using the same version filter and
                    // ordering.
                    List<FSPatchUpdateLog> enNewDiffPatchUpdateLogList = new List<FSPatchUpdateLog>();
                    XmlSerializer enXmlSerFish = new XmlSerializer(typeof(List<FSPatchUpdateLog>));//xml解析对象
                    using (StreamReader sr = new StreamReader(enLogPathName))
                    {
                        foreach (FSPatchUpdateLog enPatchUpdateLogInfo in (List<FSPatchUpdateLog>)enXmlSerFish.Deserialize(sr))
                        {
                            if (PatchUpdateHelper.EqualPatchLogVersions(localVersion, enPatchUpdateLogInfo.PatchVersion))
                            {
                                enNewDiffPatchUpdateLogList.Add(enPatchUpdateLogInfo);
                            }
                        }
                    }
                    if (File.Exists(enFSPatchUpdateLogPathName))
                    {
                        //如果本地存在则将上述筛选出来的内容与本地的相加起来
                        enXmlSerFish = new XmlSerializer(typeof(List<FSPatchUpdateLog>));
                        using (StreamReader sr = new StreamReader(enFSPatchUpdateLogPathName))
                        {
                            foreach (FSPatchUpdateLog enpatchUpdateLogInfo in (List<FSPatchUpdateLog>)enXmlSerFish.Deserialize(sr))
                            {
                                enNewDiffPatchUpdateLogList.Add(enpatchUpdateLogInfo);
                            }
                        }
                    }
                    XmlSerializer enXmlSerCloud = new XmlSerializer(typeof(List<FSPatchUpdateLog>));
                    using (StreamWriter sw = new StreamWriter(enFSPatchUpdateLogPathName))
                    {
                        enXmlSerCloud.Serialize(sw, enNewDiffPatchUpdateLogList);
                    }
                }
            }
            catch (Exception ex)
            {
                PatchUpdateHelper.WriteLog("WritePatchLogJson===>" + ex.Message);
            }
        }
        //服务状态
        public bool IsFSUpdateState()
        {
            bool isUpdating = false;
            // Expects "version=bool", for example "1.0.0=true". A non-empty version part also
            // replaces CurrentFsVersion, and later patch matching uses that value.
            string result = PatchUpdateHelper.GetFsIsUpdateInfo();
            if (!string.IsNullOrEmpty(result))
            {
                string[] str = result.Split('=');
                if (!string.IsNullOrEmpty(str[0]))
                {
                    //如果对应的处理流程检测到函数的版本是随着升级在变化，会存在异常
                    CurrentFsVersion = str[0];
                }
                try
                {
                    // Without an '=' sign, str[1] throws, as does an unparsable value such as
                    // "abc"; both count as not updating.
                    isUpdating = Boolean.Parse(str[1]);
                }
                catch
                {
                    isUpdating = false;
                }
            }
            else
            {
                PatchUpdateHelper.WriteLog("message is null !");
            }
            return isUpdating;
        }
        public bool IsFSUpdateBackupState()
        {
            bool isUpdatingBackup = false;
            // The value must parse as a Boolean. TryParse accepts "True" or "true" in any case; an
            // empty or unparsable value gives false.
            string result = PatchUpdateHelper.GetFsIsUpdateBackupInfo();
            if (!string.IsNullOrEmpty(result))
            {
                bool bSty;
                if (false == Boolean.TryParse(result, out bSty))
                {
                    isUpdatingBackup = false;
                }
                else
                {
                    isUpdatingBackup = Boolean.Parse(result);
                }
            }
            else
            {
                PatchUpdateHelper.WriteLog("IsFSUpdateBackupState message is null !");
            }
            return isUpdatingBackup;
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets ServiceName and creates the container that Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }
    }
}
