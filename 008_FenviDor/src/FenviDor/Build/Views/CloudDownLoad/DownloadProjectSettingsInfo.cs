/*
 * Holds the options for downloading a project (a storage mode, five Clear flags, a target revision
 * number and an auto-close flag) as bindable properties that raise change notifications through
 * Caliburn.Micro's PropertyChangedBase. An instance gets its values from fixed defaults or from a
 * DownloadProjectSettingsDto. SaveTo turns the values back into a freshly built DTO. Save hands
 * that DTO to DataContractSerializerHelper along with SnapSettings. SnapSettings is a path worked
 * out under the directory of the project that HmiServices.ProjectService reports as current. That
 * path is the only state shared beyond the instance.
 */
using System.IO;
using Caliburn.Micro;
using FenviDor.Hmi.Services;
using FenviDor.Utility;

namespace FenviDor.Build.Views.CloudDownLoad
{
    /// <summary>
    /// 下載工程設定
    /// </summary>
    public class DownloadProjectSettingsInfo : PropertyChangedBase
    {
        /// <summary>
        /// Settings.xml路徑(位置絕對不能變動)
        /// </summary>
        public static string SnapSettings
        {
            get
            {
                // The project directory is cast to string, so a value of another type throws
                // InvalidCastException. A null CurrentProject or ProjectInformation throws before
                // that. The relative part is not rooted, so Path.Combine appends it: a project
                // directory D gives D\Settings\SnapSettings.xml.
                return Path.Combine((string)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory, "Settings\\SnapSettings.xml");
            }
        }

        /// <summary>
        /// 儲存模式
        /// </summary>
        private DownloadStrageType strage;
        /// <summary>
        /// 清除工程
        /// </summary>
        private bool clearRw;
        /// <summary>
        /// 清除配方
        /// </summary>
        private bool clearRecipe;
        /// <summary>
        /// 清除歷史記錄和報警
        /// </summary>
        private bool clearSamplingAndAlarming;
        /// <summary>
        /// 清除資料倉儲
        /// </summary>
        private bool clearDataStore;
        /// <summary>
        /// 清除圖範使用者和角色
        /// </summary>
        private bool clearUser;

        /// <summary>
        /// 目標執行版本
        /// </summary>
        private int buildRevision;

        /// <summary>
        /// 複製檔案完成時是否自動關閉視窗
        /// </summary>
        private bool isAutoClose;

        /// <summary>
        /// 儲存模式
        /// </summary>
        public DownloadStrageType Strage
        {
            get
            {
                return strage;
            }
            set
            {
                // Assigning the value already held returns before the notification, so bound views
                // hear only of real changes. Every setter below follows this same pattern, and the
                // notification uses a lambda so the property name comes from the compiler.
                if (value == strage) return;
                strage = value;
                NotifyOfPropertyChange(() => Strage);
            }
        }

        /// <summary>
        /// 清除工程
        /// </summary>
        public bool ClearRw
        {
            get
            {
                return clearRw;
            }
            set
            {
                if (value == clearRw) return;
                clearRw = value;
                NotifyOfPropertyChange(() => ClearRw);
            }
        }

        /// <summary>
        /// 清除配方
        /// </summary>
        public bool ClearRecipe
        {
            get
            {
                return clearRecipe;
            }
            set
            {
                if (value == clearRecipe) return;
                clearRecipe = value;
                NotifyOfPropertyChange(() => ClearRecipe);
            }
        }

        /// <summary>
        /// 清除歷史記錄和報警
        /// </summary>
        public bool ClearSamplingAndAlarming
        {
            get
            {
                return clearSamplingAndAlarming;
            }
            set
            {
                if (value == clearSamplingAndAlarming) return;
                clearSamplingAndAlarming = value;
                NotifyOfPropertyChange(() => ClearSamplingAndAlarming);
            }
        }

