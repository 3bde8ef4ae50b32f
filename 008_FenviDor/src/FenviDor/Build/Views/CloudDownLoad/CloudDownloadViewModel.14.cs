/*
 * Runs a cloud download of a packaged project to the boxes checked in the window. It checks tag
 * limits, clears a temporary folder and extracts the package into it with an external process. For
 * each distinct product id among the checked boxes, it reads that id's hardware entry from
 * hwindex.cfg and checks cloud support and model and series compatibility. It then copies firmware
 * and Setup files into a target folder, backs that folder up, builds a JSON snapshot, checks MD5s
 * against the server and sends the snapshot. Afterwards it removes the temporary folder, stores
 * the selected boxes as recent ones, updates the progress text and may close the window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using System.Windows;
using System.Windows.Threading;

using Caliburn.Micro;
using ContinuousLinq;
using FenviDor.Project;

using FenviDor.Hmi;

using FenviDor.HMIWizard.Configurations;
using FenviDor.Utility;
using System.IO;
using Torvoto.Obdetor.Commons;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using FenviDor.Hmi.FBox;
using FenviDor.Hmi.Models;

namespace FenviDor.Build.Views.CloudDownLoad
{
    #region CloudDownloadViewModel

    /// <summary>
    /// cloud_download窗口ViewModel类
    /// </summary>
    public sealed partial class CloudDownloadViewModel : Screen
    {
        #region 静态变量定义
        /// <summary>
        /// 7z.exe解压缩LZMA的参数
        /// 注： "x \"{0}\" -o\"{1}\" -y"
        /// </summary>
        private const string ArgumentsWith7Z = "x \"{0}\" -o\"{1}\" -y";
        #endregion

        /// <summary>
        /// 下载到箱体上
        /// </summary>
        private async void Download()
        {
            // Every failure, including those from the awaited calls below, lands in the catch at
            // the end. An async void method has no task a caller could observe, so an exception
            // left to escape here would not reach the caller.
            try
            {
                // Without a package path or at least one checked item the method does nothing and
                // shows no message.
                if (!string.IsNullOrWhiteSpace(FPGPath) && CheckedItems.Count > 0)
                {
                    var main = FsProjectService.CurrentProject.ProjectHmiInfo.HmiConfig4.MaxStructTag;
                    // The total variable tag count is checked against the project's MaxStructTag
                    // setting. With 1000, more than 1024 tags is refused; with 3000, more than
                    // 3024 is refused; any other setting skips both checks. For example, 2000 tags
                    // passes with 3000 but is refused with 1000.
                    if (fpgInfo.VariableTagCountTotal > 1024 && main == 1000)
                    {
                        TorvotoMessageBox.Show(Langs.Lang("${res:CloudDownLoad_HMI_TagCount_Limit}"));
                        return;
                    }
                    if (fpgInfo.VariableTagCountTotal > 3024 && main == 3000)
                    {
                        TorvotoMessageBox.Show(Langs.Lang("${res:CloudDownLoad_HMI_TagCount_Limit}"));
                        return;
                    }

                    #region 下载选项
                    // This becomes true as soon as the package carries at least one sub package.
                    // It is used later to choose the index-named folder for a sub package.
                    bool isSubWithOut128 = false;
                    if (fpgInfo != null && fpgInfo.SubFpgInfos != null && fpgInfo.SubFpgInfos.Length > 0)
                    {
                        isSubWithOut128 = true;
                    }
                    #endregion
                    // Destination directory--DownLoad
                    string extractDirectory = Path.Combine(AppConfig.TempFolder, Path.GetFileNameWithoutExtension(FPGPath));
                    // 检测临时目录是否存在，存在则删除
                    if (Directory.Exists(extractDirectory))
                    {
                        // Deleting an existing extract folder first keeps files from an earlier
                        // run from mixing with the new extraction.
                        Directory.Delete(extractDirectory, true);
                    }

                    // 使用7z.exe解压缩项目包
                    string arguments = string.Format(ArgumentsWith7Z, FPGPath, extractDirectory);
                    // The arguments use 7-Zip's extract syntax: extract FPGPath into
                    // extractDirectory and answer yes to prompts. WaitForExit blocks until
                    // extraction ends. The exit code is not read; if no hwindex.cfg is produced,
                    // the load below throws into the outer catch.
                    using (var process = new Process())
                    {
                        process.StartInfo.FileName = defaultDownloadPath;
                        process.StartInfo.Arguments = arguments;
                        process.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                        process.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                        process.Start();
                        process.WaitForExit();
                    }

                    // hwindex.cfg indexes the package. Its HWID elements are searched once for
                    // each product id in the loop.
                    XElement hwIndex = XElement.Load(Path.Combine(extractDirectory, "hwindex.cfg"));
                    IEnumerable<XElement> hwIds = hwIndex.Elements("HWID");
                    // Reset before the loop and read only at the end to pick the finished or
                    // failed progress text.
                    IsDownloadFailed = false;
                    // Distinct makes each product id run once, however many boxes share it. For
                    // example, checked boxes with ids 5, 5 and 7 give two passes, for 5 and 7.
                    List<int> hmiPids = CheckedItems.Select(t => t.Box.HmiProductId).Distinct().ToList();

                    foreach (int hmiPID in hmiPids)
                    {
                        // If no HWID matches, config keeps its defaults and the current type, CPU
                        // number and version stay 0, 0 and empty. Those values then feed the model
                        // and series checks further down.
                        HwIndexConfig config = new HwIndexConfig();
                        int currentHmiTypeValue = 0;
                        int currentFPGANo = 0;
                        string currentHmiVersion = "";
                        foreach (var element in hwIds)
                        {
                            // The first HWID whose id equals the product id wins; the break stops
                            // the search.
                            if (HwIndexConfig.GetId(element) != hmiPID)
                            {
                                continue;
                            }
                            config = HwIndexConfig.FromXml(element);
                            if (config.OemId != null)
                            {
                                // int.Parse throws on a non-numeric OemId or CpuType, and the
                                // download ends in the outer catch.
                                currentHmiTypeValue = int.Parse(config.OemId);
                            }
                            currentFPGANo = int.Parse(config.CpuType);
                            currentHmiVersion = config.Name;
                            break;
                        }

                        // This lookup does not use hmiPID, so every pass gets the same HMIType
                        // entry. It supplies the cloud support flag and the display size.
                        XElement xelement = cachedConfigDocument.Elements("HMITypes").Elements("HMIType").FirstOrDefault(MatchesCurrentProject);

                        // Packages with FpgPid 2300 skip both the cloud support check and the
                        // Flink check.
                        if (fpgInfo.FpgPid != 2300)
                        {
                            bool isSupportCloud = false;
                            if (xelement.Element("IsSupportCloud") != null)
                            {
                                // Only the exact text "1" counts as support; a missing element
                                // also means not supported.
                                isSupportCloud = xelement.Element("IsSupportCloud").Value == "1";
                            }
                            if (!isSupportCloud)
                            {
                                // The OEM name and brand flag only choose the message key: 305,
                                // and 306 with IsBrandType, share one text. Returning here ends
                                // the whole download and leaves the remaining product ids and the
                                // extract folder untouched.
                                if (ProductInformation.Current.OemName == "305")
                                    TorvotoMessageBox.Show(
                                      Langs.Lang("${res:CloudDownload_FpgModelError_Fway}"),
                                      Langs.Lang("${res:FileBrowser.View.VectorFont.Hint}"));
                                else if (ProductInformation.Current.OemName == "306" && ProductInformation.IsBrandType)
                                    TorvotoMessageBox.Show(
                                      Langs.Lang("${res:CloudDownload_FpgModelError_Fway}"),
                                      Langs.Lang("${res:FileBrowser.View.VectorFont.Hint}"));
                                else
                                {
                                    TorvotoMessageBox.Show(
                                     Langs.Lang("${res:CloudDownload_FpgModelError}"),
                                     Langs.Lang("${res:FileBrowser.View.VectorFont.Hint}"));
                                }
                                return;
                            }
                            // A package without Flink is refused in the same way, with the same
                            // OEM-based choice of message.
                            if (!fpgInfo.EnableFlink)
                            {
                                if (ProductInformation.Current.OemName == "305")
                                    TorvotoMessageBox.Show(
                                        Langs.Lang("${res:CloudDownload_FpgFwayError}"),
                                        Langs.Lang("${res:FileBrowser.View.VectorFont.Hint}"));
                                else if (ProductInformation.Current.OemName == "306" && ProductInformation.IsBrandType)
                                    TorvotoMessageBox.Show(
                                        Langs.Lang("${res:CloudDownload_FpgFwayError}"),
                                        Langs.Lang("${res:FileBrowser.View.VectorFont.Hint}"));
                                else
                                {
                                    TorvotoMessageBox.Show(
                                        Langs.Lang("${res:CloudDownload_FpgFlinkError}"),
                                        Langs.Lang("${res:FileBrowser.View.VectorFont.Hint}"));
                                }
                                return;
                            }
                        }

                        // These defaults come from the main package and are replaced when a sub
                        // package matches the product id.
                        int newFpgPid = fpgInfo.FpgPid;
                        string newHmiVersion = fpgInfo.HwIndexConfig.Name;
                        int newFPGAType = int.Parse(fpgInfo.HwIndexConfig.CpuType);
                        string subfix = "Bin";

                        // 逻辑修改：取消FPG图库的区分，默认只会是Bin文件夹进行下载;
                        bool isLvgl = fpgInfo.ReverseColor;
                        // Example: main FpgPid 10, sub packages 20 and 30, hmiPID 30. Then i is 1,
                        // the id, version and CPU type come from sub package 1, and files go to
                        // folder "1".
                        if (newFpgPid != hmiPID && fpgInfo.SubFpgInfos != null &&
                            fpgInfo.SubFpgInfos.Length > 0)
                        {
                            for (int i = 0; i < fpgInfo.SubFpgInfos.Length; i++)
                            {
                                if (fpgInfo.SubFpgInfos[i].FpgPid == hmiPID)
                                {
                                    newFpgPid = hmiPID;
                                    newHmiVersion = fpgInfo.SubFpgInfos[i].HwIndexConfig.Name;
                                    // An empty CpuType on a sub package gives type 0 instead of
                                    // throwing.
                                    newFPGAType = string.IsNullOrWhiteSpace(fpgInfo.SubFpgInfos[i].HwIndexConfig.CpuType) ? 0 : int.Parse(fpgInfo.SubFpgInfos[i].HwIndexConfig.CpuType);
                                    // Inside this branch SubFpgInfos is non-empty, so
                                    // isSubWithOut128 is true and subfix always becomes the index.
                                    if (FenviDor.Project.FsProjectService.ProjectBuildModeId == 0 || isSubWithOut128)
                                    {
                                        subfix = i.ToString();
                                    }
                                    // The sub package's ReverseColor replaces the main one when
                                    // choosing the Setup variant below.
                                    isLvgl = fpgInfo.SubFpgInfos[i].ReverseColor;
                                    break;
                                }
                            }
                        }

                        // Firmware is copied into the extracted "Bin" folder or the sub package's
                        // index folder under fixed lower-case names, overwriting any copy already
                        // there.
                        var destFpgaFile = Path.Combine(extractDirectory, subfix);

                        // This pattern repeats for each firmware entry down to realfplayerdemo. A
                        // null entry is not part of this hardware and is skipped; a named file
                        // missing from the package stops the download with that name in the
                        // message.
                        if (config.Fcs != null)
                        {
                            string sourcePath = Path.Combine(extractDirectory, config.Fcs);
                            if (File.Exists(sourcePath))
                            {
                                File.Copy(sourcePath, Path.Combine(destFpgaFile, "fcs"), true);
                            }
                            else
                            {
                                TorvotoMessageBox.Show(
                                    string.Format(Langs.Lang("${res:CloudDownload_FirmwareNotFound}"), "fcs"));
                                return;
                            }
                        }

                        if (config.Fds != null)
                        {
                            string sourcePath = Path.Combine(extractDirectory, config.Fds);
                            if (File.Exists(sourcePath))
                            {
                                File.Copy(sourcePath, Path.Combine(destFpgaFile, "fds"), true);
                            }
                            else
                            {
                                TorvotoMessageBox.Show(
                                    string.Format(Langs.Lang("${res:CloudDownload_FirmwareNotFound}"), "fds"));
                                return;
                            }
                        }

                        if (config.Fgui != null)
                        {
                            string sourcePath = Path.Combine(extractDirectory, config.Fgui);
                            if (File.Exists(sourcePath))
                            {
                                File.Copy(sourcePath, Path.Combine(destFpgaFile, "fgui"), true);
                            }
                            else
                            {
                                TorvotoMessageBox.Show(
                                    string.Format(Langs.Lang("${res:CloudDownload_FirmwareNotFound}"), "fgui"));
                                return;
                            }
                        }

                        if (config.Floader != null)
                        {
                            string sourcePath = Path.Combine(extractDirectory, config.Floader);
                            if (File.Exists(sourcePath))
                            {
                                File.Copy(sourcePath, Path.Combine(destFpgaFile, "floader"), true);
                            }
                            else
                            {
                                TorvotoMessageBox.Show(
                                    string.Format(Langs.Lang("${res:CloudDownload_FirmwareNotFound}"),
                                    "floader"));
                                return;
                            }
                        }
                        if (config.Fupg != null)
                        {
                            string sourcePath = Path.Combine(extractDirectory, config.Fupg);
                            if (File.Exists(sourcePath))
                            {
                                File.Copy(sourcePath, Path.Combine(destFpgaFile, "fupg"), true);
                            }
                            else
                            {
                                TorvotoMessageBox.Show(
                                    string.Format(Langs.Lang("${res:CloudDownload_FirmwareNotFound}"),
                                    "fupg"));
                                return;
                            }
                        }
                        if (config.Fble != null)
                        {
                            string sourcePath = Path.Combine(extractDirectory, config.Fble);
                            if (File.Exists(sourcePath))
                            {
                                File.Copy(sourcePath, Path.Combine(destFpgaFile, "fble"), true);
                            }
                            else
                            {
                                TorvotoMessageBox.Show(
                                    string.Format(Langs.Lang("${res:CloudDownload_FirmwareNotFound}"),
                                    "fble"));
                                return;
                            }
                        }

                        if (config.RealFPlayerDemo != null)
                        {
                            string sourcePath = Path.Combine(extractDirectory, config.RealFPlayerDemo);
                            if (File.Exists(sourcePath))
                            {
                                File.Copy(sourcePath, Path.Combine(destFpgaFile, "realfplayerdemo"), true);
                            }
                            else
                            {
                                TorvotoMessageBox.Show(
                                    string.Format(Langs.Lang("${res:CloudDownload_FirmwareNotFound}"), "realfplayerdemo"));
                                return;
                            }
                        }

                        // DisplaySizeX and DisplaySizeY must exist and be numeric in the HMIType
                        // entry; otherwise this throws into the outer catch.
                        int x = int.Parse(xelement.Element("DisplaySizeX").Value);
                        int y = int.Parse(xelement.Element("DisplaySizeY").Value);
                        // Setup307_272_BGR
                        int array = fpgInfo.ColorBits;
                        // Example: a 480 by 272 display with 24 colour bits uses
                        // Setup/Setup480_272_24. With 16 bits it uses Setup480_272_BGR when isLvgl
                        // is set and Setup480_272 otherwise. Any other bit depth uses Setup
                        // directly under the extract folder.
                        string ssttttp = "Setup" + x + "_" + y;
                        string setupRoot = Path.Combine(extractDirectory, "Setup");
                        string ssetupFolder = setupRoot;
                        if (array == 24)
                        {
                            ssetupFolder = Path.Combine(setupRoot, ssttttp + "_24");
                        }
                        else if (array == 16)
                        {
                            if (isLvgl)
                            {
                                ssetupFolder = Path.Combine(setupRoot, ssttttp + "_BGR");
                            }
                            else
                            {
                                ssetupFolder = Path.Combine(setupRoot, ssttttp);
                            }
                        }
                        // This is the path of a file named Setup inside the chosen folder, which
                        // is why File.Exists is used.
                        string setupFolder = Path.Combine(ssetupFolder, "Setup");
                        if (File.Exists(setupFolder))
                        {
                            File.Copy(setupFolder, Path.Combine(destFpgaFile, "Setup"), true);
                        }
                        else
                        {
                            TorvotoMessageBox.Show(
                                string.Format(Langs.Lang("${res:CloudDownload_FirmwareNotFound}"), "Setup"));
                            return;
                        }
                        // Accepted cases: a nonzero current type equal to FpgOemId, or a current
                        // type of 0 with FpgOemId 0, 305 or 306. For example, 12 with 12 passes,
                        // 12 with 0 is refused, and 0 with 305 passes.
                        if ((currentHmiTypeValue == 0 || currentHmiTypeValue != fpgInfo.FpgOemId) &&
                            (currentHmiTypeValue != 0 || fpgInfo.FpgOemId != 0) &&
                            (currentHmiTypeValue != 0 || (fpgInfo.FpgOemId != 306 && fpgInfo.FpgOemId != 305)))
                        {
                            TorvotoMessageBox.Show(string.Format(Langs.Lang("${res:FPGCloudDownload_UnknowModel}"),
                                currentHmiVersion));
                            return;
                        }
                        // A CPU type mismatch needs confirmation, with Cancel preselected. Only OK
                        // continues. The message names the versions, or the product ids when a
                        // version is blank.
                        if (currentFPGANo != newFPGAType)
                        {
                            if (
                                TorvotoMessageBox.Show(
                                    string.Format(Langs.Lang("${res:FPGCloudDownload_SeriesUnmatch}"),
                                        string.IsNullOrWhiteSpace(currentHmiVersion)
                                            ? hmiPID.ToString()
                                            : currentHmiVersion,
                                        string.IsNullOrWhiteSpace(newHmiVersion)
                                            ? newFpgPid.ToString()
                                            : newHmiVersion),
                                    Langs.Lang("${res:FenviDor.HMI.HMISetting.SwitchWarning}"),
                                    MessageBoxButton.OKCancel, MessageBoxImage.Question,
                                    MessageBoxResult.Cancel, false) != MessageBoxResult.OK)
                            {
                                return;
                            }
                        }
                        // Only an explicit false result aborts; a null dialog result lets the
                        // download go on.
                        if (fpgInfo.EnableDevPassword)
                        {
                            VerifyPasswordViewModel _verifyPasswordVM = new VerifyPasswordViewModel(fpgInfo.DevPassword);
                            bool? passwordDialogResult = IoC.Resolve<IWindowManager>().ShowDialog(_verifyPasswordVM);
                            if (passwordDialogResult == false)
                            {
                                return;
                            }
                        }
                        // The package index travels with the firmware, so the target folder
                        // carries its own copy.
                        string sserialNumberFile = Path.Combine(extractDirectory, "hwindex.cfg");
                        if (File.Exists(sserialNumberFile))
                        {
                            File.Copy(sserialNumberFile, Path.Combine(destFpgaFile, "hwindex.cfg"), true);
                        }

                        // The boxes of this product id are loaded before any download state is
                        // shown.
                        await LoadBoxesAsync(Boxes.Where(item => item.Box.HmiProductId == hmiPID));

                        // IsDownloading stays true through backup, checking and transfer, and is
                        // cleared after this pass or in the catch.
                        IsDownloading = true;
                        ProgressBarContent = Langs.Lang("${res:CloudDownLoad_Backup}");
                        //先删除之前的备份
                        if (Directory.Exists(Path.Combine(extractDirectory, "Bin_Backup")))
                        {
                            try
                            {
                                // If an old backup cannot be removed, the user is asked to delete
                                // it by hand and the method carries on.
                                Directory.Delete(Path.Combine(extractDirectory, "Bin_Backup"), true);
                            }
                            catch (Exception)
                            {
                                TorvotoMessageBox.Show(string.Format(Langs.Lang("${res:CloudDownLoad_ManualDeleteFolder}"), Path.Combine(extractDirectory, "Bin_Backup")));
                            }
                        }

                        // The snapshot descriptor is built from this Bin_Backup copy, not from the
                        // target folder itself.
                        DirectoryHelper.CopyDirectory(Path.Combine(extractDirectory, subfix), Path.Combine(extractDirectory, "Bin_Backup"));
                        ProgressBarContent = Langs.Lang("${res:CloudDownLoad_Checking}");

                        ProjectSnapshotModel model = new ProjectSnapshotModel();
                        model.DownloadSettings = DownloadSettingsInfo.ToSettings();
                        model.ProjectName = hmiProject.HmiProjectInformation.HmiProjectName;
                        model.BuildTime = BuildTime;
                        model.Description = Remark;
                        model.DescriptorModel = BuildFolderDescriptor("Bin_Backup", Path.Combine(extractDirectory, "Bin_Backup"));
                        model.FsVersion = FsVersion;
                        // The snapshot is serialized with Newtonsoft.Json and sent as the
                        // ServerProject text.
                        string serverProject = Newtonsoft.Json.JsonConvert.SerializeObject(model);

                        List<string> serverFiles = await LoadServerFileListAsync();
                        // If the MD5 check fails, nothing is sent and the settings are not saved,
                        // but the backup is still removed and the next product id runs.
                        if (await CheckMd5ListAsync(serverFiles))
                        {
                            DownloadSettingsInfo.Save();
                            ServerDownloadSnapshotDto serverSnapshotDto = new ServerDownloadSnapshotDto();
                            serverSnapshotDto.BuildId = model.DownloadSettings.BuildRevision.ToString();
                            serverSnapshotDto.ServerProject = serverProject;
                            serverSnapshotDto.Remark = Remark;
                            serverSnapshotDto.Version = model.FsVersion;
                            serverSnapshotDto.Devices = new List<ServerSecurityVerifyDto>();
                            // Only selected boxes of this product id are sent. A password hash is
                            // added only for boxes with HmiVerify set; the others leave Password
                            // unset.
                            foreach (var box in ((IEnumerable<OptionalBoxInfo>)Boxes).Where(t => t.IsSelected && t.Box.HmiProductId == hmiPID))
                            {
                                var device = new ServerSecurityVerifyDto();
                                device.SerialNumber = box.Box.SerialNumber;
                                if (box.Box.HmiVerify)
                                {
                                    device.Password = ComputeStringHash(box.Password);
                                }
                                serverSnapshotDto.Devices.Add(device);
                            }
                            await DownloadSnapshotAsync(serverSnapshotDto);
                        }
                        // Failing to delete the backup is ignored silently.
                        try
                        {
                            // 删除历史备份;
                            Directory.Delete(Path.Combine(extractDirectory, "Bin_Backup"), true);
                        }
                        catch (Exception)
                        {
                        }
                        IsDownloading = false;
                    }
                    // Runs only when the loop completes; every early return above skips this
                    // cleanup and all later steps.
                    if (Directory.Exists(extractDirectory))
                    {
                        Directory.Delete(extractDirectory, true);
                    }
                    // All selected boxes in allBoxes are stored under cacheKey as product id and
                    // serial pairs, whether or not their product id was sent.
                    DataContractSerializerHelper.SaveDto<IEnumerable<RecentDownloadBoxDto>>(
                        allBoxes.Where(t => t.IsSelected).Select(t => new RecentDownloadBoxDto
                        {
                            HmiPid = t.Box.HmiProductId,
                            SerialNumber = t.Box.SerialNumber
                        }), cacheKey);
                    // Builds a comma-prefixed list and skips blank serials. For example, serials
                    // "A1" and "B2" give ",A1,B2".
                    string serialNumbers = allBoxes.Where(t => t.IsSelected).Aggregate(string.Empty, (all, item) =>
                    {
                        if (string.IsNullOrWhiteSpace(item.Box.SerialNumber))
                            return all;
                        else
                            return all + "," + item.Box.SerialNumber;
                    });
                    // Membership is a substring test on the joined text. Where is lazy, so the
                    // filter runs again each time RecentBoxes is enumerated.
                    allRecentBoxes = allBoxes.Where(item => serialNumbers.Contains(item.Box.SerialNumber));
                    RecentBoxes = allRecentBoxes;
                    // IsDownloadFailed is reset before the loop and chooses the final status text
                    // here.
                    if (IsDownloadFailed)
                    {
                        ProgressBarContent = Langs.Lang("${res:CloudDownLoad_TransferFailed}");
                    }
                    else
                    {
                        ProgressBarContent = Langs.Lang("${res:CloudDownLoad_TransferFinished}");
                    }

                    // With auto close on, the window closes with a true result once the download
                    // finishes.
                    if (DownloadSettingsInfo.IsAutoClose)
                    {
                        TryClose(true);
                    }
                }
            }
            catch (Exception)
            {
                // The flag is cleared so the window no longer shows a download in progress. Every
                // exception shows the same network error text.
                IsDownloading = false;
                TorvotoMessageBox.Show(Langs.Lang("${res:FenviDor.Network.malfunction.please.try.again.later}"));
            }
        }
    }

    #endregion
}
