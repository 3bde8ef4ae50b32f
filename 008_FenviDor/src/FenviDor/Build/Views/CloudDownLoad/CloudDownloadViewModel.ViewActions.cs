/*
 * Handles the user actions of the cloud download screen. GoToNext steps through the checked but
 * unverified devices of whichever tab is showing, keeping its place in currentIndex between calls.
 * CheckAll and CheckAllRecent set the selection of verified devices in one go, then clear any
 * device whose product ID does not fit SupportPID under the project's build mode. The password,
 * browse and download actions pass straight on to other members of this class. EnsureFolderPath
 * copies a folder tree into a destination folder.
 */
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
        /// Moves the selection to the next device that is checked and not yet verified, wrapping to
        /// the first one after the last. For example, with three such devices and currentIndex at
        /// 3, the index resets to 0, the first device is selected, and currentIndex ends at 1.
        /// </summary>
        public void GoToNext()
        {
            if (IsCurrentTabAllList)
            {
                var list = from t in Boxes
                           where t.IsSelected && t.IsVerifyed == false
                           select t;
                // With an empty list Count - 1 is -1, so the index resets to 0 and the Any check
                // below leaves the selection as it was.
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
            // The index advances even when nothing was selected, so the next call tries the
            // following position.
            currentIndex++;
        }

        /// <summary>
        /// 更改全部 "Recent"界面
        /// </summary>
        public void CheckAllRecent()
        {
            if (RecentBoxes == null)
                return;
            // Only verified devices change here, and unverified ones keep their checkbox. Unlike
            // CheckAll, this method does not flip IsSelectAllRecent and uses its current value.
            var list = ((IEnumerable<OptionalBoxInfo>)RecentBoxes).Where(t => t.IsVerifyed == true);
            foreach (var item in list)
            {
                item.IsSelected = IsSelectAllRecent;

                // In build mode 1, only devices whose product ID exactly equals SupportPID stay
                // selected, and sub-CPU IDs are not considered.
                if (FsProjectService.ProjectBuildModeId == 1)
                {
                    if (item.Box.HmiProductId != SupportPID)
                        item.IsSelected = false;
                    continue;
                }

                HMIConfig hmiCfg = HMIConfigCollection.Instance.GetHmiConfig(SupportPID);
                // When the config for SupportPID lists sub-CPUs, a device may stay selected if its
                // product ID is SupportPID or any sub-CPU's id.
                if (hmiCfg != null && hmiCfg.SubCPUs != null && hmiCfg.SubCPUs.Count > 0)
                {
                    var IsAnyPid = hmiCfg.SubCPUs.Any(p => p.SubID == item.Box.HmiProductId);
                    if (item.Box.HmiProductId != SupportPID && !IsAnyPid)
                        item.IsSelected = false;
                    continue;
                }

                // Without any sub-CPU list, a device needs an exact match with SupportPID to stay
                // selected.
                if (item.Box.HmiProductId != SupportPID)
                    item.IsSelected = false;
            }
        }

        /// <summary>
        /// 更改全部
        /// </summary>
        public void CheckAll()
        {
            // The flag flips before the loop, so each call alternates between selecting and
            // clearing all verified devices.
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

                    // The same config is looked up again for each device, because SupportPID does
                    // not change during the loop.
                    HMIConfig hmiCfg = HMIConfigCollection.Instance.GetHmiConfig(SupportPID);
                    if (hmiCfg != null && hmiCfg.SubCPUs != null && hmiCfg.SubCPUs.Count > 0)
                    {
                        var IsAnyPid = hmiCfg.SubCPUs.Any(p => p.SubID == item.Box.HmiProductId);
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
                // An exception ends the loop at that device and is only logged. Devices after it
                // keep their previous selection.
                Fs.LoggingService.Error("CheckAll Count===>" + Boxes.Count().ToString() + ":" + ex.ToString());
            }
            // Raises a change for SupportPID after the selections change, so anything observing it
            // is notified.
            NotifyOfPropertyChange(() => SupportPID);
        }

        /// <summary>
        /// Does nothing except raise the SupportPID change notification.
        /// </summary>
        public void Check()
        {
            NotifyOfPropertyChange(() => SupportPID);
        }

        /// <summary>
        /// Applies the password to the selected devices.
        /// </summary>
        public async Task SetAllPassword()
        {
            await SetPasswordOfSelectedBoxes();
        }

        /// <summary>
        /// Applies the password to the devices of the tab being shown.
        /// </summary>
        public async Task PasswordChanged()
        {
            await SetPasswordOfCurrentTab();
        }

        /// <summary>
        /// 选择文件夹
        /// </summary>
        /// <returns></returns>
        public async Task BrowseFolderAsync()
        {
            // The package (.fpg) to download is picked beside the FPG path box.
            await SelectFPGPackage();
        }

        public async Task Download()
        {
            // Downloads the current project to the checked devices, one model at a time.
            StartCloudDownload();
            // StartCloudDownload is not awaited, so this task finishes as soon as that call
            // returns.
            await Task.CompletedTask;
        }

        public async Task FPGDownload()
        {
            // Downloads the picked package to the checked devices, one model at a time.
            DownloadFpg();
            await Task.CompletedTask;
        }

        /// <summary>
        /// Copies the sourcePath folder and its contents to a folder of the same name under
        /// destPath. For example, "C:\a\proj" copied to "D:\out" lands in "D:\out\proj".
        /// </summary>
        private void EnsureFolderPath(string sourcePath, string destPath)
        {
            string folderName = sourcePath.Substring(sourcePath.LastIndexOf(@"\") + 1);
            string targetFolder = destPath + @"\" + folderName;
            // When destPath ends in a backslash, a second separator is not added, so "D:\out\"
            // also gives "D:\out\proj".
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
                    // The recursive call treats targetFolder as its destination, so its own target
                    // becomes the subFolder just created.
                    EnsureFolderPath(entry, targetFolder);
                }
                else
                {
                    string destFile = entry.Substring(entry.LastIndexOf(@"\") + 1);
                    destFile = targetFolder + @"\" + destFile;
                    // The target folder is created only when a file needs it, so an empty source
                    // folder produces no folder at all.
                    if (!Directory.Exists(targetFolder))
                        Directory.CreateDirectory(targetFolder);
                    // File.Copy without the overwrite flag throws if the destination file already
                    // exists.
                    File.Copy(entry, destFile);
                }
            }
        }

        async Task CollectSourceAsync(ReadOnlyContinuousCollection<OptionalBoxInfo> source)
        {
            // The devices of one model, or every device, are verified against the server
            // before anything is collected for them (17.2 GetVerifyResult).
            await GetVerifyResult(source);
        }
    }
}