        /// <summary>
        /// 清除資料倉儲
        /// </summary>
        public bool ClearDataStore
        {
            get
            {
                return clearDataStore;
            }
            set
            {
                if (value == clearDataStore) return;
                clearDataStore = value;
                NotifyOfPropertyChange(() => ClearDataStore);
            }
        }

        /// <summary>
        /// 清除圖範使用者和角色
        /// </summary>
        public bool ClearUser
        {
            get
            {
                return clearUser;
            }
            set
            {
                if (value == clearUser) return;
                clearUser = value;
                NotifyOfPropertyChange(() => ClearUser);
            }
        }

        /// <summary>
        /// 目標執行版本
        /// </summary>
        public int BuildRevision
        {
            get
            {
                return buildRevision;
            }
            set
            {
                if (value == buildRevision) return;
                buildRevision = value;
                NotifyOfPropertyChange(() => BuildRevision);
            }
        }

        /// <summary>
        /// 複製檔案完成時是否自動關閉視窗
        /// </summary>
        public bool IsAutoClose
        {
            get
            {
                return isAutoClose;
            }
            set
            {
                if (value == isAutoClose) return;
                isAutoClose = value;
                NotifyOfPropertyChange(() => IsAutoClose);
            }
        }

        /// <summary>
        /// 建構子
        /// </summary>
        public DownloadProjectSettingsInfo()
        {
            // Defaults are set through the properties rather than the fields, so each value that
            // differs from the field's initial value raises a notification. A new object has no
            // listeners yet, so nothing reacts.
            Strage = DownloadStrageType.CurrentProject;
            ClearDataStore = true;
            // ClearRecipe = false, BuildRevision = 0 and IsAutoClose = false equal the fields'
            // initial values. Those setters therefore return at the equality check and leave the
            // object unchanged.
            ClearRecipe = false;
            ClearUser = true;
            ClearSamplingAndAlarming = true;
            ClearRw = true;
            BuildRevision = 0;
            IsAutoClose = false;
        }

        /// <summary>
        /// 建構子
        /// </summary>
        /// <param name="dto">DTO</param>
        public DownloadProjectSettingsInfo(DownloadProjectSettingsDto dto)
        {
            // dto must not be null, or reading its first member throws. All eight values are
            // copied, the reverse of SaveTo. Calling SaveTo on the new object therefore gives a
            // DTO with equal values.
            Strage = dto.Strage;
            ClearDataStore = dto.ClearDataStore;
            ClearRecipe = dto.ClearRecipe;
            ClearUser = dto.ClearUser;
            ClearSamplingAndAlarming = dto.ClearSamplingAndAlarming;
            ClearRw = dto.ClearRw;
            BuildRevision = dto.BuildRevision;
            IsAutoClose = dto.IsAutoClose;
        }

        /// <summary>
        /// 儲存
        /// </summary>
        public void Save()
        {
            // SnapSettings is computed on each access from the project that is current then, so
            // each save writes to the current project's folder. The DTO is rebuilt on each call, so the file holds
            // the values as they are at this call.
            DataContractSerializerHelper.SaveDto(SaveTo(), SnapSettings);
        }

        /// <summary>
        /// 輸出DTO
        /// </summary>
        /// <returns>DTO</returns>
        public DownloadProjectSettingsDto SaveTo()
        {
            // A new DTO is built on every call, so later changes to this object do not reach a DTO
            // already returned. The copy covers the same eight values the DTO constructor reads,
            // so a field added to one method must be added to the other to survive a save and
            // load.
            var dto = new DownloadProjectSettingsDto();
            dto.Strage = Strage;
            dto.ClearDataStore = ClearDataStore;
            dto.ClearRecipe = ClearRecipe;
            dto.ClearUser = ClearUser;
            dto.ClearSamplingAndAlarming = ClearSamplingAndAlarming;
            dto.ClearRw = ClearRw;
            dto.BuildRevision = BuildRevision;
            dto.IsAutoClose = IsAutoClose;
            return dto;
        }
    }
}
