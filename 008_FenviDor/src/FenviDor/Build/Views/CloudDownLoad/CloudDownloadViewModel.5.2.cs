using Caliburn.Micro;
using ContinuousLinq;
using Torvoto.Core;
using FenviDor.Build.Services;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;
using FenviDor.Wizard;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Caliburn.Micro.Screen
    {
        /// <summary>
        /// Steps through selected devices that still need a password on the active tab. The list is
        /// re-queried on each call, so devices verified since the last call drop out. currentIndex
        /// wraps to 0 when it passes the end and is advanced after use, so repeated calls cycle
        /// through the pending devices.
        /// </summary>
        public void GoToNext()
        {
            if (IsCurrentTabAllList)
            {
                var list = from t in Boxes
                           where t.IsSelected && t.IsVerifyed == false
                           select t;
                if (currentIndex > list.Count - 1)
                {
                    currentIndex = 0;
                }
                if (list.Any())
                {
                    SelectedItem = list[currentIndex];
                }
            }
            else
            {
                var list = from t in RecentBoxes
                           where t.IsSelected && t.IsVerifyed == false
                           select t;
                if (currentIndex > list.Count - 1)
                {
                    currentIndex = 0;
                }
                if (list.Any())
                {
                    SelectedRecent = list[currentIndex];
                }
            }
            // Advanced even when the list is empty, so the next call starts one position further
            // on; the wrap check above brings it back into range.
            currentIndex++;
        }

        /// <summary>
        /// 更改全部 "Recent"界面
        /// </summary>
        public void CheckAllRecent()
        {
            // Bulk-select on the Recent tab. Only verified devices are touched; unverified ones
            // keep their current state.
            if (RecentBoxes == null)
                return;
            var list = ((IEnumerable<OptionalBoxInfo>)RecentBoxes).Where(t => t.IsVerifyed == true);
            foreach (var item in list)
            {
                item.IsSelected = IsSelectAllRecent;

                // In build mode 1, only devices whose product ID equals SupportPID may stay
                // selected.
                if (FsProjectService.ProjectBuildModeId == 1)
                {
                    if (item.Box.HmiProductId != SupportPID)
                        item.IsSelected = false;
                    continue;
                }

                HMIConfig hmiCfg = FenviDor.WizardService.Insatance.FindHMIConfig(SupportPID);
                // When the config for SupportPID lists sub-CPUs, a device may stay selected if its
                // product ID is SupportPID or any sub-CPU BoxPID. A BoxPID that int.Parse rejects
                // throws here.
                if (hmiCfg != null && hmiCfg.SubCPUs != null && hmiCfg.SubCPUs.Count > 0)
                {
                    var IsAnyPid = hmiCfg.SubCPUs.Any(p => int.Parse(p.BoxPID) == item.Box.HmiProductId);
                    if (item.Box.HmiProductId != SupportPID && !IsAnyPid)
                        item.IsSelected = false;
                    continue;
                }

                // With no sub-CPU list, only an exact SupportPID match may stay selected.
                if (item.Box.HmiProductId != SupportPID)
                    item.IsSelected = false;
            }
        }

        /// <summary>
        /// 更改全部
        /// </summary>
        public void CheckAll()
        {
            // The flag is toggled before the loop, so each call flips every verified device
            // between selected and cleared, subject to the product-ID rules below.
            IsSelectAllBox = !IsSelectAllBox;
            var list = ((IEnumerable<OptionalBoxInfo>)Boxes).Where(t => t.IsVerifyed == true);
            try
            {
                foreach (var item in list)
                {
                    item.IsSelected = IsSelectAllBox;

                    if (FsProjectService.ProjectBuildModeId == 1)
                    {
                        if (item.Box.HmiProductId != SupportPID)
                            item.IsSelected = false;
                        continue;
                    }

                    HMIConfig hmiCfg = FenviDor.WizardService.Insatance.FindHMIConfig(SupportPID);
                    if (hmiCfg != null && hmiCfg.SubCPUs != null && hmiCfg.SubCPUs.Count > 0)
                    {
                        var IsAnyPid = hmiCfg.SubCPUs.Any(p => int.Parse(p.BoxPID) == item.Box.HmiProductId);
                        if (item.Box.HmiProductId != SupportPID && !IsAnyPid)
                            item.IsSelected = false;
                        continue;
                    }

                    if (item.Box.HmiProductId != SupportPID)
                        item.IsSelected = false;
                }
            }
            catch (Exception ex)
            {
                // An exception, such as a BoxPID that int.Parse rejects, ends the loop at that
                // device and is only logged. Devices after it keep their previous selection.
                FenviDor.Core.Lo.Logger.Log("CheckAll Count===>" + Boxes.Count().ToString() + ":" + ex.ToString());
            }
            // Raised so bindings that depend on SupportPID are re-evaluated after the selection
            // changed.
            NotifyOfPropertyChange(() => SupportPID);
        }

        public void Check()
        {
            NotifyOfPropertyChange(() => SupportPID);
        }

        public async Task SetAllPassword()
        {
            await CollectSourceAsync(Boxes);
        }

        public async Task PasswordChanged()
        {
            await SetAllPassword();
        }

        /// <summary>
        /// 选择文件夹
        /// </summary>
        /// <returns></returns>
        public async Task BrowseFolderAsync()
        {
            // Runs the folder dialog on a task. The chosen path replaces WizardCloudBurnDir only
            // when the dialog returns a path, so cancelling keeps the previous folder.
            await Task.Factory.StartNew(() =>
             {
                 string publishFileName;
                 publishFileName = "AppSettingsConfiguration".GetLanguageStringS("CompileDir");
                 IFolderBrowserService s = new FolderBrowserService();
                 var dialog = s.ShowFolderBrowser(publishFileName);
                 if (dialog != null)
                 {
                     WizardCloudBurnDir = dialog;
                 }
             });
        }

        public async Task Download()
        {
            var selectList = Boxes.Where(ts => ts.IsVerifyed == true && ts.IsSelected == true);
            await CollectSourceAsync(selectList);
        }

        public async Task FPGDownload()
        {
            FenviDor.Core.Lo.Logger.Log("FPGDownload开始：路径" + recentPath);
            // For each subfolder of recentPath, strips that folder name plus a backslash from
            // RunPath. Example: recentPath "C:\out\", subfolder "A", RunPath "C:\out\A\run": the
            // first Replace gives "A\A\run", the second gives "run".
            string[] hostCoreFiles = System.IO.Directory.GetDirectories(recentPath);
            foreach (var item in hostCoreFiles)
            {
                FenviDor.Core.Lo.Logger.Log("FPGDownload中间过程：复制文件" + item);
                string dirName = item.Substring(item.LastIndexOf(@"\") + 1);
                FenviDor.Core.Lo.Logger.Log("changeFPGPath=====》old：" + Convert2Device.userCfg.RunPath);
                // The recentPath replacement only happens when recentPath ends with a backslash.
                if (recentPath.LastIndexOf(@"\") == recentPath.Length - 1)
                    Convert2Device.userCfg.RunPath = Convert2Device.userCfg.RunPath.Replace(recentPath, dirName + @"\");
                Convert2Device.userCfg.RunPath = Convert2Device.userCfg.RunPath.Replace(dirName + @"\", "");
                FenviDor.Core.Lo.Logger.Log("changeFPGPath=====》new：" + Convert2Device.userCfg.RunPath);
            }
            // Saved once after all subfolders are processed.
            Convert2Device.userCfg.SaveCfg();
            FenviDor.Core.Lo.Logger.Log("FPGDownload结束：路径" + recentPath);
        }

        /// <summary>
        /// Copies sourcePath as a folder named after its last segment under destPath, recursing
        /// into subfolders. Example: source "C:\a\b", dest "D:\x" gives "D:\x\b". A trailing
        /// backslash on destPath avoids a doubled separator.
        /// </summary>
        private void EnsureFolderPath(string sourcePath, string destPath)
        {
            string folderName = sourcePath.Substring(sourcePath.LastIndexOf(@"\") + 1);
            string targetFolder = destPath + @"\" + folderName;
            if (destPath.LastIndexOf(@"\") == destPath.Length - 1)
                targetFolder = destPath + folderName;
            string[] entries = Directory.GetFileSystemEntries(sourcePath);
            for (int index = 0; index < entries.Length; index++)
            {
                string entry = entries[index];
                if (Directory.Exists(entry))
                {
                    string subFolder = targetFolder + @"\" + entry.Substring(entry.LastIndexOf(@"\") + 1);
                    if (!Directory.Exists(subFolder))
                        Directory.CreateDirectory(subFolder);
                    EnsureFolderPath(entry, targetFolder);
                }
                else
                {
                    string destFile = entry.Substring(entry.LastIndexOf(@"\") + 1);
                    destFile = targetFolder + @"\" + destFile;
                    if (!Directory.Exists(targetFolder))
                        Directory.CreateDirectory(targetFolder);
                    // File.Copy without overwrite throws if the target file already exists.
                    File.Copy(entry, destFile);
                }
            }
        }

        async Task CollectSourceAsync(ReadOnlyContinuousCollection<OptionalBoxInfo> source)
        {
            int iii;
            // An empty source shows a not-found message and nothing is downloaded.
            if ((iii=source.Count())>0)
            {

            }

            else
            {
                System.Windows.MessageBox.Show("AppSettingsConfiguration".GetLanguageStringS("DevicemaybeNotfind"));
                return;
            }
            HMIWizard.Configurations.HMIConfig cfg = null;
            // Each device returns 1 on a successful download and 0 when skipped or failed; total
            // is the count shown in the final message.
            var total = await source.ExecuteInTimeSpanBatches(
                async (t, i) =>
                {
                    bool IsAnyPid = false;
                    // In the CN language the config is always looked up by SupportPID; otherwise
                    // it is looked up from the device's own PID.
                    if (LanguageService.Language == Core.Language.Languages.CN)
                    {
                        cfg = WizardService.Insatance.FindHMIConfig(SupportPID);
                    }
                    else
                    {
                        cfg = WizardService.Insatance.FindHMIConfig(GetSupportPID(t.Pid));
                    }
                    if (null != cfg)
                    {
                        // If the config has sub-CPUs, devices whose PID is not among them are
                        // skipped.
                        if (cfg.SubCPUs.Count() > 0)
                        {
                            IsAnyPid = cfg.SubCPUs.Any(p => int.Parse(p.BoxPID) == t.Pid);
                            if (!IsAnyPid)
                            {
                                return 0;
                            }
                        }
                        else
                        {
                            // In build mode 1 without sub-CPUs, the main box itself is skipped.
                            if (FsProjectService.ProjectBuildModeId == 1)
                            {
                                if (t.Pid.ToString() == cfg.MainBoxPID)
                                {
                                    return 0;
                                }
                            }
                        }
                    }
                    if(t.Pid.ToString() != cfg.MainBoxPID)
                    this.WizardCloudPort = t.Port;
                    string downdFilepath = recentPath;
                    FenviDor.Core.Lo.Logger.Log("云下载开始：路径" + recentPath);
                    string[] files = System.IO.Directory.GetFiles(recentPath);

                    // When recentPath does not hold exactly two files, the content is staged
                    // through the OYTemp subfolder. The download then uses OYTemp only if it ends
                    // up with exactly two files.
                    if (files.Length != 2)
                    {
                        string pathString = this.recentPath + @"\OYTemp";
                        if (System.IO.Directory.Exists(pathString) == false)
                        {
                            System.IO.Directory.CreateDirectory(pathString);
                        }
                        try
                        {
                            var dearPath = System.IO.Directory.GetParent(files[0]);
                            EnsureFolderPath(files[0], pathString);

                            var files111 = System.IO.Directory.GetFiles(pathString);
                            if (files111.Length == 2)
                            {
                                downdFilepath = pathString;

                                foreach (var item in files111)
                                {
                                    FenviDor.Core.Lo.Logger.Log("云下载中间过程：复制文件" + item);
                                    string dirName = item.Substring(item.LastIndexOf(@"\") + 1);
                                    File.Copy(Path.Combine(downdFilepath, dirName), item, true);
                                }

                                int fileIndex = 0;
                                while (true)
                                {
                                    EnsureFolderPath(files[fileIndex], recentPath);
                                    fileIndex++;
                                    if (files.Length - fileIndex == 0)
                                    {
                                        break;
                                    }
                                }
                                downdFilepath = pathString;
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors while staging are shown to the user. The download still
                            // proceeds from whichever path downdFilepath holds at that point.
                            FenviDor.Build.Controls.MessageBoxWindow dialog = new Controls.MessageBoxWindow(
                                i18nResource.AppResource.MessageBoxShowMessage,
                                ex.Message,
                                i18nResource.AppResource.MessageBoxButtonOK)
                            {
                                Owner = System.Windows.Application.Current.MainWindow,
                            };
                            dialog.ShowDialog();
                        }
                    }
                    // Called with the device port, the current filters, the resolved source path,
                    // the chosen output folder and the security code.
                    bool T = await DownloadService.Download(t.Port,
                    IncludeFilter, ExcludeFilter,
                    downdFilepath,
                    this.WizardCloudBurnDir,
                    this.WizardCloudSecurityCode, true);
                    if (T)
                        return 1;
                    else
                    {
                        return 0;
                    }


                },
                null,
                null,
                500);
            // The total is formatted into the localized completion message.
            string msg = string.Format("AppSettingsConfiguration".GetLanguageStringS("CloudDownloadFilesCompiled"), total);
            FenviDor.Core.Lo.Logger.Log("CollectSourceAsync 存储pid==pid:" + SupportPID);
            Operation.ShowDialog(i18nResource.AppResource.MessageBoxShowTitle, msg);
            FenviDor.Core.Lo.Logger.Log("云下载结束：路径" + recentPath);
        }
    }
}
