/*
 * Runs as a Windows service that polls a cloud endpoint for patch packages matching the installed
 * software version, downloads the newest one above the locally recorded patch version, and applies
 * it. Applying means unzipping into a PatchTemp folder, checking every file against the MD5
 * manifest in PatchData.dat, copying the files about to change into PatchBackup while updating the
 * upgrade record, and then replacing files under the application root. _timerCheck drives
 * CheckVersionFunc, _timerUpdate retries an apply while the target process is running, and
 * _timerUpdateBackup polls a restore flag and copies PatchBackup back. These handlers run on
 * thread-pool threads and coordinate only through the static fields and isBackuping. OnStart must
 * run before any handler because it creates the timers.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using System.Net.NetworkInformation;
using System.Timers;
using System.Xml.Serialization;
using ICSharpCode.SharpZipLib.Zip;
using System.Net.Http;

namespace FSPatchUpdateD
{
   /// <summary>
   /// Most state is static, so the timer callbacks, the startup task and the download watchdog all
   /// read and write the same values.
   /// </summary>
   public class FSPatchUpdateDService : ServiceBase
    {
       /// <summary>
       /// Relative path passed with a bearer token to CloudServerHelper.TryGetAsyncByToken in
       /// HasNewCloudInfo, which deserializes the reply as a list of PatchOnlineInfo.
       /// </summary>
       private static readonly string urlApi = "/api/sdk/upgradePack/7/supportedVersions?modelCode=SWIDFSFSFS01";
       /// <summary>
       /// Filled once by the constructor from CloudServerHelper.GetSoftwareVersion, and overwritten
       /// by IsFSUpdateState whenever the update-state message has a non-empty part before '='.
       /// Server patches are filtered against this value, and a package is checked against it again
       /// before it is applied.
       /// </summary>
       private static string CurrentFsVersion = string.Empty;
       /// <summary>
       /// the Current Patch Version
       /// </summary>
       private static string CurrentPatchVersion = string.Empty;
       /// <summary>
       /// Version of the package being fetched; set in CheckVersionFunc just before DownLoadFile
       /// and cleared by InitData.
       /// </summary>
       private static string CurrentDownLoadPatchVersion = string.Empty;
       /// <summary>
       /// is Excute Downloading
       /// </summary>
       private static bool isExcuteDownloading = false;
       /// <summary>
       /// Path of the last fully downloaded .patch file. OnTimedUpdateEvent passes it back to
       /// ExcuteBackupAndCopy on retries; it stays empty until a download completes.
       /// </summary>
       public static string downLocalPath = string.Empty;
       /// <summary>
       /// Fires CheckVersionFunc every CheckVersionTime milliseconds.
       /// </summary>
       private Timer _timerCheck;
       /// <summary>
       /// Retry timer for applying a package; OnStart creates it disabled, and only
       /// ExcuteBackupAndCopy enables it, when the target process is running.
       /// </summary>
       private Timer _timerUpdate;
       /// <summary>
       /// Polls every two seconds for a pending restore from the PatchBackup folder.
       /// </summary>
       private Timer _timerUpdateBackup;
       private static readonly string CheckVersionTime = ConfigurationManager.AppSettings["CheckVersionTime"];
       /// <summary>
       /// Millisecond interval for the retry timer; the same parsing and range rule applies.
       /// </summary>
       private static readonly string CheckBackupTime = ConfigurationManager.AppSettings["CheckBackupTime"]; 
       private static readonly string IsStartService = ConfigurationManager.AppSettings["IsStartService"]; 
       /// <summary>
       ///local Patch Version Record
       /// </summary>
       private static string LocalPatchVersion = string.Empty;
       /// <summary>
       /// is Backuping
       /// </summary>
       private  bool isBackuping=false;

       /// <summary>
       /// One-second watchdog created anew by each DownLoadFile call; its handler disposes the
       /// download objects when the network is reported unavailable.
       /// </summary>
       private static System.Timers.Timer _timer;
       /// <summary>
       /// The HTTP client, response and both streams are static fields so that DisposeObj, running
       /// on the watchdog thread, can reach the instances DownLoadFile is using.
       /// </summary>
       private static System.Net.Http.HttpClient httpClient;
       private static System.Net.Http.HttpResponseMessage httpResponse;
       private static System.IO.Stream stream;
       private static System.IO.FileStream fileStream;
       /// <summary>
       /// Container released in Dispose; InitializeComponent creates it.
       /// </summary>
       private System.ComponentModel.IContainer components;
        public FSPatchUpdateDService()
        {
            // Must run first so that ServiceName is set before the service is registered with the
            // service control manager.
            InitializeComponent();
            // The installed version is read once here; later changes reach it only through
            // IsFSUpdateState.
            CurrentFsVersion = CloudServerHelper.GetSoftwareVersion();
        }

        #region init data
        /// <summary>
        /// Clears every shared flag and path and releases leftover download objects, so a start
        /// always begins with no download or apply in progress.
        /// </summary>
        private void InitData()
        {
            CurrentPatchVersion = string.Empty;
            CurrentDownLoadPatchVersion = string.Empty;
            isExcuteDownloading = false;
            isBackuping = false;
            downLocalPath = string.Empty;
            // Also stops any leftover watchdog and resets isExcuteDownloading a second time.
            DisposeObj();

        }
        #endregion

        #region Services Register
        /// <summary>
        /// Services Register
        /// </summary>
        /// <param name="args"></param>
        protected override void OnStart(string[] args)
        {
            PatchUpdateHelper.WriteLog("Service OnStart===>");
            // The check timer starts immediately, and its first tick comes one CheckVersionTime
            // interval after start.
            _timerCheck = new System.Timers.Timer();
            _timerCheck.Interval = Convert.ToDouble(CheckVersionTime);
            _timerCheck.Elapsed += new ElapsedEventHandler(OnTimedCheckEvent);
            _timerCheck.Enabled = true;
            // Left disabled on purpose: the retry path exists only after a download has found the
            // target process running.
            _timerUpdate = new System.Timers.Timer();
            _timerUpdate.Interval = Convert.ToDouble(CheckBackupTime);
            _timerUpdate.Elapsed += new ElapsedEventHandler(OnTimedUpdateEvent);
            // The restore poll has a fixed two-second interval and starts enabled.
            _timerUpdateBackup = new System.Timers.Timer();
            _timerUpdateBackup.Interval = 2000;
            _timerUpdateBackup.Elapsed += new ElapsedEventHandler(OnTimedUpdateBackupEvent);
            _timerUpdateBackup.Enabled = true;
            // Runs after the timers exist, because nothing in InitData depends on them and the
            // handlers that do are only reached later.
            InitData();
            // The first check runs on the thread pool so that OnStart returns at once instead of
            // blocking on the token request, the version query and possibly a whole download.
            System.Threading.Tasks.Task.Run(() => CheckVersionFunc());
        }

        /// <summary>
        /// _timerUpdateBackup
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTimedUpdateBackupEvent(object sender, ElapsedEventArgs e)
        {
            // Every failure in this handler is caught, and the catch restarts the poll and clears
            // both flags so that a bad restore cannot leave polling stopped.
            try
            {
                // Acts only when the backup-state text parses as true; see IsFSUpdateBackupState.
                if (IsFSUpdateBackupState())
                {
                    // Same folder that BackupPatch fills with the original copies of replaced
                    // files.
                    string pathFile = Path.Combine(PatchUpdateHelper.GetRomingPath(), "PatchBackup");
                    if (Directory.Exists(pathFile))
                    {
                        PatchUpdateHelper.WriteLog("OnTimedUpdateBackupEvent pathFile===>"+pathFile);
                        // The poll is stopped and isBackuping raised during the restore, so that
                        // later ticks and CheckVersionFunc keep out while files are being copied
                        // back.
                        _timerUpdateBackup.Stop();
                        isBackuping = true;
                        // When the integrity check fails, nothing is copied and the folder is
                        // kept, but the request flag is still cleared below.
                        bool result = PatchUpdateHelper.CheckBackupFileIntegrity(pathFile);
                        if (result)
                        {
                            PatchUpdateHelper.WriteLog("OnTimedUpdateBackupEvent start===>");
                            // Copies the backed-up files over the application root.
                            if (PatchUpdateHelper.ReplacePatchFile(pathFile, PatchUpdateHelper.ApplicationRootDirectory, true))
                            {
                                // The backup folder and its records are removed only after a
                                // successful copy, so a failed restore keeps them for another
                                // attempt.
                                PatchUpdateHelper.RemoveBackupFileAndDir();
                                PatchUpdateHelper.DeleteDicDecompression(pathFile);
                            }
                            else
                            {
                                PatchUpdateHelper.WriteLog("OnTimedUpdateBackupEvent Failed");
                            }
                        }
                        // Reached on both the success and the failure path, so the poll always
                        // resumes after an attempt.
                        isBackuping = false;
                        _timerUpdateBackup.Start();
                    }
                    // Clears the request even when the folder did not exist, so each request is
                    // handled at most once.
                    PatchUpdateHelper.WriteFSUpdateBackupState("false");
                }
            }
            catch (Exception x)
            {
                PatchUpdateHelper.WriteLog("OnTimedUpdateBackupEvent Exception===>" + x.Message);
                _timerUpdateBackup.Start();
                PatchUpdateHelper.WriteFSUpdateBackupState("false");
                isBackuping = false;
            }
        }

        /// <summary>
        /// timerUpdate
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTimedUpdateEvent(object sender, ElapsedEventArgs e)
        {
            // Retries an apply only for installed software. In the other cases it turns itself
            // off, and only ExcuteBackupAndCopy turns it back on.
            if (CloudServerHelper.IsSoftwareInstalled())
            {
                     if (!isExcuteDownloading)
                     {
                         // Applying waits until the target process has stopped; a running process
                         // just leaves the timer ticking for the next try.
                         if (!IsProcessesRuning())
                         {
                             // Reuses the path and version saved by the last download. Once
                             // ExcuteBackupAndCopy has deleted that file, a retry only logs that
                             // the path does not exist.
                             ExcuteBackupAndCopy(downLocalPath, CurrentPatchVersion);
                         }
                         else
                         {
                             PatchUpdateHelper.WriteLog("FSProcesses is runing ==>");
                         }
                     }
                     else
                     {
                         PatchUpdateHelper.WriteLog("ExcuteDownloading is true ==>");
                         // A new download has priority; DownLoadFile will call ExcuteBackupAndCopy
                         // itself when it finishes.
                         _timerUpdate.Enabled = false;
                            _timerUpdate.Stop();
                     }

            }
            else
            {
                PatchUpdateHelper.WriteLog("Update.Failed==> the Fs is not install");
                _timerUpdate.Enabled = false;
                 _timerUpdate.Stop();
            }
        }

        /// <summary>
        /// timerCheck
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void OnTimedCheckEvent(object sender, ElapsedEventArgs e)
        {
            CheckVersionFunc();
        }

        /// <summary>
        /// Gate for the whole update flow. It runs only when the software is installed, no external
        /// update is flagged, no download is running and no backup or restore is in progress; in
        /// every other case it logs the reason and stops the retry timer.
        /// </summary>
        private void CheckVersionFunc()
        {
            try
            {
                // These flags are plain fields with no locking, and both the startup task and the
                // check timer can enter here.
                if (CloudServerHelper.IsSoftwareInstalled()&&!IsFSUpdateState() && !isExcuteDownloading&&!isBackuping)
                {
                    PatchUpdateHelper.WriteLog("Start CheckVersionFunc===>");
                    // Returns null when the cloud has nothing matching the installed version, or
                    // when the query fails.
                    var patchInfo = HasNewCloudInfo();
                    if (patchInfo != null)
                    {
                        // True when the candidate is above the locally recorded patch version, or
                        // when no local version is recorded at all.
                        var isNewVersion = EqualPatchVersions(patchInfo);
                        if (isNewVersion)
                        {
                            PatchUpdateHelper.WriteLog("PatchPackage start Downloading===>");
                            // Any pending retry of an older package is dropped while the new
                            // package downloads.
                            _timerUpdate.Enabled = false;
                            _timerUpdate.Stop();
                            isExcuteDownloading = true;
                            var _patchversion = patchInfo.versionNo;
                            var _downloadUrl = patchInfo.downloadUrl;
                            // The package folder is cleared and recreated, so each run holds only
                            // the package currently being fetched.
                            var localPath = Path.Combine(PatchUpdateHelper.GetRomingPath(), "PatchPackage");
                                PatchUpdateHelper.DeleteDicDecompression(localPath);
                            if(!Directory.Exists(localPath))
                            {
                                Directory.CreateDirectory(localPath);
                            }
                            
                            // The file is named after the version, for example versionNo "1.2.3"
                            // becomes "1.2.3.patch".
                            var patchUrlPath = Path.Combine(localPath, _patchversion + ".patch");
                            PatchUpdateHelper.WriteLog("DownLoadFile path===>" + patchUrlPath);
                            CurrentDownLoadPatchVersion = _patchversion;
                            // The call is synchronous: it blocks this timer thread through the
                            // download, and on success it continues into backup and apply.
                            DownLoadFile(_downloadUrl, patchUrlPath, _patchversion);
                        }
                        else
                        {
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
                    // Each gate condition is logged separately, so the log shows which one blocked
                    // the check.
                    PatchUpdateHelper.WriteLog("Software:" + CloudServerHelper.IsSoftwareInstalled().ToString());
                    PatchUpdateHelper.WriteLog("isFsUpdating:" + IsFSUpdateState().ToString());
                    PatchUpdateHelper.WriteLog("isExcuteDownloading:" + isExcuteDownloading.ToString());
                    PatchUpdateHelper.WriteLog("isBackuping:" + isBackuping.ToString());
                     _timerUpdate.Enabled = false;
                    _timerUpdate.Stop();
                }

            }
            catch (Exception ex)
            {
                // Exceptions are only logged; the timer keeps running and the next tick tries
                // again.
                PatchUpdateHelper.WriteLog("OnTimedCheckEvent Exception===>" + ex.ToString());
            }


        }

        /// <summary>
        /// Stops and disposes the check and retry timers when the service control manager stops the
        /// service.
        /// </summary>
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

        #endregion



        /// <summary>
        /// 从云平台检查是否有新的更新信息
        /// </summary>
        private PatchOnlineInfo HasNewCloudInfo()
        {
            // Any failure here (token, HTTP, deserialization or a malformed version string) is
            // logged and mapped to null, so callers only ever see a result or "nothing new".
            try
            {

              // A fresh token is requested on every check; its access_token is passed straight to
              // the query.
              string ReFreshToken =  CloudServerHelper.GetTokenFromServer().access_token;
              var modelPatches = CloudServerHelper.TryGetAsyncByToken< List<PatchOnlineInfo>>(urlApi, ReFreshToken);
              List<PatchOnlineInfo> patchInfoByServer = new List<PatchOnlineInfo>();
              PatchUpdateHelper.WriteLog("HasNewCloudInfo CurrentFsVersion===>"+CurrentFsVersion);
              // Only entries that PatchUpdateHelper.EqualPatchVersions accepts for the installed
              // software version are kept.
              foreach (var item in modelPatches)
              {
                  if (PatchUpdateHelper.EqualPatchVersions(CurrentFsVersion, item.versionNo))
                  {
                      patchInfoByServer.Add(item);
                  }
              }
              if (patchInfoByServer.Count > 0)
              {
                  // Sorting by System.Version compares the numbers part by part, so "1.0.10" comes
                  // before "1.0.9" here, unlike a string sort. A versionNo that Version cannot
                  // parse throws and ends in the catch below.
                  return patchInfoByServer.OrderByDescending(p => new Version(p.versionNo)).ToList()[0];
              }
              return null;
            }
            catch (Exception ex)
            {
                PatchUpdateHelper.WriteLog("CheckedCloudInfo===>"+ex.ToString());
                return null;
            }       
        }

        /// <summary>
        /// 判断当前补丁版本，返回是否是新的补丁
        /// </summary>
        /// <param name="CurrentPatch"></param>
        /// <returns></returns>
        private bool EqualPatchVersions(PatchOnlineInfo CurrentPatch)
        {
            // Starts as true, so a machine with no upgrade record treats any server patch as new.
            bool isNewVersion = true;
            string SelectedNewVersion = CurrentPatch.versionNo;
            var OldFSPatchVersion = GetCurrentPatchVersion();
            // Kept for WritePatchLogJson, which uses it to choose the change-log entries that
            // belong to this upgrade.
            LocalPatchVersion = OldFSPatchVersion;
            PatchUpdateHelper.WriteLog("SelectedNewVersion:" + SelectedNewVersion);
            PatchUpdateHelper.WriteLog("OldFSPatchVersion:" + OldFSPatchVersion);
            if (!string.IsNullOrEmpty(OldFSPatchVersion))
            {
                // Both strings must parse as System.Version. For example, "1.2.3" against a local
                // "1.2.2" gives true, while an equal or lower version gives false.
                Version xxx = new Version(SelectedNewVersion);
                Version sss = new Version(OldFSPatchVersion);
                if (xxx > sss)
                {
                    isNewVersion= true;
                }
                else
                {
                    isNewVersion = false;
                }
            }
            return isNewVersion;
        }

        /// <summary>
        /// Reads the recorded patch version from the first upgrade record. BackupPatch writes the
        /// same NowPatchVersion into every record, so the first one stands for all of them.
        /// </summary>
        private string GetCurrentPatchVersion()
        {
            string localVersionNumber = string.Empty;

            var recordInfo = PatchUpdateHelper.DeserializationRecordInfo();
            // A missing or empty record list yields an empty string, which EqualPatchVersions
            // treats as "nothing installed yet".
            if (recordInfo != null && recordInfo.Count > 0)
            {
               localVersionNumber = recordInfo[0].NowPatchVersion;
            }

            return localVersionNumber;
        }

        /// <summary>
        /// 下载补丁包到指定目录
        /// </summary>
        /// <param name="downloadUrl"></param>
        /// <param name="localPath"></param>
        /// <returns></returns>
        private void DownLoadFile(string downloadUrl,string localPath,string patchVersion)
        {
            // Set when disk space is too short. The download is then skipped without an exception,
            // but the empty target file created by the FileStream is left in place.
            bool IsNoEnoughSpace = false;
            try
            {
                // A watchdog checks the network once a second for as long as the download runs.
                _timer = new System.Timers.Timer(1000);   //实例化Timer类，设置间隔时间为1000毫秒；   
                _timer.Elapsed += new System.Timers.ElapsedEventHandler(_timer_Elapsed);  //到达时间的时候执行事件；   
                _timer.Start();
                using (httpClient = new HttpClient())
                {
                    // ResponseHeadersRead makes GetAsync return once the headers arrive, so
                    // Content-Length can be checked before any of the body is read. Calling
                    // .Result blocks this thread until then.
                    using (httpResponse = httpClient.GetAsync(downloadUrl, HttpCompletionOption.ResponseHeadersRead).Result)
                    {
                        using (stream = httpResponse.Content.ReadAsStreamAsync().Result)
                        {
                            // FileMode.Create truncates any earlier file with the same name.
                            using (fileStream = new FileStream(localPath, FileMode.Create, FileAccess.Write, FileShare.None, 8192, true))
                            {
                                var buffer = new byte[8192];
                                int bytesRead;
                                long totaldownloadedByte = 0;

                                long fileSize = -1;
                                // A response without Content-Length gives -1.
                                fileSize = httpResponse.Content.Headers.ContentLength ?? -1;
                                PatchUpdateHelper.WriteLog("Patch Size Length:" + fileSize.ToString());

                                DriveInfo drive = new DriveInfo(Path.GetPathRoot(localPath));

                                long useSize = drive.AvailableFreeSpace;
                                PatchUpdateHelper.WriteLog("useSize Length:" + useSize.ToString());
                                // Requires free space of at least five times the package size; for
                                // example, a 20 MB package needs 100 MB free. When the size is
                                // unknown (-1), the bound is -5, so the check always passes.
                                if (useSize < fileSize*5)
                                {
                                    IsNoEnoughSpace = true;
                                }
                                else
                                {
                                    // Copies in 8 KB blocks until Read returns 0 at the end of the
                                    // body.
                                    while ((bytesRead = stream.Read(buffer, 0, buffer.Length)) > 0)
                                    {
                                        fileStream.Write(buffer, 0, bytesRead);
                                        totaldownloadedByte += bytesRead;
                                    }
                                }

                            }
                        }
                    }
                }
                // Removing a newly created delegate works because delegates compare equal when
                // they share the same target and method.
                _timer.Elapsed -= new System.Timers.ElapsedEventHandler(_timer_Elapsed);
                _timer.Stop();
                PatchUpdateHelper.WriteLog("Downloading is Finished===>");
                // Cleared before the apply starts, so the checks inside ExcuteBackupAndCopy and
                // later timer ticks see no download running.
                isExcuteDownloading = false;
                if (IsNoEnoughSpace)
                {
                    PatchUpdateHelper.WriteLog("Update not enough disk space");
                }
                else
                {
                    // Saved so that the retry timer can apply this same file later if the target
                    // process is running now.
                    downLocalPath = localPath;
                    ExcuteBackupAndCopy(localPath, patchVersion);
                }


            }
            catch (Exception ex)
            {
                // On any failure the flag is reset and the partial file removed, so the next check
                // starts a fresh download.
                isExcuteDownloading = false;
                PatchUpdateHelper.WriteLog("DownLoadFile===>" + ex.ToString());
                _timer.Elapsed -= new System.Timers.ElapsedEventHandler(_timer_Elapsed);
                _timer.Stop();
                DeleteFileDownLoad(localPath);
                // The network state only decides which message is logged.
                if (PatchUpdateHelper.IsiNetworkAvailable())
                {
                    PatchUpdateHelper.WriteLog("Firmware.Update.Failed===>" + ex.ToString());
                }
                else
                {
                    PatchUpdateHelper.WriteLog("Firmware.Update.Network.Error!");
                }
            }
        }

        /// <summary>
        /// Runs on its own thread every second during a download. When the network is down, it
        /// disposes the shared HTTP and stream objects and clears the downloading flag.
        /// </summary>
        void _timer_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (!PatchUpdateHelper.IsiNetworkAvailable())
            {

                DisposeObj();
                PatchUpdateHelper.WriteLog("NetWork Error!");
            }
        }

        /// <summary>
        /// Applies a downloaded package once it passes every guard. A running target process
        /// schedules a retry through _timerUpdate, and any other failed guard cancels the retries.
        /// </summary>
        private void ExcuteBackupAndCopy(string localPath, string patchVersion)
        {
            string ExtractResult = string.Empty;
            // Remembered so that OnTimedUpdateEvent can pass the same version on a retry.
            CurrentPatchVersion = patchVersion;
            PatchUpdateHelper.WriteLog("CurrentPatchVersion===>" + CurrentPatchVersion);
            if (CloudServerHelper.IsSoftwareInstalled()&&!IsFSUpdateState())
            {
                // The package version is checked against the installed software version again,
                // because CurrentFsVersion may have changed since the check (IsFSUpdateState can
                // update it).
                var isThee = PatchUpdateHelper.EqualPatchVersions(CurrentFsVersion, patchVersion);
                if (isThee)
                {
                    if (!IsProcessesRuning() && !isBackuping)
                    {
                        PatchUpdateHelper.WriteLog("PatchPackage start backup===>");
                        PatchUpdateHelper.WriteLog("patchVersion===>" + patchVersion);
                        // The retry timer is stopped before the apply, so a tick cannot start a
                        // second apply on the same file.
                        _timerUpdate.Enabled = false;
                        _timerUpdate.Stop();
                        if (File.Exists(localPath))
                        {
                            ExtractResult = ExtractPatch(localPath);
                        }
                        else
                        {
                            ExtractResult = "download localPath is not Exists";
                        }
                        // The package is deleted after any attempt, successful or not, so a later
                        // retry with the same path reports that the file does not exist.
                        DeleteFileDownLoad(localPath);
                        // ExtractPatch returns an empty string on success and an error code
                        // otherwise.
                        if (string.IsNullOrEmpty(ExtractResult))
                        {
                            PatchUpdateHelper.WriteLog("Update.Successful!");
                        }
                        else
                        {
                            PatchUpdateHelper.WriteLog("Update.Failed==>" + ExtractResult);
                        }
                    }
                    else
                    {
                        PatchUpdateHelper.WriteLog("Fs is running , wait 15min==>" + ExtractResult);
                        // Retries every CheckBackupTime milliseconds until the process has
                        // stopped.
                        _timerUpdate.Enabled = true;
                        _timerUpdate.Start();
                    }
                }
                else
                {
                    PatchUpdateHelper.WriteLog("Update.Failed==> the patch is not current Fs version");
                    _timerUpdate.Enabled = false;
                    _timerUpdate.Stop();
                }
            }
            else
            {
                PatchUpdateHelper.WriteLog("Update.Failed==> the Fs is isFsUpdating or not install");
                _timerUpdate.Enabled = false;
                _timerUpdate.Stop();
            }
        }

        /// <summary>
        /// 销毁对象
        /// </summary>
        private void DisposeObj()
        {
            // Each object is disposed only if it was ever created. Exceptions are logged and
            // swallowed, because this also runs from the watchdog thread in the middle of a
            // download.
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
               // Reached only when every dispose succeeded, so the downloading gate reopens for
               // the next check.
               isExcuteDownloading = false;
               
            }
            catch (Exception ex)
            {
                PatchUpdateHelper.WriteLog("DisposeObj Exception===>"+ex.ToString());
            }
        }

        #region delete file
        /// <summary>
        /// delete file
        /// </summary>
        private void DeleteFileDownLoad(string localPath)
        {
            // A failed delete is tried exactly once more. An exception from that second try is not
            // caught and reaches the caller.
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
        #endregion

        #region Extract Patch
        /// <summary>
        /// 解压补丁包
        /// </summary>
        /// <param name="zipPath"></param>
        private string ExtractPatch(string zipPath)
        {
            // The backup-in-progress flag is raised in memory and persisted through
            // IsBackupRecodeJson before any file is touched; every exit path below lowers it
            // again.
            isBackuping = true;
            PatchUpdateHelper.IsBackupRecodeJson(isBackuping);
            string result = string.Empty;
            // Scratch folder for the unpacked package. It is deleted before use and again on every
            // exit.
            var pathFile = Path.Combine(PatchUpdateHelper.GetRomingPath(),"PatchTemp");
            // Marker file that exists only while files are being replaced, and is deleted on
            // success, failure and exception alike.
            var log=Path.Combine(PatchUpdateHelper.GetRomingPath(),"UpdateError.xml");
            try
            {
                if(Directory.Exists(pathFile))
                {
                     Directory.Delete(pathFile,true);
                }
                if (!string.IsNullOrEmpty(zipPath))
                {
                    if(!Directory.Exists(pathFile))
                    {
                        Directory.CreateDirectory(pathFile);
                    }
                    // UnZip returns without doing anything when the package is missing; the
                    // manifest read in CheckPatchIntegrity then fails, giving
                    // "Update.Patch.CheckFailed".
                    UnZip(zipPath, pathFile);  
                }
                bool result1 = CheckPatchIntegrity(pathFile);
                if (result1)
                {
                    if (Directory.Exists(pathFile))
                    {
                        // Captured before BackupPatch rewrites the record, so a failed replace can
                        // set the recorded version back to this value.
                        var previousVersion = GetCurrentPatchVersion();
                        // Backs up the files the patch will change and updates the upgrade record;
                        // an empty return means success.
                        string backupResult = BackupPatch(pathFile);
                        if (string.IsNullOrEmpty(backupResult))
                        {
                            if (!File.Exists(log))
                            {
                                File.Create(log).Close();
                            }
                            // When the replace fails, every record gets the earlier
                            // NowPatchVersion back. The files saved to PatchBackup stay where they
                            // are.
                            if (!PatchUpdateHelper.ReplacePatchFile(pathFile,PatchUpdateHelper.ApplicationRootDirectory,false))
                            {
                                result = "Update.Replace.Failed";
                                var recordInfo = PatchUpdateHelper.DeserializationRecordInfo();
                                if (recordInfo != null)
                                {
                                    recordInfo.ForEach(p => p.NowPatchVersion = previousVersion);
                                    PatchUpdateHelper.SerializeRecordInfo(recordInfo);
                                }
                            }
                                // Removes the files and folders that BackupPatch marked for
                                // deletion in PatchNoFoundList; this runs whether or not the
                                // replace succeeded.
                                PatchUpdateHelper.RemoveNoFoundFileAndDir();
                            // Must run while PatchTemp still exists, because the change logs are
                            // read from PatchTemp\Log.
                            WritePatchLogJson(LocalPatchVersion);

                        }
                        else
                        {
                            result = "Update.Backup.Failed==>" + backupResult;
                        }
                    }
                    else
                    {
                        result = "Update.Backup.Path.NoFound";
                    }
                }
                else
                {
                    PatchUpdateHelper.WriteLog("CheckPatchIntegrity failed===>");
                    result = "Update.Patch.CheckFailed";
                }
            }
            catch (Exception ex)
            {
                // Any exception maps to "Update.Decompression.Exception". The scratch folder and
                // marker are removed, the backup flag is lowered, and the method returns early.
                PatchUpdateHelper.WriteLog("ExtractPatch===>" + ex.ToString());
                result = "Update.Decompression.Exception";
                PatchUpdateHelper.DeleteDicDecompression(pathFile);
                try
                {
                    if(File.Exists(log))
                    {
                        File.Delete(log);
                    }
                }
                catch { }

                isBackuping = false;
                PatchUpdateHelper.IsBackupRecodeJson(isBackuping);
                return result;
            }
            try
            {
                if (File.Exists(log))
                {
                    File.Delete(log);
                }
            }
            catch (Exception ex)
            {
                PatchUpdateHelper.WriteLog("updateErrorPath delete exception===>" + ex.Message);
            }

            // Normal exit: the scratch folder goes and the backup flag is lowered, whatever code
            // is in result.
            PatchUpdateHelper.DeleteDicDecompression(pathFile);
            isBackuping = false;
            PatchUpdateHelper.IsBackupRecodeJson(isBackuping);
            return result;
        }

        /// <summary>
        /// 补丁完整性检查
        /// </summary>
        /// <param name="patchPath"></param>
        /// <returns></returns>
        private bool CheckPatchIntegrity(string patchPath)
        {
            // Counts mismatches. The loop stops at the first one, so the count is either 0 or 1.
            int nCountResult = 0;
            try
            {
                // The manifest is an XML-serialized PatchData at the root of the unpacked package.
                string patchDataPath = Path.Combine(patchPath, "PatchData.dat");
                //读取补丁数据信息
                var xmlSerializer = new XmlSerializer(typeof(PatchData));
                using (var streamReader = new StreamReader(patchDataPath))
                {
                    var patchData = (PatchData)xmlSerializer.Deserialize(streamReader);
                    //Validation should not be null and the count of FileDetail should not be zero or less then zero.

                    if (patchData != null && patchData.FileDetail.Count() > 0)
                    {
                        foreach (var item in patchData.FileDetail)
                        {
                            string filePath = Path.Combine(patchPath, item.RelateFilePath);
                            try
                            {
                                // A file that is present must match the manifest MD5 exactly.
                                if(File.Exists(filePath))
                                {
                                if (PatchUpdateHelper.GetMD5(filePath) != item.MD5)
                                {
                                    nCountResult = nCountResult + 1;
                                    break;
                                }
                                }
                                else
                                {
                                    // A file that is absent is accepted only when its entry has
                                    // Oper "DELETE"; any other operation needs the file inside the
                                    // package.
                                    if(item.Oper!="DELETE")
                                {
                                       nCountResult = nCountResult + 1;
                                       break;
                                }
                                }

                            }
                            catch (Exception)
                            {
                                // An error while hashing any file fails the whole check.
                                return false;
                            }
                        }
                        if (nCountResult > 0)
                        {
                            return false;
                        }
                        return true;
                    }
                    // A missing manifest, a null result or an empty FileDetail list all count as a
                    // failed check.
                    return false;
                }
            }
            catch (Exception ex)
            {
                PatchUpdateHelper.WriteLog("CheckPatchIntegrity===>" + ex.ToString());
                return false;
            }
        }

        /// <summary>
        /// 备份旧补丁，返回值为空为成功
        /// </summary>
        /// <param name="zipPath"></param>
        /// <returns></returns>
        private string BackupPatch(string zipPath)
        {
            PatchUpdateHelper.WriteLog("BackupPatch Start===>");
            // PatchNoFoundList is cleared, then filled below with the targets of DELETE entries;
            // ExtractPatch later hands it to RemoveNoFoundFileAndDir.
            PatchUpdateHelper.PatchNoFoundList.Clear();
            string result = string.Empty;
            try
            {
                // The record is read twice. This copy is changed and saved at the end, while the
                // second copy only feeds the lookup cache.
                var recordInfo = PatchUpdateHelper.DeserializationRecordInfo();
                //针对新增的文件，备份旧补丁时把新更新的文件信息一起过滤
                var patchupgrade = PatchUpdateHelper.DeserializationRecordInfo();
                // Keys are backup paths of files that earlier patches already touched. Such files
                // are not copied again, so the backup keeps the copy taken before the first patch.
                // Duplicate names are skipped.
                Dictionary<string, PatchUpgradeRecord> findCache = new Dictionary<string, PatchUpgradeRecord>();
                string pathBackupTePath = Path.Combine(PatchUpdateHelper.GetRomingPath(), "PatchBackup");
                foreach (var file in patchupgrade)
                {
                    string backupTePath = Path.Combine(pathBackupTePath, file.UpdateFileName);
                    if (!findCache.ContainsKey(backupTePath))
                    {
                        findCache.Add(backupTePath, file);
                    }
                }
 
                //read patch data file
                string patchDataPath = Path.Combine(zipPath, "PatchData.dat");
                var xmlSerializer = new XmlSerializer(typeof(PatchData));
                using (var streamReader = new StreamReader(patchDataPath))
                {
                    var patchData = (PatchData)xmlSerializer.Deserialize(streamReader);
                    if (patchData != null && patchData.FileDetail.Count() > 0)
                    {
                        //check and create dynamic folder
                        string pathBackup = Path.Combine(PatchUpdateHelper.GetRomingPath(), "PatchBackup");
                        if (!Directory.Exists(pathBackup))
                        {
                            Directory.CreateDirectory(pathBackup);
                        }
                        string originPath =PatchUpdateHelper.ApplicationRootDirectory;

                        // Every record, including those for files this patch leaves alone, is
                        // moved to the new patch version.
                        foreach(var item in  recordInfo)
                        {
                            item.NowPatchVersion = patchData.PatchVersion;
                        }
                        // One timestamp is shared by every file entry written for this patch.
                        string curTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");
                        foreach (var oneFile in patchData.FileDetail)
                        {
                            string originFile = Path.Combine(originPath, oneFile.RelateFilePath);
                            // Three states: true means an existing file, false an existing
                            // directory, and null a DELETE target that does not exist. Entries
                            // that are not DELETE keep true.
                            bool? isFile = true;//is file or Directory
                            if (oneFile.Oper == "DELETE")
                            {
                                if(File.Exists(originFile))
                                {
                                    isFile = true;
                                    if(!PatchUpdateHelper.PatchNoFoundList.ContainsKey(originFile))
                                    {
                                        PatchUpdateHelper.PatchNoFoundList.Add(originFile, "File");
                                    }
                                }
                                else if(Directory.Exists(originFile))
                                {
                                    isFile = false;
                                    if(!PatchUpdateHelper.PatchNoFoundList.ContainsKey(originFile))
                                    {
                                       PatchUpdateHelper.PatchNoFoundList.Add(originFile, "Directory");
                                    }
                                }
                                else
                                {
                                    // A missing DELETE target is still listed, labelled "File",
                                    // and nothing is backed up for it.
                                    isFile = null;
                                     if (!PatchUpdateHelper.PatchNoFoundList.ContainsKey(originFile))
                                    {
                                        PatchUpdateHelper.PatchNoFoundList.Add(originFile, "File");
                                    }
                                }
                            }
                            string backupDestFile = Path.Combine(pathBackup, oneFile.RelateFilePath);
                            //The bakup file is a real file
                            try
                            {
                                if (isFile==true)
                                {

                                    //Create Directory in PatchBackup make for bakup origin File
                                    string backupFileDirectory = Path.GetDirectoryName(backupDestFile);
       
                                    if (!Directory.Exists(backupFileDirectory))
                                    {
                                        Directory.CreateDirectory(backupFileDirectory);
                                    }

                                    // Copies only when the original exists, has no backup yet and
                                    // is not in the cache. Files that the patch adds therefore get
                                    // no backup.
                                    if (File.Exists(originFile) && !File.Exists(backupDestFile) && !findCache.ContainsKey(backupDestFile))
                                    {

                                        File.Copy(originFile, backupDestFile, true);
                                    }
                                       
                                }
                                else if(isFile==false)
                                {
                                    if (!Directory.Exists(backupDestFile))
                                    {
                                        Directory.CreateDirectory(backupDestFile);
                                    }
                                    // Directory targets are copied into the backup tree with the
                                    // same helper that the replace step uses.
                                    PatchUpdateHelper.ReplacePatchFile(originFile, backupDestFile, false);
                                }
                     



                                if (recordInfo != null)
                                {
                                    // A file seen before gets one more history entry; a new file
                                    // gets its own record, starting with the MD5 of its current
                                    // original.
                                    var prevFile = recordInfo.FirstOrDefault<PatchUpgradeRecord>(p => p.UpdateFileName == oneFile.RelateFilePath);
                                    if (prevFile != null)
                                    {
                                        //record file update time and version number

                                        TimeAndVersion updateTimeVersion = new TimeAndVersion()
                                            {
                                                UpdateTime = curTime,
                                                UpdateMd5 = oneFile.MD5,
                                                PatchVersion = patchData.PatchVersion,
                                                Operation=oneFile.Oper
                                            };
                                            prevFile.NowPatchVersion = patchData.PatchVersion;
                                            prevFile.UpdateFileDetail.Add(updateTimeVersion);
                                    }
                                    else
                                    {
                                        PatchUpgradeRecord patchUpgradeRecord = new PatchUpgradeRecord();
                                        patchUpgradeRecord.UpdateFileName = oneFile.RelateFilePath;
                                        patchUpgradeRecord.NowPatchVersion = patchData.PatchVersion;
                                        patchUpgradeRecord.OriginalFileMd5 = PatchUpdateHelper.GetMD5(originFile);
                                            TimeAndVersion updateTimeVersion = new TimeAndVersion()
                                            {
                                                UpdateTime = curTime,
                                                UpdateMd5 = oneFile.MD5,
                                                PatchVersion = patchData.PatchVersion,
                                                Operation=oneFile.Oper
                                            };
                                            patchUpgradeRecord.UpdateFileDetail.Add(updateTimeVersion);
                                            recordInfo.Add(patchUpgradeRecord);
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                // A failure on any single file ends the backup at once, and the
                                // changed record is not saved.
                                PatchUpdateHelper.WriteLog("BackupPatch===>" + ex.ToString());
                                result = "Firmware.Update.BackupPatch.Exception";
                                return result;
                            }
                        }
                    }
                }
                // The record is saved only after every manifest entry has been processed.
                PatchUpdateHelper.SerializeRecordInfo(recordInfo);
                return result;
               
            }
            catch (Exception ex)
            {
                PatchUpdateHelper.WriteLog("BackupPatch===>" + ex.ToString());
                result = "Firmware.Update.BackupPatch.Exception2===>";
                return result;
            }
        }

        /// <summary>
        /// 解压功能(解压压缩文件到指定目录) 
        /// </summary>
        /// <param name="fileToUpZip">待解压的文件</param>
        /// <param name="zipedFolder">指定解压目标目录</param>
        public static void UnZip(string fileToUpZip, string zipedFolder)
        {

            // A missing archive returns silently and leaves the target folder untouched.
            if (!File.Exists(fileToUpZip))
            {
                return;
            }

            if (!Directory.Exists(zipedFolder))
            {
                Directory.CreateDirectory(zipedFolder);
            }
      
            // The root ends with a separator, so a prefix test against "...\PatchTemp\" cannot
            // match a sibling folder such as "...\PatchTemp2".
            string rootFolder = Path.GetFullPath(zipedFolder);
            if (!rootFolder.EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                rootFolder += Path.DirectorySeparatorChar;
            }

            using (ZipInputStream inputStream = new ZipInputStream(File.OpenRead(fileToUpZip)))
            {
                ZipEntry zipEntry;
            while ((zipEntry = inputStream.GetNextEntry()) != null)
            {
                if (string.IsNullOrEmpty(zipEntry.Name)) continue;
                String fileName = Path.Combine(zipedFolder, zipEntry.Name);
                // Any entry whose full path falls outside the target folder, for example through
                // "..", stops the whole extraction with InvalidDataException.
                if (!Path.GetFullPath(fileName).StartsWith(rootFolder, StringComparison.OrdinalIgnoreCase))
                {
                    throw new InvalidDataException("Zip entry is outside the target folder: " + zipEntry.Name);
                }

                // A name ending in a slash is a directory entry, so only the folder is created.
                if (fileName.EndsWith("/") || fileName.EndsWith("\\"))// Entry is Directory
                {
                    Directory.CreateDirectory(fileName);
                    continue;
                }
                else
                {
                    // Parent folders are created first, because a file entry can come before, or
                    // without, an entry for its folder.
                    Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                    using (FileStream fileStream = File.Create(fileName))
                    {
                        byte[] bytes = new byte[2048];
                        while (true)
                        {
                            // Each Read returns the data of the current entry only, and returns 0
                            // at the end of that entry.
                            int numReadBytes = inputStream.Read(bytes, 0, bytes.Length);
                            if (numReadBytes <= 0)
                            {
                                break;
                            }
                            fileStream.Write(bytes, 0, numReadBytes);
                        }
                    }
                }
                }
            }
        }

        /// <summary>
        /// 检查FS进程是否启动
        /// </summary>
        /// <returns></returns>
        public bool IsProcessesRuning()
        {
            bool isruning=false;
            // Looks up every process with the fixed image name below; finding none counts as not
            // running.
            var processes = Process.GetProcessesByName("FStudio");
            if (processes.Length != 0)
            {
                //判断当前版本
                foreach (var item in processes)
                {
                    // Reading MainModule can throw for processes this service cannot inspect, and
                    // nothing here catches that.
                    FileVersionInfo f=FileVersionInfo.GetVersionInfo(item.MainModule.FileName);
                    // A matching process counts as running only when its file version contains the
                    // fixed text below; other versions do not block an apply.
                    if (f.FileVersion.Contains("2.8."))
                    {
                        PatchUpdateHelper.WriteLog("Process Version: " + f.FileVersion);
                        isruning=true;
                        break;
                    }

                }
                
            }
            else
            {
                isruning = false;
                PatchUpdateHelper.WriteLog("Fs process is not running");
            }
            return isruning;
        }
        #endregion
        /// <summary>
        /// Builds the change logs kept in PatchBackup\PatchLog. For each language file in the
        /// package, it keeps the entries that EqualPatchLogVersions accepts against the previous
        /// local version, appends the entries already saved in the backup copy, and overwrites that
        /// copy with the combined list. Errors are only logged.
        /// </summary>
        public void WritePatchLogJson( string localVersion)
        {
            try
            {
                    PatchUpdateHelper.WriteLog("start WritePatchLogJson===>");
                //4、 根据剩余补丁包写版本更新日志
            var pathCurrent = Path.Combine(PatchUpdateHelper.GetRomingPath(), "PatchTemp");
                var pathBackup= Path.Combine(PatchUpdateHelper.GetRomingPath(), "PatchBackup");
                var pathLog = Path.Combine(pathCurrent, "Log");
                var CurrentzhLogPath = Path.Combine(pathLog, "zhLog.xml");
                var CurrentenLogPath = Path.Combine(pathLog, "enLog.xml");
                var pathPatchLog = Path.Combine(pathBackup, "PatchLog");
                if (!Directory.Exists(pathPatchLog))
                {
                    Directory.CreateDirectory(pathPatchLog);
                }
                var BackupNewzhLogPath = Path.Combine(pathPatchLog, "zhLog.xml");
                var BackupNewenLogPath = Path.Combine(pathPatchLog, "enLog.xml");
                // Both language files must exist; when either is missing, nothing is written.
                if (File.Exists(CurrentzhLogPath) && File.Exists(CurrentenLogPath))
                {
                    List<FSPatchUpdateLog> zhNewLogInfo = new List<FSPatchUpdateLog>();

                    var xmlSerializer = new XmlSerializer(typeof(List<FSPatchUpdateLog>));
                    using (var streamReader = new StreamReader(CurrentzhLogPath))
                    {

                        var logs = (List<FSPatchUpdateLog>)xmlSerializer.Deserialize(streamReader);

                        if (logs.Count > 0)
                        {
                            foreach (var item in logs)
                            {
                                if (PatchUpdateHelper.EqualPatchLogVersions(localVersion, item.PatchVersion))
                                {
                                    zhNewLogInfo.Add(item);
                                }
                            }
                        }
                        // Entries from this patch come first, followed by all previously saved
                        // entries.
                        if (File.Exists(BackupNewzhLogPath))
                        {
                            var backupSerializer = new XmlSerializer(typeof(List<FSPatchUpdateLog>));
                            using (var backupReader = new StreamReader(BackupNewzhLogPath))
                            {
                                var backupLogs = (List<FSPatchUpdateLog>)backupSerializer.Deserialize(backupReader);
                                if (backupLogs.Count > 0)
                                {
                                    foreach (var item in backupLogs)
                                    {
                                        zhNewLogInfo.Add(item);
                                    }
                                }
                            }


                        }

                        var writeSerializer = new XmlSerializer(typeof(List<FSPatchUpdateLog>));
                        // StreamWriter overwrites the file, so the merged list replaces the old
                        // copy completely.
                        using (var streamWrite = new StreamWriter(BackupNewzhLogPath))
                        {
                            writeSerializer.Serialize(streamWrite, zhNewLogInfo);
                        }
                    }
                    // Same filter-merge-overwrite steps for the English log.
                    List<FSPatchUpdateLog> enNewLogInfo = new List<FSPatchUpdateLog>();
                    var enLogSerializer = new XmlSerializer(typeof(List<FSPatchUpdateLog>));
                    using (var streamReader = new StreamReader(CurrentenLogPath))
                    {
                        var logs = (List<FSPatchUpdateLog>)enLogSerializer.Deserialize(streamReader);
                        if (logs.Count > 0)
                        {
                            foreach (var item in logs)
                            {
                                if (PatchUpdateHelper.EqualPatchLogVersions(localVersion, item.PatchVersion))
                                {
                                    enNewLogInfo.Add(item);
                                }
                            }
                        }

                        if (File.Exists(BackupNewenLogPath))
                        {
                            var backupSerializer = new XmlSerializer(typeof(List<FSPatchUpdateLog>));
                            using (var backupReader = new StreamReader(BackupNewenLogPath))
                            {
                                var backupLogs = (List<FSPatchUpdateLog>)backupSerializer.Deserialize(backupReader);
                                if (backupLogs.Count > 0)
                                {
                                    foreach (var item in backupLogs)
                                    {
                                        enNewLogInfo.Add(item);
                                    }
                                }
                            }


                        }

                        XmlSerializer writeSerializer = new XmlSerializer(typeof(List<FSPatchUpdateLog>));
                        using (var streamWrite = new StreamWriter(BackupNewenLogPath))
                        {
                            writeSerializer.Serialize(streamWrite, enNewLogInfo);
                        }
                    }



                }
            }
            catch (Exception ex)
            {
                PatchUpdateHelper.WriteLog("WritePatchLogJson===>"+ex.Message);
            }
        }

        /// <summary>
        /// Expects text of the form "version=flag". For example, "1.2.3=True" sets CurrentFsVersion
        /// to "1.2.3" and returns true.
        /// </summary>
        public bool IsFSUpdateState()
        {
            bool result = false;
            var message=PatchUpdateHelper.GetFsIsUpdateInfo();
            if (!string.IsNullOrEmpty(message))
            {
                // Text without '=' makes messages[1] throw; the catch turns that into false.
                var messages = message.Split('=');
                if(!string.IsNullOrEmpty(messages[0]))
                {
                    CurrentFsVersion = messages[0];
                }
                try
                {
                    // bool.Parse ignores case and accepts only "true" or "false"; any other value
                    // gives false.
                    result = bool.Parse(messages[1]);
                }
                catch
                {
                    result = false;
                }
            }
            else
            {
                PatchUpdateHelper.WriteLog("message is null !");
            }
            return result;
        }
        /// <summary>
        /// The whole text must parse as a boolean. OnTimedUpdateBackupEvent writes "false" back
        /// after handling a request.
        /// </summary>
        public bool IsFSUpdateBackupState()
        {
            bool result = false;
            var message = PatchUpdateHelper.GetFsIsUpdateBackupInfo();
            if (!string.IsNullOrEmpty(message))
            {
                try
                {
                    result = bool.Parse(message);
                }
                catch
                {
                    result = false;
                }
            }
            else
            {
                PatchUpdateHelper.WriteLog("IsFSUpdateBackupState message is null !");
            }
            return result;
        }

        /// <summary>
        /// Releases the component container, then the base service resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the container and sets the name the service control manager uses for this
        /// service; the constructor calls it first.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }

    }
}
