/*
 * Downloads an unpacked FPG firmware package to the selected cloud HMI boxes. DownloadFpg unpacks
 * the package into a folder under the document directory and walks the distinct HMI product IDs of
 * the checked items. For each ID it validates model, cloud support, Flink, OEM, CPU series and
 * password, copies the matching firmware and Setup files into the build folder, and snapshots that
 * folder into Bin_Backup. After an MD5 check passes, it sends the snapshot with per-device
 * credentials. Afterwards it removes the temp folder, remembers the selected boxes as recent, and
 * reports the outcome through ProgressBarContent.
 */
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows;
using ContinuousLinq;
using System.Collections.Generic;
using Caliburn.Micro;
using System;
using System.Xml.Linq;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;
using FenviDor.Utility;
using Torvoto.Core;
using FenviDor.Hmi.Models;
using ICSharpCode.SharpDevelop;
using Newtonsoft.Json;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {
        /// <summary>
        /// Because this is async void, exceptions cannot reach a caller. The surrounding try turns
        /// any failure, including one after an await, into the generic network-malfunction message.
        /// </summary>
        private async void DownloadFpg()
        {
            try
            {
                // With no package path or no checked items, the method returns silently and no
                // message is shown.
                if (string.IsNullOrEmpty(FPGPath) || CheckedItems.Count <= 0)
                    return;
                var maxStructTag = FsProjectService.CurrentProject.HMIInfo.HMIConfig.MaxStructTag;
                // The total tag count is checked against the project's MaxStructTag setting. With
                // MaxStructTag 1000, any total above 1024 is refused; with 3000, any total above
                // 3024. For other MaxStructTag values neither check applies.
                if (fpgInfo.VariableTagCountTotle > 1024 && maxStructTag == 1000)
                {
                    SD.MessageService.ShowMessage(SD.StringParser.Parse("${res:CloudDownLoad_HMI_TagCount_Limit}"), null);
                    return;
                }

                if (fpgInfo.VariableTagCountTotle > 3024 && maxStructTag == 3000)
                {
                    SD.MessageService.ShowMessage(SD.StringParser.Parse("${res:CloudDownLoad_HMI_TagCount_Limit}"), null);
                    return;
                }

                // subFpg records whether the package contains sub-FPGs. It later decides which Bin
                // subdirectory is used for a merged project.
                var subFpg = false;
                if (fpgInfo != null && fpgInfo.SubFpgInfos.Count() > 0)
                {
                    subFpg = true;
                }

                // tempPath is the document directory plus the package file name without its
                // extension. A package at C:\x\demo.fpg unpacks to <DocumentDirectory>\demo. Any
                // leftover folder from an earlier run is deleted first so stale files cannot mix
                // in.
                string tempPath = Path.Combine((string)PathManager.DocumentDirectory, Path.GetFileNameWithoutExtension(FPGPath));
                if (Directory.Exists(tempPath))
                {
                    Directory.Delete(tempPath, true);
                }
                // The command line passes "x", the quoted package path, the quoted output folder
                // via -o and -y. Paths are quoted so spaces in them survive.
                string uncompressPath = string.Format("x \"{0}\" -o\"{1}\" -y", FPGPath, tempPath);
                using (Process p = new Process())
                {
                    p.StartInfo.FileName = defaultConfigName;
                    p.StartInfo.Arguments = uncompressPath;
                    p.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    p.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                    p.Start();
                    // The method blocks until the external tool exits. Every later step reads
                    // files from tempPath, so they depend on the extraction being complete.
                    p.WaitForExit();
                }

                // hwindex.cfg from the unpacked package lists one HWID element per hardware model.
                // These are matched below against each device product ID.
                var cfgXml = XElement.Load(Path.Combine(tempPath, "hwindex.cfg"));
                var cfgs = cfgXml.Elements("HWID");

                // IsDownloadFailed is cleared before any device group is processed. It is read
                // after the loop to choose between the failed and finished messages.
                this.IsDownloadFailed = false;
                // Checked items are grouped by HMI product ID. Each distinct ID goes through
                // validation and download once, so several boxes of the same model share one
                // snapshot.
                foreach (int hmiPID in CheckedItems.Select(item => item.Box.HmiProductId).Distinct().ToList())
                {
                    HwIndexConfig cfg = new HwIndexConfig();
                    int valueFlagEnum = 0;
                    int hwid = 0;
                    string hmiHardWareIndexName = "";
                    // The first HWID entry whose ID equals the product ID supplies the OEM flag,
                    // the CPU type and the display name. If none matches, cfg stays a freshly
                    // constructed HwIndexConfig and the flag and hwid stay 0. A non-numeric OEMID
                    // or CPUType throws into the outer catch.
                    foreach (var item in cfgs)
                    {
                        if (HwIndexConfig.GetId(item) != hmiPID)
                        {
                            continue;
                        }
                        cfg = HwIndexConfig.Load(item);
                        if (cfg.OEMID != null)
                        {
                            valueFlagEnum = int.Parse(cfg.OEMID);
                        }
                        hwid = int.Parse(cfg.CPUType);
                        hmiHardWareIndexName = cfg.Name;
                        break;
                    }

                    var hmiTypeElement = cachedConfig.Elements("HMITypes").Elements("HMIType").FirstOrDefault(MatchesCurrentPid);

                    // For any FPG whose PID is not 2300, the matched HMI type must have
                    // IsSupportCloud equal to "1" and the FPG must have EnableFlink set. Otherwise
                    // a message chosen by OemName and IsBrandType is shown and the whole download
                    // stops.
                    if (fpgInfo.PID != 2300)
                    {
                        bool isSupportCloud = false;
                        // A missing IsSupportCloud attribute counts as not supported.
                        if (hmiTypeElement.Attribute("IsSupportCloud") != null)
                        {
                            isSupportCloud = hmiTypeElement.Attribute("IsSupportCloud").Value == "1";
                        }
                        if (!isSupportCloud)
                        {
                            if (FenviDor.Services.Fs.ProductInformation.OemName == "305")
                            {
                                SD.MessageService.ShowMessage(SD.StringParser.Parse("${res:CloudDownload_FpgModelError_Fway}"), SD.StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
                            }
                            else if (FenviDor.Services.Fs.ProductInformation.OemName == "306" && FenviDor.Services.Fs.ProductInformation.IsBrandType)
                            {
                                SD.MessageService.ShowMessage(SD.StringParser.Parse("${res:CloudDownload_FpgModelError_Fway}"), SD.StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
                            }
                            else
                            {
                                SD.MessageService.ShowMessage(SD.StringParser.Parse("${res:CloudDownload_FpgModelError}"), SD.StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
                            }

                            return;
                        }

                        if (!fpgInfo.EnableFlink)
                        {
                            if (FenviDor.Services.Fs.ProductInformation.OemName == "305")
                            {
                                SD.MessageService.ShowMessage(SD.StringParser.Parse("${res:CloudDownload_FpgFwayError}"), SD.StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
                            }
                            else if (FenviDor.Services.Fs.ProductInformation.OemName == "306" && FenviDor.Services.Fs.ProductInformation.IsBrandType)
                            {
                                SD.MessageService.ShowMessage(SD.StringParser.Parse("${res:CloudDownload_FpgFwayError}"), SD.StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
                            }
                            else
                            {
                                SD.MessageService.ShowMessage(SD.StringParser.Parse("${res:CloudDownload_FpgFlinkError}"), SD.StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
                            }
                            return;
                        }
                    }

                    // These defaults describe the main FPG and its plain "Bin" output folder. They
                    // are overridden below when a sub-FPG matches the device instead.
                    var fpgPid = fpgInfo.PID;
                    var fpgHardWareIndexName = fpgInfo.HwindexConfig.Name;
                    var fpgCpuType = int.Parse(fpgInfo.HwindexConfig.CPUType);
                    var tmpCpuTag = "Bin";
                    var isBgr = fpgInfo.ReverseColor;
                    //合并项目FPG
                    if (fpgPid != hmiPID && this.fpgInfo.SubFpgInfos != null && this.fpgInfo.SubFpgInfos.Count() > 0)
                    {
                        for (int index = 0; index < this.fpgInfo.SubFpgInfos.Count(); index++)
                        {
                            var subFpgInfo = this.fpgInfo.SubFpgInfos[index];
                            if (subFpgInfo.PID != hmiPID)
                            {
                                continue;
                            }

                            fpgPid = hmiPID;
                            fpgHardWareIndexName = subFpgInfo.HwindexConfig.Name;
                            // An empty CPU type in the sub-FPG becomes 0 instead of being parsed.
                            fpgCpuType = string.IsNullOrEmpty(subFpgInfo.HwindexConfig.CPUType) ? 0 : int.Parse(subFpgInfo.HwindexConfig.CPUType);
                            if (FsProjectService.ProjectBuildModeId == 0 || subFpg)
                            {
                                // The Bin subdirectory comes from the sub-FPG's position in
                                // SubFpgInfos. The output folder therefore depends on list order,
                                // not on the PID.
                                tmpCpuTag = PathUtilities.PathProvider.GetBinSubdirectory(index);
                            }
                            isBgr = subFpgInfo.ReverseColor;
                            break;
                        }
                    }
                    // sourceDir is the build output folder inside tempPath that receives the
                    // firmware files. It is also the folder later copied to Bin_Backup.
                    string sourceDir = Path.Combine((string)PathManager.DocumentDirectory, Path.GetFileNameWithoutExtension(FPGPath), tmpCpuTag);
                    // Each firmware part named in the matched HWID entry is copied into sourceDir
                    // under a fixed name, overwriting any existing file. Parts left null are
                    // skipped. A named but missing file stops the whole method, so remaining
                    // product IDs are not processed and tempPath is not removed.
                    if (cfg.Fcs != null)
                    {
                        String fcs = Path.Combine(tempPath, cfg.Fcs);
                        if (File.Exists(fcs))
                        {
                            File.Copy(fcs, Path.Combine(sourceDir, "fcs"), true);
                        }
                        else
                        {
                            SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "fcs"), null);
                            return;
                        }
                    }

                    if (cfg.Fds != null)
                    {
                        String fds = Path.Combine(tempPath, cfg.Fds);
                        if (File.Exists(fds))
                        {
                            File.Copy(fds, Path.Combine(sourceDir, "fds"), true);
                        }
                        else
                        {
                            SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "fds"), null);
                            return;
                        }
                    }
                    if (cfg.Fgui != null)
                    {
                        String fgui = Path.Combine(tempPath, cfg.Fgui);
                        if (File.Exists(fgui))
                        {
                            File.Copy(fgui, Path.Combine(sourceDir, "fgui"), true);
                        }
                        else
                        {
                            SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "fgui"), null);
                            return;
                        }
                    }
                    if (cfg.Floader != null)
                    {
                        String floader = Path.Combine(tempPath, cfg.Floader);
                        if (File.Exists(floader))
                        {
                            File.Copy(floader, Path.Combine(sourceDir, "floader"), true);
                        }
                        else
                        {
                            SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "floader"), null);
                            return;
                        }
                    }
                    if (cfg.Fupg != null)
                    {
                        String fupg = Path.Combine(tempPath, cfg.Fupg);
                        if (File.Exists(fupg))
                        {
                            File.Copy(fupg, Path.Combine(sourceDir, "fupg"),true);
                        }
                        else
                        {
                            SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "fupg"), null);
                            return;
                        }
                    }
                    if (cfg.Fble != null)
                    {
                        String fble = Path.Combine(tempPath, cfg.Fble);
                        if (File.Exists(fble))
                        {
                            File.Copy(fble, Path.Combine(sourceDir, "fble"), true);
                        }
                        else
                        {
                            SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "fble"), null);
                            return;
                        }
                    }
                    if (cfg.Realfplayerdemo != null)
                    {
                        String realfplayerdemo = Path.Combine(tempPath, cfg.Realfplayerdemo);
                        if (File.Exists(realfplayerdemo))
                        {
                            File.Copy(realfplayerdemo, Path.Combine(sourceDir, "realfplayerdemo"),true);
                        }
                        else
                        {
                            SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "realfplayerdemo"), null);
                            return;
                        }
                    }

                    // The Setup folder name is built from the HMI type's display size. For 800x480
                    // the name is Setup800_480. With 24 color bits the file used is
                    // Setup\Setup800_480_24\Setup; with 16 bits it is ..._BGR when colors are
                    // reversed, or the plain name otherwise. Any other bit depth reads Setup\Setup
                    // directly.
                    var displayX = int.Parse(hmiTypeElement.Attribute("DisplaySizeX").Value);
                    var displayY = int.Parse(hmiTypeElement.Attribute("DisplaySizeY").Value);
                    var displayBits = fpgInfo.ColorBits;
                    var newHmiSetupName = string.Concat("Setup", displayX.ToString(), "_", displayY.ToString());
                    var setupConfigFilePath = Path.Combine(tempPath, "Setup");
                    var setupDir = setupConfigFilePath;
                    if (displayBits == 24)
                    {
                        setupDir = Path.Combine(setupConfigFilePath, newHmiSetupName + "_24");
                    }
                    else if (displayBits == 16)
                    {
                        if (isBgr)
                        {
                            setupDir = Path.Combine(setupConfigFilePath, newHmiSetupName + "_BGR");
                        }
                        else
                        {
                            setupDir = Path.Combine(setupConfigFilePath, newHmiSetupName);
                        }
                    }
                    var setupFile = Path.Combine(setupDir, "Setup");

                    // The chosen Setup file is required. If it is missing, the download stops like
                    // a missing firmware part.
                    if (File.Exists(setupFile))
                    {
                        File.Copy(setupFile, Path.Combine(sourceDir, "Setup"), true);
                    }
                    else
                    {
                        SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:CloudDownload_FirmwareNotFound}"), "Setup"), null);
                        return;
                    }
                    // valueFlagEnum is the OEM ID from the device's HWID entry. A nonzero value
                    // must equal the FPG's OEMID. A zero value accepts an FPG OEMID of 0, 305 or
                    // 306. For example, 12/12 and 0/305 pass, while 12/0 and 0/7 show the
                    // unknown-model message and stop.
                    if ((valueFlagEnum == 0 || valueFlagEnum != fpgInfo.OEMID) && (valueFlagEnum != 0 || fpgInfo.OEMID != 0) &&
                        (valueFlagEnum != 0 || fpgInfo.OEMID != 306 && fpgInfo.OEMID != 305))
                    {
                        SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:FPGCloudDownload_UnknowModel}"), hmiHardWareIndexName), null);
                        return;
                    }

                    // A CPU type mismatch between device and FPG does not stop the download
                    // outright. It asks an OK/Cancel question with Cancel as the default, and any
                    // answer but OK stops. Empty hardware names are replaced by the numeric PID in
                    // the text.
                    if (hwid != fpgCpuType && Torvoto.Presentation.Services.MessageService.Show(string.Format(SD.StringParser.Parse("${res:FPGCloudDownload_SeriesUnmatch}"),
                             string.IsNullOrEmpty(hmiHardWareIndexName) ? hmiPID.ToString() : hmiHardWareIndexName, string.IsNullOrEmpty(fpgHardWareIndexName) ? fpgPid.ToString() : fpgHardWareIndexName), SD.StringParser.Parse("${res:FenviDor.HMI.HMISetting.SwitchWarning}"), MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question, MessageBoxResult.Cancel, false) != MessageBoxResult.OK)
                    {
                        return;
                    }

                    if (fpgInfo.EnableDevPassword)
                    {
                        var verifyPassword = new VerifyPasswordViewModel(fpgInfo.DevPassword);
                        // ShowDialog returns a nullable bool, and only an explicit false cancels.
                        // A null result lets the download continue.
                        if (Torvoto.Infrastructure.IoC.Resolve<IWindowManager>().ShowDialog(verifyPassword, null, null) == false)
                        {
                            return;
                        }
                    }

                    string hwidPath = Path.Combine(tempPath, "hwindex.cfg");
                    // hwindex.cfg is copied into the output folder when present, so the device
                    // receives the hardware index with the firmware.
                    if (File.Exists(hwidPath))
                    {
                        File.Copy(hwidPath, Path.Combine(sourceDir, "hwindex.cfg"), true);
                    }
                    // Sources are collected only for boxes with the current product ID, and this
                    // is awaited before the progress UI turns on.
                    await CollectSourceAsync(Boxes.Where(item => item.Box.HmiProductId == hmiPID));
                    IsDownloading = true;
                    ProgressBarContent = SD.StringParser.Parse("${res:CloudDownLoad_Backup}");
                    if (Directory.Exists(Path.Combine(tempPath, "Bin_Backup")))
                    {
                        // A Bin_Backup folder that cannot be deleted only triggers a request to
                        // delete it by hand. The copy below still runs into the existing folder.
                        try
                        {
                            Directory.Delete(Path.Combine(tempPath, "Bin_Backup"), true);
                        }
                        catch (Exception)
                        {
                            SD.MessageService.ShowMessage(string.Format(SD.StringParser.Parse("${res:CloudDownLoad_ManualDeleteFolder}"), Path.Combine(tempPath, "Bin_Backup")), null);
                        }
                    }
                    // Bin_Backup is a copy of the output folder for this device group. The
                    // snapshot's folder tree is built from this copy.
                    Torvoto.FileHelper.CopyDirectory(Path.Combine(tempPath, tmpCpuTag), Path.Combine(tempPath, "Bin_Backup"));

                    ProgressBarContent = SD.StringParser.Parse("${res:CloudDownLoad_Checking}");
                    // The snapshot holds download settings, project name, build time, remark,
                    // folder descriptor and FS version. It is serialized to JSON and sent as the
                    // Project field of the server DTO.
                    var snapshot = new ProjectSnapshotModel
                    {
                        DownloadSettings = DownloadSettingsInfo.SaveTo(),
                        ProjectName = hmiProject.ProjectInformation.Name,
                        BuildTime = BuildTime,
                        Description = Remark,
                        DescriptorModel = BuildFolderTree("Bin_Backup", Path.Combine(tempPath, "Bin_Backup")),
                        FsVersion = FsVersion
                    };

                    var snapshotJson = JsonConvert.SerializeObject(snapshot);
                    var fileList = await LoadMd5ListAsync();
                    // The MD5 list is loaded and verified before anything is sent. If verification
                    // fails, settings are not saved and nothing is sent for this group, but the
                    // loop continues with the next product ID.
                    if (await VerifyMd5ListAsync(fileList))
                    {
                        DownloadSettingsInfo.Save();
                        var snapshotDto = new ServerDownloadSnapshotDto
                        {
                            BuildId = snapshot.DownloadSettings.BuildRevision.ToString(),
                            Project = snapshotJson,
                            Remark = Remark,
                            Version = snapshot.FsVersion,
                            Devices = new List<ServerSecurityVerifyDto>()
                        };

                        // One device entry is added per box with this product ID. It covers all
                        // such boxes in Boxes, not only the checked ones. A password, as a hex
                        // string, is attached only when the box requires HMI verification.
                        foreach (var boxItem in ((IEnumerable<OptionalBoxInfo>)this.Boxes).Where(box => box.Box.HmiProductId == hmiPID))
                        {
                            var verify = new ServerSecurityVerifyDto
                            {
                                SerialNumber = boxItem.Box.SerialNumber
                            };
                            if (boxItem.Box.HmiVerify)
                            {
                                verify.Password = ToHexString(boxItem.Password);
                            }

                            snapshotDto.Devices.Add(verify);
                        }
                        await DownloadSnapshotAsync(snapshotDto);
                    }
                    // Bin_Backup is removed after each group, with errors ignored. The next
                    // group's copy then starts clean whenever the delete succeeds.
                    try
                    {
                        Directory.Delete(Path.Combine(tempPath, "Bin_Backup"), true);
                    }
                    catch (Exception)
                    {
                    }
                    IsDownloading = false;
                }
                // This cleanup runs only after every product ID completes. Any early return above
                // leaves the unpacked folder in place until the next run deletes it at the start.
                if (Directory.Exists(tempPath))
                {
                    Directory.Delete(tempPath, true);
                }

                // The currently selected boxes are saved to recentBoxesPath as the recent-download
                // list.
                DataContractSerializerHelper.SaveDto<IEnumerable<RecentDownloadBoxDto>>(((IEnumerable<OptionalBoxInfo>)this.allBoxes.Where(t => t.IsSelected)).Select(t => RecentDownloadBoxDto.Create(t)), recentBoxesPath);
                // The selected serial numbers are joined with a leading comma, e.g. ",A1,B2".
                // Boxes whose serial appears in that string become the recent view.
                string serialNumbers = this.allBoxes.Where(t => t.IsSelected).Aggregate(string.Empty, (acc, b) => acc + "," + b.Box.SerialNumber);
                this.allBoxesView = this.allBoxes.Where(item => serialNumbers.Contains(item.Box.SerialNumber));
                this.RecentBoxes = this.allBoxesView;
                // IsDownloadFailed chooses the final status text for the whole run rather than per
                // group.
                if (IsDownloadFailed)
                {
                    ProgressBarContent = SD.StringParser.Parse("${res:CloudDownLoad_TransferFailed}");
                }
                else
                {
                    ProgressBarContent = SD.StringParser.Parse("${res:CloudDownLoad_TransferFinished}");
                }
                // With auto-close enabled, the screen closes after a run that reached this point,
                // whether it failed or finished.
                if (DownloadSettingsInfo.IsAutoClose)
                {
                    TryClose(true);
                }
            }
            catch (System.Exception)
            {
                // Any exception in the method ends here. The progress flag is reset and the
                // generic retry message is shown, while tempPath and Bin_Backup are left as they
                // were.
                IsDownloading = false;
                SD.MessageService.ShowMessage(SD.StringParser.Parse("${res:FenviDor.Network.malfunction.please.try.again.later}"), null);
            }
        }
    }
}
