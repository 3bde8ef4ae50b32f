/*
 * View model for the HMI global configuration screen; it wraps the GlobalConfigInfo of the given
 * HMIConfigInfo through ScreenBase. The constructor fills the lookup lists the view binds to,
 * writes defaults into the model for the screensaver window and clock address, and runs
 * validation. While the view is open, handlers on the model and on its buzzer and sound register
 * addresses turn model changes into notifications for the derived enable flags and the
 * selected-level label, or re-run validation. These handlers are attached in OnViewOpened and
 * detached in OnViewClosed. Two methods create a basic window and make it the initial or home
 * window.
 */
using System.Linq;
using System.ComponentModel;
using Csla;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Configurations.GlobalConfig;
using FenviDor.Hmi.Models;
using FenviDor.HMI.DataSource;
using FenviDor.HMIWizard;
using FenviDor.Project;
using FenviDor.View;
using FenviDor.Services.Fs;
using System;

namespace FenviDor.HMI
{
    public class GlobalConfigViewModel : ScreenBase<GlobalConfigInfo>
    {
        #region Constructor

        public GlobalConfigViewModel(HMIConfigInfo model)
            : base(model.GlobalConfigInfo)
        {
            // The display name is resolved from a ${res:...} resource key rather than written as a
            // literal.
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.GlobalConfig_Name}");
            BrightnessPercentageCollection = BrightnessPercentageCollection.Fetch();
            WindowCollection = WindowCollection.FetchWithEmptyWindow();
            // Password levels are read from the current project's user-level configuration held by
            // FsProjectService, not from the model passed in.
            PasswordLevelCollection = FsProjectService.CurrentProject.HMIConfigInfo.UserLevelConfigInfo.UserLevelInfos;
            ClockSourceScope = ClockSourceCollection.Fetch();
            BuzzerTimeScope = BuzzerTimeCollection.Fetch();
            // An unset screensaver window (Guid.Empty) defaults to the key of the first entry in
            // WindowCollection; when the collection is empty, the model is left as it is.
            if (WindowCollection.Count > 0 && Model.ScreensaverWindow == Guid.Empty)
            {
                Model.ScreensaverWindow = WindowCollection[0].Key;
            }

            // The abbreviation is refreshed first, so the emptiness check below sees the current
            // name of the configured register.
            Model.ClockAddress.UpdateAbbreviation();
            //新增时：没有地址缩写名时，显示默认当前设备的SRW
            //修改时：HMI中已经配置了时钟寄存器，但是该寄存器在该设备中已经不存在了。
            //修改时：HMI中已经配置了时钟寄存器，但是该寄存器在该设备中已经修改了地址缩写名。
            if (String.IsNullOrEmpty(Model.ClockAddress.Abbreviation))
            {
                // The fallback is the local device reported by the address device manager and its
                // register named SRW; both DeviceId and RegisterId are overwritten.
                var curPlcDevice = IoC.Resolve<FenviDor.Models.HMI.IAddressDeviceManager>().GetLocalDeviceInfo();
                Model.ClockAddress.DeviceId = curPlcDevice.DeviceId;

                Model.ClockAddress.RegisterId =
                      curPlcDevice.Registers.FirstOrDefault(t => t.Name == "SRW").Id;
            }

            // This is raised once here, so a bound label picks up the text for the level already
            // stored in the model.
            NotifyOfPropertyChange(() => SeletedUserLevel);
            // Byte-order lists are fetched by address width: the float list is fetched with DWord
            // width and the double list with QWord width, each as a separately fetched list.
            WordOrders = HighBitAndLowBitOrders.Fetch(FenviDor.Hmi.Device.Configuration.AddressWidthType.Word);
            DWordOrders = HighBitAndLowBitOrders.Fetch(FenviDor.Hmi.Device.Configuration.AddressWidthType.DWord);
            FloatOrders = HighBitAndLowBitOrders.Fetch(FenviDor.Hmi.Device.Configuration.AddressWidthType.DWord);
            QWordOrders = HighBitAndLowBitOrders.Fetch(FenviDor.Hmi.Device.Configuration.AddressWidthType.QWord);
            DoubleOrders = HighBitAndLowBitOrders.Fetch(FenviDor.Hmi.Device.Configuration.AddressWidthType.QWord);
            // Validation runs after the defaults above are written, so the rule state reflects the
            // screensaver window and clock address as filled in.
            Model.CheckRules();
            // Font library choices shown in the view: two FontLibType values, each mapped to its
            // localized display text.
            FontLibrary = new ObservableDictionary<FontLibType, string>
            {
                { FontLibType.Default, StringParser.Parse("${res:FontLibType_Default}") },
                { FontLibType.HBATANG, StringParser.Parse("${res:FontLibType_HBATANG}") }
            };
        }

        #endregion

        private Csla.NameValueListBase<int, string> _wordOrders;

