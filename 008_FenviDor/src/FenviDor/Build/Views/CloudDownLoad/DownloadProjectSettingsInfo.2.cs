/*
 * Holds the download options for a project as bindable properties that raise change notifications:
 * a storage mode, several clear flags, a build revision and an auto-close flag. The options are
 * copied to and from DownloadProjectSettingsDto. The DTO constructor applies defaults first and
 * then overwrites every property from the DTO. Save turns the current values into a DTO through
 * SaveTo and serializes it to the project's settings file.
 */
using Caliburn.Micro;
using FenviDor.Hmi.Services;
using FenviDor.Utility;

namespace FenviDor.Build.Views.CloudDownLoad
{
    public partial class DownloadProjectSettingsInfo : PropertyChangedBase
    {

        /// <summary>
        /// Resolved on each access from the project open at that moment, so settings are saved under
        /// the current project's folder.
        /// </summary>
        public static string SnapSettings
        {
            get
            {
                // Needs an open project, because a null anywhere in the CurrentProject chain
                // throws NullReferenceException. For a project directory D the result is
                // D\Settings\SnapSettings.xml.
                return System.IO.Path.Combine((string)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory, "Settings\\SnapSettings.xml");
            }
        }

        /// <summary>
        /// 存储控制
        /// </summary>
        private DownloadStrageType _strage;
        /// <summary>
        /// 清除RW变量值
        /// </summary>
        private bool _clearRW;
        /// <summary>
        /// 清除RCP变量值
        /// </summary>
        private bool _clearRecipe;
        /// <summary>
        /// 清除用户数据
        /// </summary>
        private bool _clearSampingAlarm;
        /// <summary>
        /// 清除PLC存储区变量
        /// </summary>
        private bool _clearStore;
        /// <summary>
        /// 清除用户账号数据
        /// </summary>
        private bool _clearUserData;
        /// <summary>
        /// Build revision passed to and from the DTO unchanged.
        /// </summary>
        private int _buildRevision;
        /// <summary>
        /// 自动退出
        /// </summary>
        private bool _autoClose;



        public DownloadStrageType Strage
        {
            get
            {
                return this._strage;
            }
            set
            {
                // Every setter in this class returns early on an equal value, so a notification
                // fires only on a real change. For example, setting the same mode twice raises one
                // notification, not two.
                if(value == this._strage)
                {
                    return;
                }
                this._strage = value;
                // The lambda overload takes the property name from the expression, so a rename
                // keeps the notification name in step.
                base.NotifyOfPropertyChange(() => this.Strage);
            }
        }
        public bool ClearRw
        {
            get
            {
                return this._clearRW;
            }
            set
            {
                if (value == this._clearRW)
                {
                    return;
                }
                this._clearRW = value;
                base.NotifyOfPropertyChange(() => this.ClearRw);
            }
        }
        public bool ClearRecipe
        {
            get
            {
                return this._clearRecipe;
            }
            set
            {
                if (value == this._clearRecipe)
                {
                    return;
                }
                this._clearRecipe = value;
                base.NotifyOfPropertyChange(() => this.ClearRecipe);
            }
        }
        /// <summary>
        /// Backed by _clearSampingAlarm and written to the DTO's ClearSamplingAndAlarming.
        /// </summary>
        public bool ClearSamplingAndAlarming
        {
            get
            {
                return this._clearSampingAlarm;
            }
            set
            {
                if (value == this._clearSampingAlarm)
                {
                    return;
                }
                this._clearSampingAlarm = value;
                base.NotifyOfPropertyChange(() => this.ClearSamplingAndAlarming);
            }
        }
        public bool ClearDataStore
        {
            get
            {
                return this._clearStore;
            }
            set
            {
                if (value == this._clearStore)
                {
                    return;
                }
                this._clearStore = value;
                base.NotifyOfPropertyChange(() => this.ClearDataStore);
            }
        }
        public bool ClearUser
        {
            get
            {
                return this._clearUserData;
            }
            set
            {
                if (value == this._clearUserData)
                {
                    return;
                }
                this._clearUserData = value;
                base.NotifyOfPropertyChange(() => this.ClearUser);
            }
        }
        /// <summary>
        /// Any int is accepted, including zero and negative values. No range check is made here.
        /// </summary>
        public int BuildRevision
        {
            get
            {
                return this._buildRevision;
            }
            set
            {
                if (value == this._buildRevision)
                { return; }
                this._buildRevision = value;
                base.NotifyOfPropertyChange(() => this.BuildRevision);
            }
        }
        /// <summary>
        /// Copied to and from the DTO like the clear flags.
        /// </summary>
        public bool IsAutoClose
        {
            get
            {
                return this._autoClose;
            }
            set
            {
                if(value == this._autoClose)
                {
                    return;
                }
                this._autoClose = value;
                base.NotifyOfPropertyChange(() => this.IsAutoClose);
            }
        }

        public DownloadProjectSettingsInfo()
        {
            SetDefaultValue();
        }
        /// <summary>
        /// A null dto throws NullReferenceException at the first property copy, after the defaults
        /// have been applied.
        /// </summary>
        public DownloadProjectSettingsInfo(DownloadProjectSettingsDto dto)
        {
            // Defaults go in first, then each DTO value overwrites them through the setters. A
            // value equal to its default therefore raises no notification.
            SetDefaultValue();
            this.Strage = dto.Strage;
            this.ClearDataStore = dto.ClearDataStore;
            this.ClearRecipe = dto.ClearRecipe;
            this.ClearRw = dto.ClearRw;
            this.ClearSamplingAndAlarming = dto.ClearSamplingAndAlarming;
            this.ClearUser = dto.ClearUser;
            this.BuildRevision = dto.BuildRevision;
            this.IsAutoClose = dto.IsAutoClose;
        }
        /// <summary>
        /// The target path is resolved at call time, so the file is written under whichever project
        /// is current when Save runs, not when this object was built.
        /// </summary>
        public void Save()
        {
            DataContractSerializerHelper.SaveDto<DownloadProjectSettingsDto>(this.SaveTo(), SnapSettings);
        }
        /// <summary>
        /// Writes nothing itself. It returns a new DTO filled from the current property values. The
        /// fields are an enum, bools and an int, so later changes to this object do not reach the
        /// returned DTO.
        /// </summary>
        public DownloadProjectSettingsDto SaveTo()
        {
            DownloadProjectSettingsDto dto = new DownloadProjectSettingsDto();
            dto.Strage = this.Strage;
            dto.ClearDataStore = this.ClearDataStore;
            dto.ClearRecipe = this.ClearRecipe;
            dto.ClearUser = this.ClearUser;
            dto.ClearSamplingAndAlarming = this.ClearSamplingAndAlarming;
            dto.ClearRw = this.ClearRw;
            dto.BuildRevision = this.BuildRevision;
            dto.IsAutoClose = this.IsAutoClose;

            return dto;
        }
    }
}
