/*
 * Gathers firmware version details for display. On construction it reads, through FirmwareHelper,
 * the executable firmware entries, the per-folder runtime firmware lists and the patch upgrade
 * record, then publishes them through change-notifying properties. Each runtime dictionary key
 * becomes one FirmwareInfosLists item in AllFirmwareInfos. Executable entries are sorted by name
 * into current and original version pairs for kernel, rootfs, ValneNix and FsGui. All loading runs
 * synchronously inside the constructor, behind a wait dialog whose progress advances in fixed
 * steps.
 */
using ContinuousLinq;
using ICSharpCode.Core;
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using Caliburn.Micro;
using System.ComponentModel;
using FenviDor.PatchUpdate;
using System.IO;
using FenviDor.Services.Fs;
using NPOI.SS.UserModel;
using FenviDor.Asynchronous;
using StringParser = FenviDor.Services.Fs.StringParser;

namespace FenviDor.HMI.Controls.PatchUpdate
{
    public class FirmwareInformationViewModel:Screen
    {

        #region List

        /// <summary>
        /// Starts as an empty list so that LoadInformation can append to it directly without first
        /// assigning the property.
        /// </summary>
        private List<FirmwareInfosLists> allFirmwareInfos = new List<FirmwareInfosLists>();
        public List<FirmwareInfosLists> AllFirmwareInfos
        {
            get { return allFirmwareInfos; }
            set
            {
                allFirmwareInfos = value;
                this.NotifyOfPropertyChange("AllFirmwareInfos");
            }
        }

        #endregion

        #region 版本信息

        /// <summary>
        /// Runtime firmware grouped by key; each key is copied into a FirmwareInfosLists.ListName,
        /// and its value list becomes that item's ListInfos.
        /// </summary>
        private Dictionary<string, List<FirmwareOneInfo>> _runtimeInfos;
        /// <summary>
        /// Executable firmware entries; LoadInformation reads each entry's Name, Version and
        /// OriginalVersion.
        /// </summary>
        private List<FirmwareInfo> _exeInfos;
        private string currentFSVersion;
        private string currentPatchName;
        private string currentKemelVersion;
        private string originalKemelVersion;
        private string currentRootfsVersion;
        private string originalRootfsVersion;
        private string currentValneNixVersion;
        private string originalValneNixVersion;
        private string currentFSGuiVersion;
        private string originalFSGuiVersion;
        
        /// <summary>
        /// 当前FS版本号
        /// </summary>
        public string CurrentFSVersion
        {
            get { return currentFSVersion; }
            set
            {
                currentFSVersion = value; this.NotifyOfPropertyChange("CurrentFSVersion");
            }
        }

        /// <summary>
        /// 当前补丁包名称
        /// </summary>
        public string CurrentPatchName
        {
            get { return currentPatchName; }
            set
            {
                currentPatchName = value; this.NotifyOfPropertyChange("CurrentPatchName");
            }
        }

        /// <summary>
        /// 当前Kemel版本
        /// </summary>
        public string CurrentKemelVersion
        {
            get { return currentKemelVersion; }
            set
            {
                currentKemelVersion = value; this.NotifyOfPropertyChange("CurrentKemelVersion");
            }
        }

        /// <summary>
        /// 默认Kemel版本号
        /// </summary>
        public string OriginalKemelVersion
        {
            get { return originalKemelVersion; }
            set
            {
                originalKemelVersion = value; this.NotifyOfPropertyChange("OriginalKemelVersion");
            }
        }

        /// <summary>
        /// 当前Rootfs版本号
        /// </summary>
        public string CurrentRootfsVersion
        {
            get { return currentRootfsVersion; }
            set
            {
                currentRootfsVersion = value; this.NotifyOfPropertyChange("CurrentRootfsVersion");
            }
        }

        /// <summary>
        /// 默认Rootfs版本号
        /// </summary>
        public string OriginalRootfsVersion
        {
            get { return originalRootfsVersion; }
            set
            {
                originalRootfsVersion = value; this.NotifyOfPropertyChange("OriginalRootfsVersion");
            }
        }

        /// <summary>
        /// 当前ValneNix版本
        /// </summary>
        public string CurrentValneNixVersion
        {
            get { return currentValneNixVersion; }
            set
            {
                currentValneNixVersion = value; this.NotifyOfPropertyChange("CurrentValneNixVersion");
            }
        }

        /// <summary>
        /// 默认ValneNix版本
        /// </summary>
        public string OriginalValneNixVersion
        {
            get { return originalValneNixVersion; }
            set
            {
                originalValneNixVersion = value; this.NotifyOfPropertyChange("OriginalValneNixVersion");
            }
        }

        /// <summary>
        /// 当前FsGui版本
        /// </summary>
        public string CurrentFSGuiVersion
        {
            get { return currentFSGuiVersion; }
            set
            {
                currentFSGuiVersion = value; this.NotifyOfPropertyChange("CurrentFSGuiVersion");
            }
        }