        /// <summary>
        /// The setter returns early when the same instance is assigned again, so no change is
        /// announced; the other order lists and FontLibrary follow the same pattern.
        /// </summary>
        public Csla.NameValueListBase<int, string> WordOrders
        {
            get
            {
                return _wordOrders;
            }

            set
            {
                if (ReferenceEquals(value, _wordOrders))
                {
                    return;
                }

                _wordOrders = value;
                NotifyOfPropertyChange(() => WordOrders);
            }
        }

        private Csla.NameValueListBase<int, string> _dWordOrders;

        public Csla.NameValueListBase<int, string> DWordOrders
        {
            get
            {
                return _dWordOrders;
            }

            set
            {
                if (ReferenceEquals(value, _dWordOrders))
                {
                    return;
                }

                _dWordOrders = value;
                NotifyOfPropertyChange(() => DWordOrders);
            }
        }

        private Csla.NameValueListBase<int, string> _floatOrders;
        public Csla.NameValueListBase<int, string> FloatOrders
        {
            get
            {
                return _floatOrders;
            }

            set
            {
                if (ReferenceEquals(value, _floatOrders))
                {
                    return;
                }

                _floatOrders = value;
                NotifyOfPropertyChange(() => FloatOrders);
            }
        }

        private Csla.NameValueListBase<int, string> _qWordOrders;

        public Csla.NameValueListBase<int, string> QWordOrders
        {
            get
            {
                return _qWordOrders;
            }

            set
            {
                if (ReferenceEquals(value, _qWordOrders))
                {
                    return;
                }

                _qWordOrders = value;
                NotifyOfPropertyChange(() => QWordOrders);
            }
        }
        private Csla.NameValueListBase<int, string> _doubleOrders;
        public Csla.NameValueListBase<int, string> DoubleOrders
        {
            get
            {
                return _doubleOrders;
            }

            set
            {
                if (ReferenceEquals(value, _doubleOrders))
                {
                    return;
                }

                _doubleOrders = value;
                NotifyOfPropertyChange(() => DoubleOrders);
            }
        }

        private ObservableDictionary<FontLibType, string> _fontLibrary;

        public ObservableDictionary<FontLibType, string> FontLibrary
        {
            get
            {
                return _fontLibrary;
            }

            set
            {
                if (ReferenceEquals(value, _fontLibrary))
                {
                    return;
                }

                _fontLibrary = value;
                NotifyOfPropertyChange(() => FontLibrary);
            }
        }

        #region 公开的属性

        #region 亮度百分比列表属性

        /// <summary>
        /// 亮度百分比列表属性
        /// </summary>
        public BrightnessPercentageCollection BrightnessPercentageCollection
        {
            get;
            private set;
        }

        #endregion

        #region 文件名二级菜单列表

        /// <summary>
        /// 文件名二级菜单列表
        /// </summary>
        public FenviDor.HMI.DataSource.WindowCollection WindowCollection
        {
            get;
            private set;
        }

        #endregion

        #region 设置修改PLC进出密码级别的属性

        /// <summary>
        /// 设置修改PLC进出密码级别的属性
        /// </summary>
        public UserLevelInfoCollection PasswordLevelCollection
        {
            get; private set;
        }

        #endregion

        #region 时钟查询寄存器是否启用的集合
        /// <summary>
        /// 时钟查询寄存器是否启用的集合
        /// </summary>
        public ClockSourceCollection ClockSourceScope
        {
            get; private set;
        }
        #endregion

        #region 蜂鸣器查询时间的集合

        /// <summary>
        /// 蜂鸣器查询时间的集合
        /// </summary>
        public BuzzerTimeCollection BuzzerTimeScope
        {
            get; private set;
        }

        #endregion

        #region 是否可用进出密码级别

        /// <summary>
        /// 是否进出密码级别可用
        /// </summary>
        public bool CanInputScreensaverQuitPwdLevel
        {
            get
            {
                // True only when both the screensaver and its quit password are enabled;
                // Model_PropertyChanged raises the change when either flag changes.
                return Model.ScreensaverIsEnabled && Model.ScreensaverQuitPasswordIsEnabled;
            }
        }

        #endregion

        /// <summary>
        /// 蜂鸣器寄存器地址是否可用
        /// </summary>
        public bool CanInputBuzzerRegAddress
        {
            get
            {
                // The buzzer register address is editable only when the buzzer is enabled and
                // IsBuzzerReg is set.
                return Model.BuzzerIsEnabled && Model.IsBuzzerReg;
            }
        }

        /// <summary>
        /// The sound register address is editable only when sound is enabled and IsSoundReg is set;
        /// Model_PropertyChanged re-announces this flag when either one changes.
        /// </summary>
        public bool CanInputSoundRegAddress
        {
            get
            {
                return Model.SoundIsEnabled && Model.IsSoundReg;
            }
        }

        #region 返回选中的用户级别 --只读

