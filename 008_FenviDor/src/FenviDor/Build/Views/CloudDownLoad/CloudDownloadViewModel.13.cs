/*
 * Runs a cloud download of the compiled HMI project to the selected boxes, one pass for each
 * distinct product ID among the checked items. For each ID it first validates the target hardware
 * against the project's HWID entries in configRoot. It then copies the matching firmware and setup
 * files into the project's bin folder and backs that folder up. Next it builds a JSON snapshot,
 * checks file MD5s against the server's list and uploads the snapshot with per-device credentials.
 * After all passes it saves the selected boxes as recent ones, updates the UI and reports success
 * or failure. Progress and busy state are exposed through ProgressBarContent, IsDownloading,
 * IsDownloadFailed and hasLoadedSettings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using Caliburn.Micro;
using ContinuousLinq;
using FenviDor.Hmi.FBox;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Model;
using FenviDor.Project;
using FenviDor.Utility;
using ICSharpCode.SharpDevelop;
using Newtonsoft.Json;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {
        /// <summary>
        /// Being async void, callers cannot await it, so every failure, including those thrown
        /// inside the awaited helpers, must be handled by the catch at the end. Any early return
        /// stops the remaining product IDs and skips the recent-box refresh.
        /// </summary>
        private async void Start()
        {
            try
            {
                // The download is skipped only when there is no HMI project and also no checked
                // item.
                if (hmiProject == null && CheckedItems.Count() == 0)
                    return;

                // Two fixed pairs of limits are checked. For example, 1100 used tags with
                // MaxStructTag 1000 stops the download, as does 3100 tags with MaxStructTag 3000.
                // 1100 tags with MaxStructTag 3000 passes.
                var maxStructTag = FsProjectService.CurrentProject.HMIProjectInfo.HMIConfig.MaxStructTag;
                if (FsProjectService.IsUsedVariableTags > 1024 && maxStructTag == 1000)
                {
                    SD.MessageService.ShowMessage(SD.StringParser.Parse("${res:CloudDownLoad_HMI_TagCount_Limit}"), null);
                    return;
                }
                if (FsProjectService.IsUsedVariableTags > 3024 && maxStructTag == 3000)
                {
                    SD.MessageService.ShowMessage(SD.StringParser.Parse("${res:CloudDownLoad_HMI_TagCount_Limit}"), null);
                    return;
                }

                // Cleared before the loop so that the success message after the loop reflects only
                // this run.
                IsDownloadFailed = false;
                // Each distinct product ID gets one full pass: validation, firmware copy, backup,
                // upload and cleanup. Boxes that share an ID are uploaded together in that pass.
                foreach (var targetPID in CheckedItems.Select(t => t.Box.HmiProductId).Distinct().ToList())
                {
                    // The cur* values describe the target hardware and the project* values
                    // describe the hardware the project was built for. A value stays 0 or empty
                    // when its HWID entry is missing.
                    int curMode = 0;
                    int curSeries = 0;
                    string curModel = "";

                    var fsProject = hmiProject.Project as FsProject;
                    var projectInfo = fsProject != null ? fsProject.HMIProjectInfo : null;
                    if (projectInfo == null)
                        return;
                    int? projectPID = projectInfo != null ? projectInfo.PID : (int?)null;

                    int projectMode = 0;
                    int projectSeries = 0;
                    string projectModel = "";

                    var config = projectInfo != null ? projectInfo.HMIConfig : null;
                    if (config == null)
                        return;

                    var binFolder = "Bin";
                    var isBgr = config.IsBGR;
                    // When the target is not the main CPU, the sub-CPU list is searched. A match
                    // replaces projectPID, so the later HWID lookup and the mode and series checks
                    // compare against that sub-CPU. The match also supplies the sub-CPU's BGR flag
                    // and, in build mode 0 only, its own bin folder index. Without a match, the
                    // main CPU's PID and folder stay in use.
                    if (targetPID != projectPID && config.SubCPUs != null && config.SubCPUs.Count > 0)
                    {
                        for (int i = 0; i < config.SubCPUs.Count; i++)
                        {
                            if (config.SubCPUs[i].PID == targetPID)
                            {
                                projectPID = targetPID;
                                if (FsProjectService.ProjectBuildModeId == 0)
                                {
                                    binFolder = FsProjectService.GetBinFolder(i);
                                }
                                isBgr = config.SubCPUs[i].IsBGR;
                                break;
                            }
                        }
                    }

                    // The (int?) cast yields null for an HWID element without a PID attribute, so
                    // such elements never match.
                    var node = configRoot.Elements("HWID").Where(e => (int?)e.Attribute("PID") == targetPID).FirstOrDefault();
                    if (node != null)
                    {
                        var hmiConfig = HwIndexConfig.ReadFromXElement(node);
                        // A missing OemId or CpuType counts as 0.
                        curMode = hmiConfig.OemId != null ? Convert.ToInt32(hmiConfig.OemId) : 0;
                        curSeries = hmiConfig.CpuType != null ? Convert.ToInt32(hmiConfig.CpuType) : 0;
                        curModel = hmiConfig.ConfigName;

                        var firmwareDir = Util.DeviceDirectory.CombineDirectory("HMI\\Bin");
                        var destDir = Path.Combine(hmiProject.Project.Directory.ToString(), binFolder);
                        // Any non-zero build mode puts the firmware into the project's bin folder
                        // instead of the per-CPU folder chosen above.
                        if (FsProjectService.ProjectBuildModeId != 0)
                        {
                            destDir = Path.Combine(hmiProject.Project.Directory.ToString(), "bin");
                        }

                        #region checking firmware

                        // Each firmware entry works the same way. A configured file is copied
                        // under a fixed name and overwrites any existing copy. The copy is skipped
                        // without notice when the destination folder does not exist. A configured
                        // file that is missing shows a message naming the fixed file and aborts
                        // the whole download.
                        if (hmiConfig.FirmwarePath != null)
                        {
                            var fcs = Path.Combine(firmwareDir.ToString(), hmiConfig.FirmwarePath);
                            if (File.Exists(fcs))
                            {
                                if (Directory.Exists(destDir))
                                    File.Copy(fcs, Path.Combine(destDir, "fcs"), true);
                            }
                            else
                            {
                                SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "fcs"), null);
                                return;
                            }
                        }

                        if (hmiConfig.FirmwareSoftDisplayPath != null)
                        {
                            var fds = Path.Combine(firmwareDir.ToString(), hmiConfig.FirmwareSoftDisplayPath);
                            if (File.Exists(fds))
                            {
                                if (Directory.Exists(destDir))
                                    File.Copy(fds, Path.Combine(destDir, "fds"), true);
                            }
                            else
                            {
                                SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "fds"), null);
                                return;
                            }
                        }

                        if (hmiConfig.FirmwareGUIPath != null)
                        {
                            var fgui = Path.Combine(firmwareDir.ToString(), hmiConfig.FirmwareGUIPath);
                            if (File.Exists(fgui))
                            {
                                if (Directory.Exists(destDir))
                                    File.Copy(fgui, Path.Combine(destDir, "fgui"), true);
                            }
                            else
                            {
                                SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "fgui"), null);
                                return;
                            }
                        }

                        if (hmiConfig.BootLoaderPath != null)
                        {
                            var floader = Path.Combine(firmwareDir.ToString(), hmiConfig.BootLoaderPath);
                            if (File.Exists(floader))
                            {
                                if (Directory.Exists(destDir))
                                    File.Copy(floader, Path.Combine(destDir, "floader"), true);
                            }
                            else
                            {
                                SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "floader"), null);
                                return;
                            }
                        }

                        if (hmiConfig.UpdaterFirmwareFile != null)
                        {
                            var fupg = Path.Combine(firmwareDir.ToString(), hmiConfig.UpdaterFirmwareFile);
                            if (File.Exists(fupg))
                            {
                                if (Directory.Exists(destDir))
                                    File.Copy(fupg, Path.Combine(destDir, "fupg"), true);
                            }
                            else
                            {
                                SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "fupg"), null);
                                return;
                            }
                        }

                        if (hmiConfig.BLEFirmwareFile != null)
                        {
                            var fble = Path.Combine(firmwareDir.ToString(), hmiConfig.BLEFirmwareFile);
                            if (File.Exists(fble))
                            {
                                if (Directory.Exists(destDir))
                                    File.Copy(fble, Path.Combine(destDir, "fble"), true);
                            }
                            else
                            {
                                SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "fble"), null);
                                return;
                            }
                        }

                        // The resizable firmware is stored as realfplayerdemo, not under its
                        // configured name.
                        if (hmiConfig.ResizeableFirmwarePath != null)
                        {
                            var demoFirmware = Path.Combine(firmwareDir.ToString(), hmiConfig.ResizeableFirmwarePath);
                            if (File.Exists(demoFirmware))
                            {
                                if (Directory.Exists(destDir))
                                    File.Copy(demoFirmware, Path.Combine(destDir, "realfplayerdemo"), true);
                            }
                            else
                            {
                                SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "realfplayerdemo"), null);
                                return;
                            }
                        }

                        #endregion

                        #region checking setup

                        // The display size always comes from the main CPU's config, even when a
                        // sub-CPU was matched above.
                        var width = config.DisplaySize.Width;
                        var height = config.DisplaySize.Height;
                        var Pixel = projectInfo != null ? projectInfo.ColorBits : config.ColorBits;

                        // Only a Chinese UI culture selects a language subfolder, and it is used
                        // only when that folder exists.
                        var cultureNames = Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower() == "zh"
                            ? "zh"
                            : "";

                        // Example: an 800x480 display gives Setup800_480. At 24 bits it becomes
                        // Setup800_480_24, and at 16 bits it becomes Setup800_480_BGR or plain
                        // Setup800_480 depending on the BGR flag.
                        var SetupFolderName = string.Concat("Setup", width.ToString(), "_", height.ToString());
                        var setupDir = Path.Combine(firmwareDir.ToString(), "Setup");
                        var cultureSetupDir = Path.Combine(firmwareDir.ToString(), "Setup", cultureNames);
                        var setup = setupDir;
                        if (Directory.Exists(cultureSetupDir))
                        {
                            setup = cultureSetupDir;
                        }

                        // For any other colour depth, setupDir is not narrowed, so the Setup file
                        // is looked for directly in the base Setup folder.
                        if (Pixel == 24)
                        {
                            setupDir = Path.Combine(setup, SetupFolderName + "_24");
                        }
                        else if (Pixel == 16)
                        {
                            if (isBgr)
                            {
                                setupDir = Path.Combine(setup, SetupFolderName + "_BGR");
                            }
                            else
                            {
                                setupDir = Path.Combine(setup, SetupFolderName);
                            }
                        }

                        // Unlike the firmware entries, the Setup file is required whenever the
                        // HWID entry exists. If it is absent, the download is aborted.
                        var setupFile = Path.Combine(setupDir, "Setup");
                        if (File.Exists(setupFile))
                        {
                            if (Directory.Exists(destDir))
                                File.Copy(setupFile, Path.Combine(destDir, "Setup"), true);
                        }
                        else
                        {
                            SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "Setup"), null);
                            return;
                        }

                        #endregion
                    }

                    // This looks up the project's hardware, or the matched sub-CPU's hardware
                    // after the search above.
                    var projectNode = configRoot.Elements("HWID").Where(e => (int?)e.Attribute("PID") == projectPID).FirstOrDefault();
                    if (projectNode != null)
                    {
                        var projectHwConfig = HwIndexConfig.ReadFromXElement(projectNode);
                        projectMode = projectHwConfig.OemId != null ? Convert.ToInt32(projectHwConfig.OemId) : 0;
                        projectSeries = projectHwConfig.CpuType != null ? Convert.ToInt32(projectHwConfig.CpuType) : 0;
                        projectModel = projectHwConfig.ConfigName;
                    }

                    // Passes only when both modes are known and equal, or when both are 0.
                    // Examples: 0 and 0 passes, 5 and 5 passes, 0 and 5 aborts, 5 and 3 aborts.
                    if ((curMode == 0 || curMode != projectMode) && (curMode != 0 || projectMode != 0))
                    {
                        SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:FPGCloudDownload_UnknowModel}"), curModel), null);
                        return;
                    }

                    // A series mismatch is not fatal, but the user must confirm. Cancel is the
                    // default button and any answer other than OK aborts. The model names fall
                    // back to the PIDs when empty.
                    if (curSeries != projectSeries)
                    {
                        if (MessageBoxEx.Show(
                                string.Format(SD.StringParser.Parse("${res:FPGCloudDownload_SeriesUnmatch}"),
                                    string.IsNullOrEmpty(curModel) ? targetPID.ToString() : curModel,
                                    string.IsNullOrEmpty(projectModel) ? projectPID.ToString() : projectModel),
                                SD.StringParser.Parse("${res:FenviDor.HMI.HMISetting.SwitchWarning}"),
                                MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel, false) != MessageBoxResult.OK)
                        {
                            return;
                        }
                    }

                    // Only the boxes of the current product ID are refreshed before the busy flag
                    // is raised.
                    await LoadBoxesAsync(Boxes.Where(item => item.Box.HmiProductId == targetPID));
                    IsDownloading = true;

                    // 备份旧文件
                    var projectDirectory = hmiProject.Project.Directory;
                    ProgressBarContent = SD.StringParser.Parse("${res:CloudDownLoad_Backup}");
                    // The backup folder is rebuilt on every pass. If the old one cannot be
                    // deleted, the user is asked to remove it by hand and the copy still proceeds
                    // into the existing folder.
                    var backDir = Path.Combine(projectDirectory.ToString(), "Bin_Backup");
                    if (Directory.Exists(backDir))
                    {
                        try
                        {
                            Directory.Delete(backDir, true);
                        }
                        catch (Exception)
                        {
                            SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:CloudDownLoad_ManualDeleteFolder}"), new object[] { backDir }), null);
                        }
                    }
                    Util.CopyDirectory(Path.Combine(projectDirectory.ToString(), binFolder), backDir);

                    ProgressBarContent = SD.StringParser.Parse("${res:CloudDownLoad_Checking}");

                    // The snapshot records the download settings, project name, build time,
                    // remark, version and a descriptor of the backup folder. The whole snapshot is
                    // sent as JSON in the request's Project field.
                    var downloadFileInfo = new ProjectSnapshotModel();
                    downloadFileInfo.DownloadSettings = DownloadSettingsInfo.ToSettings();
                    downloadFileInfo.ProjectName = hmiProject.Project.Name;
                    downloadFileInfo.CompileTime = BuildTime;
                    downloadFileInfo.Description = Remark;
                    downloadFileInfo.DescriptorModel = BuildFolderDescriptor("Bin_Backup", backDir);
                    downloadFileInfo.FsVersion = FsVersion;

                    var packageInfo = JsonConvert.SerializeObject(downloadFileInfo);
                    var fileList = await LoadServerFileListAsync();

                    // Settings are saved and the snapshot uploaded only when the MD5 check passes.
                    // Otherwise this pass goes straight to backup cleanup and the next product ID.
                    if (await CheckMd5ListAsync(fileList))
                    {
                        DownloadSettingsInfo.Save();

                        var billRequest = new ServerDownloadSnapshotDto();
                        // The build revision from the saved settings is sent as text.
                        var revision = downloadFileInfo.DownloadSettings.BuildRevision;
                        billRequest.Revision = revision.ToString();
                        billRequest.Project = packageInfo;
                        billRequest.Remark = Remark;
                        billRequest.Version = downloadFileInfo.FsVersion;
                        billRequest.Devices = new List<ServerSecurityVerifyDto>();

                        // 上传服务器信息
                        foreach (var box in ((IEnumerable<OptionalBoxInfo>)Boxes).Where(item => item.Box.HmiProductId == targetPID))
                        {
                            // Each box of this product ID adds one device entry. A password hash
                            // is attached only when the box requires HMI verification, and the
                            // Password field is left unset otherwise.
                            var securityInfo = new ServerSecurityVerifyDto();
                            securityInfo.SerialNumber = box.Box.SerialNumber;
                            if (box.Box.HmiVerify)
                            {
                                securityInfo.Password = ComputeStringHash(box.Password);
                            }
                            billRequest.Devices.Add(securityInfo);
                        }
                        await DownloadSnapshotAsync(billRequest);
                    }

                    // 删除备份文件
                    try
                    {
                        // The backup is removed after each pass, whether or not the upload ran.
                        // Deletion errors are ignored.
                        Directory.Delete(backDir, true);
                    }
                    catch (Exception)
                    {
                    }

                    // This is reset at the end of each pass, so it is true only while a pass is
                    // uploading.
                    IsDownloading = false;
                }

                // 刷新已明细数据
                DataContractSerializerHelper.SaveDto<IEnumerable<RecentDownloadBoxDto>>(
                    ((IEnumerable<OptionalBoxInfo>)allBoxes.Where(t => t.IsSelected))
                        .Select(t => new RecentDownloadBoxDto { SerialNumber = t.Box.SerialNumber }),
                    cacheKey);

                // The selected serial numbers are joined with trailing commas, for example A1 and
                // B2 give "A1,B2,". Boxes are then kept when their serial occurs within that text.
                var serialNumbers = ((IEnumerable<OptionalBoxInfo>)allBoxes.Where(t => t.IsSelected))
                    .Aggregate(string.Empty, (current, t) => current + t.Box.SerialNumber + ",");
                allRecentBoxes = allBoxes.Where(item => serialNumbers.Contains(item.Box.SerialNumber));
                // 刷新UI
                RecentBoxes = allRecentBoxes;

                // hasLoadedSettings records a successful run. The catch below uses it to choose
                // which failure message to show.
                if (!IsDownloadFailed)
                {
                    ProgressBarContent = SD.StringParser.Parse("${res:CloudDownLoad_TransferFinished}");
                    hasLoadedSettings = true;
                }
                // Auto-close happens whether or not the download reported a failure.
                if (DownloadSettingsInfo.IsAutoClose)
                    TryClose(true);
            }
            catch (Exception)
            {
                // Any exception lands here, so the busy flag must be cleared or the view would
                // stay in its downloading state.
                IsDownloading = false;
                // The first failure after a success shows the try-again message and clears the
                // flag. Each later failure shows the repeated-failure message instead.
                if (hasLoadedSettings)
                {
                    SD.MessageService.ShowMessage(SD.StringParser.Parse("${res:FenviDor.clondDown.Cloud.download.failed.Please.try.again}"), null);
                    hasLoadedSettings = false;
                }
                else
                {
                    SD.MessageService.ShowMessage(SD.StringParser.Parse("${res:FenviDor.clondDown.The.cloud.download.has.failed.continuously.Please}"), null);
                }
            }
        }
    }
}
