/*
 * Runs a cloud download of the open HMI project to the devices the user has checked, one hardware
 * product ID at a time. For each distinct ID it finds the matching sub-CPU (if any), reads that
 * ID's HWID entry from configDocument, and copies its firmware parts and a Setup file into the
 * project's bin folder. It then checks that the target's and the project's model and series IDs
 * agree, backs up the bin folder, builds a snapshot, verifies MD5s and sends the snapshot for the
 * selected devices. Afterwards it stores the recent boxes and updates the progress text, while
 * IsDownloading, IsDownloadFailed and isInitialized carry state across runs.
 */
using Caliburn.Micro;
using ContinuousLinq;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Xml.Linq;
using Torvoto;
using FenviDor.Hmi;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Models;
using FenviDor.Project;
using FenviDor.Utility;
using Newtonsoft.Json;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {
        #region DataGet/GetFolders

        /// <summary>
        /// Being async void, the method returns to its caller at the first await, and faults after
        /// that point reach only the outer catch below.
        /// </summary>
        private async void StartCloudDownload()
        {
            try
            {
                // The method stops here only when both are missing; with a project but no checked
                // items, boxIDs is empty, the loop is skipped and the method goes straight to
                // saving recent boxes.
                if (hmiProject == null && CheckedItems.Count == 0)
                {
                    return;
                }
                // Example: 1030 used tags with a maximum of 1000 fail the first check, while the
                // same 1030 tags with a maximum of 3000 pass both checks.
                int avac = FsProjectService.CurrentProject.HMIInfo.HMIConfig.MaxStructTag;
                // Tag limits depend on the project's model's struct-tag maximum: more than 1024 used
                // tags is refused for a maximum of 1000, more than 3024 for 3000; other models have
                // no limit here.
                if (FsProjectService.IsUsedVariableTags > 1024 && avac == 1000)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:CloudDownLoad_HMI_TagCount_Limit}"), null);
                    return;
                }
                if (FsProjectService.IsUsedVariableTags > 3024 && avac == 3000)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:CloudDownLoad_HMI_TagCount_Limit}"), null);
                    return;
                }

                // The flag is cleared for this run because it is read after the loop to decide
                // whether to show the finished text.
                IsDownloadFailed = false;

                // Distinct makes each product ID run once, even when several checked devices share
                // it; those devices are then sent together in one snapshot further down.
                var boxIDs = CheckedItems.Select(item => item.Box.HmiProductId).Distinct().ToList();
                foreach (var targetPID in boxIDs)
                {
                    int targetModelId = 0;
                    int targetSeriesId = 0;
                    string targetFirmwareId = "";

                    // The returns for a missing project, project info or config give no message
                    // and abandon every remaining ID, along with the recent-box saving after the
                    // loop.
                    var project = FsProjectService.CurrentProject;
                    var hmiProjectInfo = project == null ? null : project.HMIInfo;
                    if (hmiProjectInfo == null)
                    {
                        return;
                    }
                    // projectPID starts as the main project's ID and is swapped for targetPID when
                    // the target is one of the sub-CPUs.
                    int? projectPID = hmiProjectInfo == null ? null : hmiProjectInfo.ID;

                    int projectModelId = 0;
                    int projectSeriesId = 0;
                    string projectFirmwareId = "";

                    var hmiConfig = hmiProjectInfo != null ? hmiProjectInfo.HMIConfig : null;
                    if (hmiConfig == null)
                    {
                        return;
                    }

                    // binFolder stays "Bin" unless the target is a sub-CPU in build mode 0; for
                    // example, a match at SubCPUs[1] uses GetBinSubdirectory(1).
                    string binFolder = "Bin";
                    bool isBgrMode = hmiConfig.UseBgrFor16;
                    // Sub-CPUs are searched only when the target differs from the main project; if
                    // none matches, projectPID keeps the main ID and the model check below decides
                    // the outcome.
                    if (targetPID != projectPID && hmiConfig.SubCPUs != null && hmiConfig.SubCPUs.Count() > 0)
                    {
                        for (int i = 0; i < hmiConfig.SubCPUs.Count(); i++)
                        {
                            if (hmiConfig.SubCPUs[i].SubID == targetPID)
                            {
                                projectPID = targetPID;
                                if (FsProjectService.ProjectBuildModeId == 0)
                                {
                                    binFolder = PathUtilities.PathProvider.GetBinSubdirectory(i);
                                }
                                // A sub-CPU's own BGR setting overrides the project's, which later
                                // picks between the _BGR and plain 16-bit setup folders.
                                isBgrMode = hmiConfig.SubCPUs[i].UseBgrFor16;
                                break;
                            }
                        }
                    }

                    //获取压缩包
                    var targetElement = configDocument.Elements("HWID")
                        .Where(element => string.Equals((string)element.Attribute("Index"), targetPID.ToString(), StringComparison.OrdinalIgnoreCase))
                        .FirstOrDefault();
                    // Without a matching HWID entry, no firmware is copied and the target model
                    // and series stay 0, so the run continues only if the project's model is also
                    // 0.
                    if (targetElement != null)
                    {
                        var HWID = HwIndexConfig.Load(targetElement);

                        // OEMID and CPUType are parsed with int.Parse, so a non-numeric value in the
                        // config throws and ends the run through the outer catch.
                        targetModelId = HWID.OEMID != null ? int.Parse(HWID.OEMID) : 0;
                        targetSeriesId = HWID.CPUType != null ? int.Parse(HWID.CPUType) : 0;
                        targetFirmwareId = HWID.Name;

                        // Firmware is read from the device directory's HMI\Bin and written into
                        // the project's bin folder; in build modes other than 0 that destination
                        // is always "bin", whatever binFolder holds.
                        DirectoryName sourcesPath = PathManager.DeviceDirectory.CombineDirectory("HMI\\Bin");
                        string sourceFilesValue = Path.Combine(hmiProject.ProjectInformation.ProjectDirectory.ToString(), binFolder);
                        if (FsProjectService.ProjectBuildModeId != 0)
                        {
                            sourceFilesValue = Path.Combine(hmiProject.ProjectInformation.ProjectDirectory.ToString(), "bin");
                        }

                        //固件
                        if (HWID.Fcs != null)
                        {
                            // The same pattern holds for each of the seven firmware parts. A null
                            // name skips the part, and a missing source file shows the not-found
                            // message naming the part and ends the whole run, though files copied
                            // for earlier IDs stay in place. Otherwise the file overwrites a fixed
                            // name in the destination, but only if that folder already exists; if
                            // not, the copy is skipped silently.
                            string firmwareFileValue = Path.Combine(sourcesPath.ToString(), HWID.Fcs);
                            if (File.Exists(firmwareFileValue))
                            {
                                if (Directory.Exists(sourceFilesValue))
                                {
                                    File.Copy(firmwareFileValue, Path.Combine(sourceFilesValue, "fcs"), true);
                                }
                            }
                            else
                            {
                                Fs.MessageService.ShowMessage(string.Format(Fs.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "fcs"), null);
                                return;
                            }
                        }

                        if (HWID.Fds != null)
                        {
                            string firmwareFileDisplayFile = Path.Combine(sourcesPath.ToString(), HWID.Fds);
                            if (File.Exists(firmwareFileDisplayFile))
                            {
                                if (Directory.Exists(sourceFilesValue))
                                {
                                    File.Copy(firmwareFileDisplayFile, Path.Combine(sourceFilesValue, "fds"), true);
                                }
                            }
                            else
                            {
                                Fs.MessageService.ShowMessage(string.Format(Fs.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "fds"), null);
                                return;
                            }
                        }

                        if (HWID.Fgui != null)
                        {
                            string firmwareFileIconFile = Path.Combine(sourcesPath.ToString(), HWID.Fgui);
                            if (File.Exists(firmwareFileIconFile))
                            {
                                if (Directory.Exists(sourceFilesValue))
                                {
                                    File.Copy(firmwareFileIconFile, Path.Combine(sourceFilesValue, "fgui"), true);
                                }
                            }
                            else
                            {
                                Fs.MessageService.ShowMessage(string.Format(Fs.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "fgui"), null);
                                return;
                            }
                        }

                        if (HWID.Floader != null)
                        {
                            string firmwareFileBootLoader = Path.Combine(sourcesPath.ToString(), HWID.Floader);
                            if (File.Exists(firmwareFileBootLoader))
                            {
                                if (Directory.Exists(sourceFilesValue))
                                {
                                    File.Copy(firmwareFileBootLoader, Path.Combine(sourceFilesValue, "floader"), true);
                                }
                            }
                            else
                            {
                                Fs.MessageService.ShowMessage(string.Format(Fs.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "floader"), null);
                                return;
                            }
                        }

                        if (HWID.Fupg != null)
                        {
                            string firmwareUpgraderFile = Path.Combine(sourcesPath.ToString(), HWID.Fupg);
                            if (File.Exists(firmwareUpgraderFile))
                            {
                                if (Directory.Exists(sourceFilesValue))
                                {
                                    File.Copy(firmwareUpgraderFile, Path.Combine(sourceFilesValue, "fupg"), true);
                                }
                            }
                            else
                            {
                                Fs.MessageService.ShowMessage(string.Format(Fs.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "fupg"), null);
                                return;
                            }
                        }

                        if (HWID.Fble != null)
                        {
                            string firmwareFileFirmwareBackupFile = Path.Combine(sourcesPath.ToString(), HWID.Fble);
                            if (File.Exists(firmwareFileFirmwareBackupFile))
                            {
                                if (Directory.Exists(sourceFilesValue))
                                {
                                    File.Copy(firmwareFileFirmwareBackupFile, Path.Combine(sourceFilesValue, "fble"), true);
                                }
                            }
                            else
                            {
                                Fs.MessageService.ShowMessage(string.Format(Fs.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "fble"), null);
                                return;
                            }
                        }

                        if (HWID.Realfplayerdemo != null)
                        {
                            string firmwareFileFPGAConfigFile = Path.Combine(sourcesPath.ToString(), HWID.Realfplayerdemo);
                            if (File.Exists(firmwareFileFPGAConfigFile))
                            {
                                if (Directory.Exists(sourceFilesValue))
                                {
                                    File.Copy(firmwareFileFPGAConfigFile, Path.Combine(sourceFilesValue, "realfplayerdemo"), true);
                                }
                            }
                            else
                            {
                                Fs.MessageService.ShowMessage(string.Format(Fs.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "realfplayerdemo"), null);
                                return;
                            }
                        }

                        //编辑器版本
                        int displayWidth = hmiConfig.DisplaySize.Width;
                        int displayHeight = hmiConfig.DisplaySize.Height;
                        int bitsAll = hmiProjectInfo != null ? hmiProjectInfo.ColorBits : hmiConfig.ColorBits;
                        //语言（暂支持中文）
                        string lang = string.Equals(Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName.ToLower(), "zh") ? "zh" : "";
                        // Example: an 800×480 display gives "Setup800_480", so 24 bits uses folder
                        // Setup800_480_24, 16 bits with BGR uses Setup800_480_BGR, and plain 16
                        // bits uses Setup800_480.
                        string versionDesc = "Setup" + displayWidth.ToString() + "_" + displayHeight.ToString();
                        string setupFolder = Path.Combine(sourcesPath.ToString(), "Setup");
                        string newSetup = Path.Combine(sourcesPath.ToString(), "Setup", lang);
                        string hmiMainFile = setupFolder;
                        // The language folder is used only when it exists; otherwise the shared
                        // Setup folder holds the resolution folders.
                        if (Directory.Exists(newSetup))
                        {
                            hmiMainFile = newSetup;
                        }

                        // For bit depths other than 24 or 16, setupFolder stays the shared Setup
                        // folder, so the file looked for is Setup\Setup directly under
                        // sourcesPath.
                        if (bitsAll == 24)
                        {
                            setupFolder = Path.Combine(hmiMainFile, versionDesc + "_24");
                        }
                        else if (bitsAll == 16)
                        {
                            if (isBgrMode)
                            {
                                setupFolder = Path.Combine(hmiMainFile, versionDesc + "_BGR");
                            }
                            else
                            {
                                setupFolder = Path.Combine(hmiMainFile, versionDesc);
                            }
                        }
                        string setupFile = Path.Combine(setupFolder, "Setup");
                        if (File.Exists(setupFile))
                        {
                            if (Directory.Exists(sourceFilesValue))
                            {
                                File.Copy(setupFile, Path.Combine(sourceFilesValue, "Setup"), true);
                            }
                        }
                        else
                        {
                            // A missing Setup file ends the run just as a missing firmware part
                            // does.
                            Fs.MessageService.ShowMessage(string.Format(Fs.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "Setup"), null);
                            return;
                        }
                    }

                    // When the target matched a sub-CPU, projectPID now equals targetPID, so this
                    // lookup finds the same HWID element and the model and series IDs on both
                    // sides match.
                    var projectElement = configDocument.Elements("HWID")
                        .Where(element => string.Equals((string)element.Attribute("Index"), projectPID.ToString(), StringComparison.OrdinalIgnoreCase))
                        .FirstOrDefault();
                    if (projectElement != null)
                    {
                        var projectHwid = HwIndexConfig.Load(projectElement);
                        projectModelId = projectHwid.OEMID != null ? int.Parse(projectHwid.OEMID) : 0;
                        projectSeriesId = projectHwid.CPUType != null ? int.Parse(projectHwid.CPUType) : 0;
                        projectFirmwareId = projectHwid.Name;
                    }

                    // The download proceeds when both model IDs are equal and nonzero, or both are
                    // zero. For example, target 5 with project 5 proceeds, while target 5 with
                    // project 0 shows the unknown-model message and ends the run.
                    if ((targetModelId != 0 && targetModelId == projectModelId) || (targetModelId == 0 && projectModelId == 0))
                    {
                        if (targetSeriesId != projectSeriesId)
                        {
                            // The dialog defaults to Cancel, and any answer other than OK ends the
                            // whole run. Each side is shown by its firmware name, or by its
                            // numeric ID when the name is empty.
                            if (Torvoto.Presentation.Services.MessageService.Show(string.Format(Fs.StringParser.Parse("${res:FPGCloudDownload_SeriesUnmatch}"), string.IsNullOrEmpty(targetFirmwareId) ? targetPID.ToString() : targetFirmwareId, string.IsNullOrEmpty(projectFirmwareId) ? projectPID.ToString() : projectFirmwareId), Fs.StringParser.Parse("${res:FenviDor.HMI.HMISetting.SwitchWarning}"), MessageBoxButton.OKCancel, MessageBoxImage.Question, MessageBoxResult.Cancel, false) != MessageBoxResult.OK)
                            {
                                return;
                            }
                        }

                        // Only the selected boxes in Boxes that carry this product ID are
                        // collected, and the same filter later builds the device list.
                        await CollectSourceAsync(Boxes.Where(item => item.IsSelected && item.Box.HmiProductId == targetPID));

                        IsDownloading = true;
                        DirectoryName projectDirectory = hmiProject.ProjectInformation.ProjectDirectory;
                        string backupFolder = Path.Combine(projectDirectory.ToString(), "Bin_Backup");
                        ProgressBarContent = Fs.StringParser.Parse("${res:CloudDownLoad_Backup}");
                        // If the old backup cannot be deleted, the user is asked to remove it by
                        // hand, but the run still goes on and copies into the existing folder.
                        if (Directory.Exists(backupFolder))
                        {
                            try
                            {
                                Directory.Delete(backupFolder, true);
                            }
                            catch (Exception)
                            {
                                Fs.MessageService.ShowMessage(string.Format(Fs.StringParser.Parse("${res:CloudDownLoad_ManualDeleteFolder}"), new object[] { backupFolder }), null);
                            }
                        }
                        // The backup copies binFolder, which is a sub-CPU folder in build mode 0,
                        // and BuildFolderTree then describes it under the name "Bin_Backup" for
                        // the snapshot.
                        Torvoto.FileHelper.CopyDirectory(Path.Combine(projectDirectory.ToString(), binFolder), backupFolder);
                        ProgressBarContent = Fs.StringParser.Parse("${res:CloudDownLoad_Checking}");

                        var settings = new ProjectSnapshotModel();
                        settings.DownloadSettings = DownloadSettingsInfo.SaveTo();
                        settings.ProjectName = hmiProject.ProjectInformation.Name;
                        settings.BuildTime = BuildTime;
                        settings.Description = Remark;
                        settings.DescriptorModel = BuildFolderTree("Bin_Backup", backupFolder);
                        settings.FsVersion = FsVersion;

                        // The JSON is built before verification. If the MD5 check fails, no
                        // settings are saved and nothing is sent, but the backup is still removed
                        // and the loop moves on to the next ID.
                        string projectJson = JsonConvert.SerializeObject(settings);
                        List<string> md5List = await LoadMd5ListAsync();
                        if (await VerifyMd5ListAsync(md5List))
                        {
                            DownloadSettingsInfo.Save();
                            var snapshotDto = new ServerDownloadSnapshotDto();
                            // BuildId comes from the revision captured by SaveTo when the snapshot
                            // settings were built.
                            int buildRevision = settings.DownloadSettings.BuildRevision;
                            snapshotDto.BuildId = buildRevision.ToString();
                            snapshotDto.Project = projectJson;
                            snapshotDto.Remark = Remark;
                            snapshotDto.Version = settings.FsVersion;
                            snapshotDto.Devices = new List<ServerSecurityVerifyDto>();

                            foreach (var boxInfo in Boxes.Where(item => item.IsSelected && item.Box.HmiProductId == targetPID))
                            {
                                var device = new ServerSecurityVerifyDto();
                                device.SerialNumber = boxInfo.Box.SerialNumber;
                                // Only devices with HmiVerify get a hex-encoded password; the
                                // others are sent with just their serial number.
                                if (boxInfo.Box.HmiVerify)
                                {
                                    device.Password = ToHexString(boxInfo.Password);
                                }
                                snapshotDto.Devices.Add(device);
                            }

                            await DownloadSnapshotAsync(snapshotDto);
                        }

                        try
                        {
                            // A failure to remove the backup is ignored here, because the next ID
                            // or run deletes and rebuilds the folder before copying.
                            Directory.Delete(backupFolder, true);
                        }
                        catch (Exception)
                        {
                        }
                        IsDownloading = false;
                    }
                    else
                    {
                        Fs.MessageService.ShowMessage(string.Format(Fs.StringParser.Parse("${res:FPGCloudDownload_UnknowModel}"), targetFirmwareId), null);
                        return;
                    }
                }

                // The selected boxes are taken from allBoxes rather than Boxes and written to
                // recentBoxesPath once all IDs are done.
                DataContractSerializerHelper.SaveDto<IEnumerable<RecentDownloadBoxDto>>(
                    allBoxes.Where(t => t.IsSelected).Select(t => RecentDownloadBoxDto.Create(t)),
                    recentBoxesPath);

                // The serial numbers are joined with a trailing comma, for example "A1,B2,", and
                // the next line keeps each box whose serial number occurs within that string.
                string serialNumbers = allBoxes.Where(t => t.IsSelected)
                    .Aggregate(string.Empty, (current, t) => current + t.Box.SerialNumber + ",");

                allBoxesView = allBoxes.Where(item => serialNumbers.Contains(item.Box.SerialNumber));
                RecentBoxes = allBoxesView;

                // The finished text and isInitialized are set only when nothing flagged a failure
                // during the loop.
                if (!IsDownloadFailed)
                {
                    ProgressBarContent = Fs.StringParser.Parse("${res:CloudDownLoad_TransferFinished}");
                    isInitialized = true;
                }
                //强制关闭
                if (DownloadSettingsInfo.IsAutoClose)
                {
                    TryClose(new bool?(true));
                }
            }
            catch (Exception)
            {
                // Every exception ends up here, including failed int.Parse calls, file copies and
                // the awaited calls. When isInitialized is true, the last run finished, so the
                // first failure after a success shows the retry message and clears the flag; later
                // failures show the repeated-failure message instead.
                IsDownloading = false;
                if (isInitialized)
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.clondDown.Cloud.download.failed.Please.try.again}"), null);
                    isInitialized = false;
                }
                else
                {
                    Fs.MessageService.ShowMessage(Fs.StringParser.Parse("${res:FenviDor.clondDown.The.cloud.download.has.failed.continuously.Please}"), null);
                }
            }
        }

        #endregion
    }
}