        /// <summary>
        /// 返回选中的用户级别 --只读
        /// </summary>
        public string SeletedUserLevel
        {
            get
            {
                // Finds the level record whose Level equals the model's ScreensaverQuitPwdLevel
                // and returns its LevelAndDescription text.
                return PasswordLevelCollection.Where(c => c.Level == Model.ScreensaverQuitPwdLevel).FirstOrDefault().LevelAndDescription;
            }
        }

        #endregion

        #endregion



        #region Overrides

        /// <summary>
        /// Maps each changed model property to the derived property that depends on it, so the view
        /// re-reads the enable flags and the level label; other property names are ignored.
        /// </summary>
        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == GlobalConfigInfo.ScreensaverIsEnabledProperty.Name
                || e.PropertyName == GlobalConfigInfo.ScreensaverQuitPasswordIsEnabledProperty.Name)
                NotifyOfPropertyChange(() => CanInputScreensaverQuitPwdLevel); //修改UI控件是否可用
            else if (e.PropertyName == GlobalConfigInfo.BuzzerIsEnabledProperty.Name
                || e.PropertyName == GlobalConfigInfo.IsBuzzerRegProperty.Name)
            {
                NotifyOfPropertyChange(() => CanInputBuzzerRegAddress);  //修改UI控件是否可用
            }
            else if (e.PropertyName == GlobalConfigInfo.SoundIsEnabledProperty.Name
                || e.PropertyName == GlobalConfigInfo.IsSoundRegProperty.Name)
            {
                NotifyOfPropertyChange(() => CanInputSoundRegAddress);  //修改UI控件是否可用
            }
            else if (e.PropertyName == GlobalConfigInfo.ScreensaverQuitPwdLevelProperty.Name)
                NotifyOfPropertyChange(() => SeletedUserLevel);           //更新标签值
        }

        private void BuzzerRegAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A change to any property of the buzzer register address re-runs the model's rules
            // and then calls Refresh, so the model's validation state tracks the nested address.
            Model.CheckRules();
            Model.Refresh();
        }
        private void SoundRegAddress_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            Model.CheckRules();
            Model.Refresh();
        }
        /// <summary>
        /// Subscriptions start after the base open logic. They attach to the BuzzerRegAddress and
        /// SoundRegAddress instances the model holds at this moment.
        /// </summary>
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            Model.PropertyChanged += Model_PropertyChanged;
            Model.BuzzerRegAddress.PropertyChanged += BuzzerRegAddress_PropertyChanged;
            Model.SoundRegAddress.PropertyChanged += SoundRegAddress_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            // The same three handlers are detached before the base close logic, so the model no
            // longer holds delegates to this view model once the view closes.
            Model.PropertyChanged -= Model_PropertyChanged;
            Model.BuzzerRegAddress.PropertyChanged -= BuzzerRegAddress_PropertyChanged;
            Model.SoundRegAddress.PropertyChanged -= SoundRegAddress_PropertyChanged;
            base.OnViewClosed();
        }

        protected override object CreateView()
        {
            // Each call returns a new GlobalConfigView instance.
            return new GlobalConfigView();
        }

        #endregion

        #region 快速创建基本窗口

        /// <summary>
        /// 初始窗口快速创建基本窗口
        /// </summary>
        public void InitCreateBasicWindow()
        {
            // Asks the current project's window service to create a basic window; a result of
            // Guid.Empty means none was created, and nothing is changed.
            var windowId = (FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject?.Services).WindowService.CreateBasicWindow();
            if (windowId != Guid.Empty)
            {
                // The window list is re-fetched and announced before InitWindow is set, so lists
                // bound to WindowCollection are replaced ahead of the selection change.
                WindowCollection = WindowCollection.FetchWithEmptyWindow();
                NotifyOfPropertyChange(() => WindowCollection);
                Model.InitWindow = windowId;
                // The expression yields the name InitWindow, which is raised on this view model
                // rather than on the model; Model.Refresh follows.
                NotifyOfPropertyChange(() => Model.InitWindow);
                Model.Refresh();
            }
        }
        /// <summary>
        /// 首位窗口快速创建基本窗口
        /// </summary>
        public void HomeCreateBasicWindow()
        {
            // Same sequence as InitCreateBasicWindow, except that the new window becomes
            // HomeWindowId.
            var windowId = (FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject?.Services).WindowService.CreateBasicWindow();
            if (windowId != Guid.Empty)
            {
                WindowCollection = WindowCollection.FetchWithEmptyWindow();
                NotifyOfPropertyChange(() => WindowCollection);
                Model.HomeWindowId = windowId;
                NotifyOfPropertyChange(() => Model.HomeWindowId);
                Model.Refresh();
            }
        }

        #endregion
        /// <summary>
        /// Fixed key GlobalConfig, exposed as a read-only auto-property.
        /// </summary>
        public string HelpContextKey { get; } = "GlobalConfig";
    }
}