        /// <summary>
        /// 默认FsGui版本
        /// </summary>
        public string OriginalFSGuiVersion
        {
            get { return originalFSGuiVersion; }
            set
            {
                originalFSGuiVersion = value; this.NotifyOfPropertyChange("OriginalFSGuiVersion");
            }
        }
        #endregion

        /// <summary>
        /// LoadInformation runs here, so constructing the view model blocks until every firmware
        /// read has finished.
        /// </summary>
        public FirmwareInformationViewModel()
        {
            DisplayName =StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.Title}");
            LoadInformation();
        }
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
        }
		
        private void LoadInformation()
        {
            // The using block disposes the monitor when loading ends, including when an exception
            // leaves the block.
            using (IProgressMonitor monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:XML.MainMenu.StudioHelp.Firmware.GetInfo.Now}"), false))
            {
                monitor.Progress = 0.1;
                // Takes the parent of the base directory. For example, "C:\App\bin" gives
                // "C:\App", but "C:\App\bin\" gives "C:\App\bin" because of the trailing
                // separator.
                string _runtimePath = Path.GetDirectoryName((string)(PathName)PathManager.BaseDirectory);
                // Called ahead of the two reads below; its return value, if it has one, is not
                // used.
                FirmwareHelper.DeserializationPatchInfo();
                _exeInfos = FirmwareHelper.GetExeFirmware(_runtimePath);
                _runtimeInfos = FirmwareHelper.GetRuntimeFirmwareDic(_runtimePath);
                monitor.Progress = 0.3;

                // The FS version is a fixed literal. It is not taken from any helper result.
                CurrentFSVersion = "2.8.12542.0";
                CurrentPatchName = GetCurrentPatchName();

                monitor.Progress = 0.5;
                // If the helper returns null, AllFirmwareInfos stays empty.
                if (_runtimeInfos != null)
                {
                    foreach (var item in _runtimeInfos)
                    {
                       // The value list is assigned by reference, so ListInfos and the dictionary
                       // entry share one list, and the default empty list is replaced.
                       FirmwareInfosLists one = new FirmwareInfosLists();
                       one.ListName = item.Key;
                       one.ListInfos = item.Value;
                       // Appends to the list the property already holds without calling its
                       // setter, so no AllFirmwareInfos change notification is raised for these
                       // additions.
                       AllFirmwareInfos.Add(one);
                    }
                }
                monitor.Progress = 0.8;
                if (_exeInfos != null)
                {
                    foreach (FirmwareInfo oneFirmware in _exeInfos)
                    {
                        // The comparison lowercases Name first, so "Kernel" and "KERNEL" both
                        // match.
                        if (oneFirmware.Name.ToLower() == "kernel")//获取当前的kernel版本
                        {
                            CurrentKemelVersion = oneFirmware.Version;
                            OriginalKemelVersion = oneFirmware.OriginalVersion;
                        }
                        else if (oneFirmware.Name.ToLower() == "rootfs")//获取当前的Rootfs版本
                        {
                            CurrentRootfsVersion = oneFirmware.Version;
                            OriginalRootfsVersion = oneFirmware.OriginalVersion;
                        }
                        else if (oneFirmware.Name.ToLower() == "valnenix.exe")//获取当前的ValneNix版本
                        {
                            CurrentValneNixVersion = oneFirmware.Version;
                            OriginalValneNixVersion = oneFirmware.OriginalVersion;
                        }
                        else//获取当前的FsGui版本
                        {
                            CurrentFSGuiVersion = oneFirmware.Version;
                            OriginalFSGuiVersion = oneFirmware.OriginalVersion;
                        }
                    }
                }
                monitor.Progress = 1;
            }
        }

        /// <summary>
        /// Returns the patch name built from the first upgrade record, or an empty string when the
        /// record list is null or empty.
        /// </summary>
        private string GetCurrentPatchName()
        {
            string patchName = string.Empty;

            List<PatchUpgradeRecord> upgradeInfos = FirmwareHelper.DeserializationRecordInfo();
            if(upgradeInfos != null && upgradeInfos.Count > 0)
            {
                // Only index 0 is used. A NowPatchVersion of "1.2" gives "1.2.patch", and a null
                // NowPatchVersion gives ".patch".
                patchName = upgradeInfos[0].NowPatchVersion + ".patch";
            }
            
            return patchName;
        }
    }

    /// <summary>
    /// 固件版本信息
    /// </summary>
    public class FirmwareInfosLists
    {
        /// <summary>
        /// 文件夹名
        /// </summary>
        public string ListName { get; set; }
        /// <summary>
        /// 固件信息
        /// </summary>
        public List<FirmwareOneInfo> ListInfos { get; set; } = new List<FirmwareOneInfo>();
    }
    /// <summary>
    /// 单个固件的版本信息
    /// </summary>
    public class FirmwareOneInfo
    {
        /// <summary>
        /// 固件名称
        /// </summary>
        public string FirmwareName { get; set; }
        /// <summary>
        /// 当前版本号
        /// </summary>
        public string CurrentVersion { get; set; }
        /// <summary>
        /// 默认版本号
        /// </summary>
        public string OriginalVersion { get; set; }
    }
}
