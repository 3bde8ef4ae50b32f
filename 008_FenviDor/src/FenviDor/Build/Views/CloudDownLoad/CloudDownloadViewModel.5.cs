/*
 * Part of the cloud download view model that handles box selection, passwords and downloading for
 * two box lists: the full list (Boxes) and the recent list (RecentBoxes). Selection methods only
 * tick boxes that are verified. Which ticks survive depends on the project build mode, the box
 * product id and the sub-CPU positions of the HMI configuration for SupportPID. Download builds
 * the project, flushes both lists, optionally writes the box project and starts the transfer
 * before closing. Position numbers and SupportPID are shared by the selection and download paths.
 */
using Caliburn.Micro;
using ContinuousLinq;
using Unity;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using FenviDor.Build;
using ICSharpCode.SharpDevelop;
using FenviDor.Hmi;
using FenviDor.Project;
using FenviDor.Build.Services;
using System.IO;
using FenviDor.HMIWizard.Configurations;
using System.Collections.Concurrent;
using FenviDor.Models.HMI;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public sealed partial class CloudDownloadViewModel : Screen
    {
        /// <summary>
        /// Steps through the selected but unverified boxes of the current tab, using g2RChriQUF as
        /// a wrap-around cursor. With 3 such boxes and a cursor of 3, the check 3 &gt; 2 resets the
        /// cursor to 0, so boxes[0] is selected and the cursor becomes 1. With no such boxes the
        /// cursor is reset and nothing is selected.
        /// </summary>
        public void GoToNext()
        {
            ReadOnlyContinuousCollection<OptionalBoxInfo> boxes;
            if (IsCurrentTabAllList)
            {
                boxes = Boxes.Where(t => t.IsSelected && t.IsVerifyed == false);
                if (g2RChriQUF > boxes.Count - 1)
                {
                    g2RChriQUF = 0;
                }
                if (boxes.Any())
                {
                    SelectedItem = boxes[g2RChriQUF];
                }
            }
            else
            {
                boxes = RecentBoxes.Where(t => t.IsSelected && t.IsVerifyed == false);
                if (g2RChriQUF > boxes.Count - 1)
                {
                    g2RChriQUF = 0;
                }
                if (boxes.Any())
                {
                    SelectedRecent = boxes[g2RChriQUF];
                }
            }
            // The cursor advances even when nothing was selected, so the next call moves to the
            // following box.
            g2RChriQUF++;
        }
        /// <summary>
        /// Applies IsSelectAllRecent to every verified recent box, then clears the tick on boxes
        /// that are not allowed.
        /// </summary>
        public void CheckAllRecent()
        {
            if (RecentBoxes == null) return;
            var optionalBoxes = RecentBoxes.AsEnumerable().Where(t => t.IsVerifyed == true);
            foreach (var item in optionalBoxes)
            {
                item.IsSelected = IsSelectAllRecent;
                // In build mode 1 a box keeps its tick only if its product id equals SupportPID.
                // The sub-CPU check below is skipped.
                if (FsProjectService.ProjectBuildModeId == 1)
                {
                    if (ReadBoxProductId(ReadOptionalBox(item)) == SupportPID)
                    {
                        continue;
                    }
                    item.IsSelected = false;
                    continue;
                }

                // The HMI configuration is looked up again for each box. A missing configuration
                // or an empty SubCPUs list leaves checkDISL false.
                var config = (HMIConfig)FetchHmiConfig(GetConfigCollectionInstance(), SupportPID);
                var checkDISL = false;
                if (config != null)
                {

                    if (config.SubCPUs != null && config.SubCPUs.Count > 0)
                    {
                        // A box whose PositionNum matches any sub-CPU position of the
                        // configuration keeps its tick even when its product id differs.
                        checkDISL = config.SubCPUs.Any(t => t.PositionNum == item.PositionNum);
                    }
                }
                if (ReadBoxProductId(ReadOptionalBox(item)) == SupportPID) continue;
                if (checkDISL) continue;
                item.IsSelected = false;
            }
        }
        /// <summary>
        /// Same filtering as CheckAllRecent, but on the full list. The select-all flag is flipped
        /// first, so each call alternates between ticking and unticking.
        /// </summary>
        public void CheckAll()
        {
            IsSelectAllBox = !IsSelectAllBox;
            try
            {
                var optionalBoxes = Boxes.AsEnumerable().Where(t => t.IsVerifyed == true);
                foreach (var item in optionalBoxes)
                {
                    item.IsSelected = IsSelectAllBox;
                    if (FsProjectService.ProjectBuildModeId == 1)
                    {
                        if (ReadBoxProductId(ReadOptionalBox(item)) == SupportPID)
                        {
                            continue;
                        }
                        item.IsSelected = false;
                        continue;
                    }

                    var config = (HMIConfig)FetchHmiConfig(GetConfigCollectionInstance(), SupportPID);
                    var checkDISL = false;
                    if (config != null)
                    {

                        if (config.SubCPUs != null && config.SubCPUs.Count > 0)
                        {
                            checkDISL = config.SubCPUs.Any(t => t.PositionNum == item.PositionNum);
                        }
                    }
                    if (ReadBoxProductId(ReadOptionalBox(item)) == SupportPID) continue;
                    if (checkDISL) continue;
                    item.IsSelected = false;
                }
            }
            catch (Exception ex)
            {
                // A failure stops the loop part way, so earlier boxes keep their new state. The
                // box count is logged alongside the exception.
                LogError("CheckAll Count===>" + Boxes.Count().ToString() + ":" + ex.ToString());
            }
            // Raising a change for SupportPID lets bindings that depend on it re-evaluate after
            // the selection changes.
            this.NotifyOfPropertyChange(() => SupportPID);
        }
        public void Check()
        {
            this.NotifyOfPropertyChange(() => SupportPID);
        }
        public async Task SetAllPassword()
        {
            // Runs SetAllPasswordAsync under a progress dialog owned by owner, titled with the
            // localized Build_SetPassword string.
            await ProgressDialog.RunAsync(owner, StringResource.FindString("Build_SetPassword"), SetAllPasswordAsync);

        }
        public async Task PasswordChanged()
        {
            try
            {
                // The password is only sent when SupportPID is one of the recent product ids.
                // Otherwise the call does nothing.
                if (RecentPIDs.Contains(SupportPID))
                {
                    await Task.Run(() =>
                    {
                        try
                        {
                            // Runs on a thread-pool thread so the UI does not block. Its errors
                            // are logged inside the task and are not rethrown to the caller.
                            SetUnlockPasswordMessage(SupportPID, CPUType, Password, false);
                        }
                        catch (Exception e)
                        {
                            LogError(e);
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                Log.Error(ex);
            }
        }
        public async Task BrowseFolderAsync()
        {
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                FolderPath = dlg.SelectedPath;
            }
        }
        /// <summary>
        /// Any exception is logged and CloseAsync is skipped, so the dialog stays open after a
        /// failed build or transfer.
        /// </summary>
        public async Task Download()
        {
            try
            {
                await BuildModellingProject();

                // Both lists are flushed after the build and before their counts are read for the
                // transfer.
                Boxes.Flush();
                RecentBoxes.Flush();
                Guid guid = Guid.NewGuid();

                var downloadService = FsProjectService.GetService<IDownloadService>();
                if (CSUFManager.ProjectBuildModeId == 1)
                {
                    // In build mode 1 the box project is written to the USB compile path, tagged
                    // with a new GUID for this download.
                    downloadService.WriteBoxProject(FileControl.USBCompileFilePath, guid);
                }
                if (RecentBoxes.Count > 0)
                {
                    // The transfer and start only run when at least one recent box is present.
                    await BuildService.DownloadAndStartAfterTransfer(null);
                }
                await CloseAsync();
            }
            catch (Exception ex)
            {
                LogError(ex);
            }
        }
        public async Task FPGDownload()
        {
            // The HashSet merges position numbers from both lists, so a position present in both
            // is counted once. The Where is lazy and only filters out values equal to SupportPID.
            var sets = new HashSet<int>();
            foreach (var item in RecentBoxes)
            {
                sets.Add(item.PositionNum);
            }
            foreach (var item in Boxes)
            {
                sets.Add(item.PositionNum);
            }
            var boxes = sets.Where(i => i != SupportPID);
        }

        /// <summary>
        /// Copies sourceFolder's last path segment and its contents under destFolder. For example,
        /// source "C:\a\proj" and dest "D:\out" give target "D:\out\proj". A dest ending in a
        /// backslash ("D:\out\") avoids a doubled separator.
        /// </summary>
        private void CopyPathTree(string sourceFolder, string destFolder)
        {
            string folderName = sourceFolder.Substring(sourceFolder.LastIndexOf("\\") + 1);
            string targetFolder = destFolder + "\\" + folderName;
            if (destFolder.LastIndexOf("\\") == destFolder.Length - 1)
            {
                targetFolder = destFolder + folderName;
            }
            string[] entries = Directory.GetFileSystemEntries(sourceFolder);
            foreach (string entry in entries)
            {
                if (Directory.Exists(entry))
                {
                    string destFolderPath = targetFolder + "\\" + entry.Substring(entry.LastIndexOf("\\") + 1);
                    if (!Directory.Exists(destFolderPath))
                    {
                        Directory.CreateDirectory(destFolderPath);
                    }
                    // Recursing with targetFolder as the destination makes the subfolder land at
                    // targetFolder\<name>, the same path created just above.
                    CopyPathTree(entry, targetFolder);
                }
                else
                {
                    string destPath = entry.Substring(entry.LastIndexOf("\\") + 1);
                    destPath = targetFolder + "\\" + destPath;
                    if (!Directory.Exists(targetFolder))
                    {
                        Directory.CreateDirectory(targetFolder);
                    }
                    // File.Copy without an overwrite flag throws if the destination file already
                    // exists.
                    File.Copy(entry, destPath);
                }
            }
        }

        /// <summary>
        /// Builds only when source has at least one box that is both selected and verified. The
        /// FPGA add info is set and awaited before the build starts.
        /// </summary>
        private async Task LoadBoxesAsync(ReadOnlyContinuousCollection<OptionalBoxInfo> source)
        {
            var boxes = source.Where(t => t.IsSelected == true && t.IsVerifyed == true);
            if (boxes.Any())
            {
                await BuildService.SetHMIFPGAddInfo();
                await BuildService.BuildProject();
            }
        }
    }

}
