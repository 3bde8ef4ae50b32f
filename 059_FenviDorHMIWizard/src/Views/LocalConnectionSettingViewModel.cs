/*
 * View model for the local connection page of the HMI wizard. Its constructor seeds a
 * LocalConnectionInfo from the application settings. The IP, gateway, mask and DNS properties
 * convert between IPAddress values and the strings stored in that model. Setting CurrentHmiConfig
 * rebuilds the port list, and once the view exists it also rebuilds one tab per port, each backed
 * by a ComSettingViewModel that is kept by port name. ValidDataModel runs when the view unloads
 * and when a child port model changes. It checks the addresses, the second Ethernet subnet and
 * every child, then copies the IP to the parent project's Ethernet services. The LAN and FTP
 * properties write through to the parent HMIWizardViewModel.
 */
using Caliburn.Micro;
using FenviDor.Hmi.Device;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Utils;
using ICSharpCode.Core;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Torvoto.Presentation.Services;
using System;
using Csla;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMIWizard.Views
{
    /// <summary>
    /// 本地连接设置配置视图模型
    /// </summary>
    public class LocalConnectionSettingViewModel : Screen, IConfigViewModel
    {
        #region 私有字段
        /// <summary>
        /// This is created once in GetView and reused afterwards. OnViewLoaded and the tab methods
        /// rely on it already being set.
        /// </summary>
        private LocalConnectionSettingView _view;
        /// <summary>
        /// Maps a port name to its tab position. Tab 0 is the fixed first tab, so ports start at 1.
        /// </summary>
        private readonly Dictionary<string, int> _comTabIndexDict = new Dictionary<string, int>();
        /// <summary>
        /// Child view models by port name. They are validated together in ValidDataModel and
        /// receive IsCancelWizard.
        /// </summary>
        private readonly Dictionary<string, ComSettingViewModel> _comSettingViewModelDict = new Dictionary<string, ComSettingViewModel>();

        private readonly SettingsHelper _settingsHelper = SettingsHelper.Instance;
        private LocalConnectionInfo _dataModel;

        private HMIConfig _currentHmiConfig;

        #endregion

        #region 构造
        public LocalConnectionSettingViewModel()
        {
            _comTabIndexDict.Clear();
            _comSettingViewModelDict.Clear();

            _dataModel = LocalConnectionInfo.CreateAsChild();

            // IPAddress.Parse throws if any of these first-Ethernet settings is missing or not a
            // valid address.
            IP = System.Net.IPAddress.Parse(_settingsHelper.GetApplicationSettingValue("LocalHmiIP"));
            GateWay = System.Net.IPAddress.Parse(_settingsHelper.GetApplicationSettingValue("LocalHmiGateWay"));
            SubnetMask = System.Net.IPAddress.Parse(_settingsHelper.GetApplicationSettingValue("LocalHmiSubnetMask"));
            _dataModel.Port = int.Parse(_settingsHelper.GetApplicationSettingValue("LocalHmiPort"));
            DNS1 = System.Net.IPAddress.Parse(_settingsHelper.GetApplicationSettingValue("LocalHmiDns1"));
            DNS2 = System.Net.IPAddress.Parse(_settingsHelper.GetApplicationSettingValue("LocalHmiDns2"));

            string ch = _settingsHelper.GetApplicationSettingValue("Ethernet2Checked");
            // A missing or empty setting counts as unchecked. Any other value must parse as a
            // bool.
            Ethernet2Checked = !string.IsNullOrEmpty(ch) && bool.Parse(ch);

            string ip2 = _settingsHelper.GetApplicationSettingValue("LocalHmiIP2");
            // The second-Ethernet settings are optional. An empty value becomes IPAddress.Any, so
            // the string getters can still parse it later.
            IP2 = string.IsNullOrEmpty(ip2) ? System.Net.IPAddress.Any : System.Net.IPAddress.Parse(ip2);

            string gw = _settingsHelper.GetApplicationSettingValue("LocalHmiGateWay2");
            GateWay2 = string.IsNullOrEmpty(gw) ? System.Net.IPAddress.Any : System.Net.IPAddress.Parse(gw);

            string sm = _settingsHelper.GetApplicationSettingValue("LocalHmiSubnetMask2");
            SubnetMask2 = string.IsNullOrEmpty(sm) ? System.Net.IPAddress.Any : System.Net.IPAddress.Parse(sm);



            // These assignments run after the settings are read and overwrite any obtain way or
            // value types the model already had.
            ipValueTypeCollection = IPValueTypeCollection.Fetch();

            IPObtainWay = IPObtainWay.Static;

            IPType = IPValueType.Fixed;

            SubnetMaskType = IPValueType.Fixed;

            GateWayType = IPValueType.Fixed;

            DNS1Type = IPValueType.Fixed;
        }
        #endregion

        public LocalConnectionInfo DataModel { get { return _dataModel; } set { _dataModel = value; } }

        public IPObtainWay IPObtainWay { get { return _dataModel.IPObtainWay; } set { _dataModel.IPObtainWay = value; NotifyOfPropertyChange("IPObtainWay"); } }

        /// <summary>
        /// A new bitmap is built on every read. Normal, and any value not listed, falls to the
        /// default image.
        /// </summary>
        public ImageSource DisplayTypeImage
        {
            get
            {
                switch (_dataModel.DisplayType)
                {
                    case DisplayType.Clockwise:
                        return new System.Windows.Media.Imaging.BitmapImage(new Uri("/FenviDor;component/Images/Clockwise_A.png", UriKind.Relative));
                    case DisplayType.Counterclockwise:
                        return new System.Windows.Media.Imaging.BitmapImage(new Uri("/FenviDor;component/Images/Counterclockwise_A.png", UriKind.Relative));
                    case DisplayType.Reverse:
                        return new System.Windows.Media.Imaging.BitmapImage(new Uri("/FenviDor;component/Images/Reverse_A.png", UriKind.Relative));
                    default:
                        return new System.Windows.Media.Imaging.BitmapImage(new Uri("/FenviDor;component/Images/Normal_A.png", UriKind.Relative));
                }
            }
        }

        public HMIConfig CurrentHmiConfig
        {
            get { return _currentHmiConfig; }
            // The value must not be null because its Ports are enumerated. The model's ports are
            // replaced with one PortInfo per configured port, copying the ID and device name.
            set
            {
                _currentHmiConfig = value;

                _dataModel.Ports.Clear();
                foreach (var port in _currentHmiConfig.Ports)
                {
                    var pInfo = PortInfo.CreateAsChild();
                    pInfo.PortID = port.ID;
                    pInfo.PortName = port.DeviceName;
                    _dataModel.Ports.Add(pInfo);
                }

                // Before the view exists there are no tabs to rebuild. OnViewLoaded builds them
                // later from the same Ports.
                if (null != _view)
                {
                    ClearComConfigViews();
                    InitComConfigViews();
                }
            }
        }

        /// <summary>
        /// These four flags act as a radio group over one DisplayType. Setting false is ignored,
        /// and setting true switches the type and refreshes the preview image.
        /// </summary>
        public bool NormalDisplayType
        {
            get { return _dataModel.DisplayType == DisplayType.Normal; }
            set
            {
                if (value)
                {
                    _dataModel.DisplayType = DisplayType.Normal;
                    NotifyOfPropertyChange("DisplayTypeImage");
                }
            }
        }

        public bool ClockwiseDisplayType
        {
            get { return _dataModel.DisplayType == DisplayType.Clockwise; }
            set
            {
                if (value)
                {
                    _dataModel.DisplayType = DisplayType.Clockwise;
                    NotifyOfPropertyChange("DisplayTypeImage");
                }
            }
        }

        public bool CounterclockwiseDisplayType
        {
            get { return _dataModel.DisplayType == DisplayType.Counterclockwise; }
            set
            {
                if (value)
                {
                    _dataModel.DisplayType = DisplayType.Counterclockwise;
                    NotifyOfPropertyChange("DisplayTypeImage");
                }
            }
        }

        public bool ReverseDisplayType
        {
            get { return _dataModel.DisplayType == DisplayType.Reverse; }
            set
            {
                if (value)
                {
                    _dataModel.DisplayType = DisplayType.Reverse;
                    NotifyOfPropertyChange("DisplayTypeImage");
                }
            }
        }

        #region 私有的方法


        /// <summary>
        /// It uses the _view field set by GetView, not the view argument. Removing the handler
        /// before adding it keeps reloads from subscribing twice.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            _view.Unloaded -= _view_Unloaded;
            _view.Unloaded += _view_Unloaded;
            InitComConfigViews();
        }

        /// <summary>
        /// Leaving the page triggers validation. Its message boxes are shown, but the result is not
        /// used here.
        /// </summary>
        private void _view_Unloaded(object sender, RoutedEventArgs e)
        {
            ValidDataModel();
        }

        /// <summary>
        /// The first call creates and binds the view. Later calls reuse it and raise change
        /// notifications so bindings reread the current state.
        /// </summary>
        public override object GetView(object context = null)
        {
            if (null == _view)
            {
                _view = new LocalConnectionSettingView();
                ViewModelBinder.Bind(this, _view, null);
            }
            else
            {
                //这样做有点麻烦，但是至少能保证每次创建都不会出现影响
                NotifyOfPropertyChange("CurrentHmiConfig");//这样做有点麻烦，但是至少能保证每次创建都不会出现影响
                NotifyOfPropertyChange("LanVisibility");
                NotifyOfPropertyChange("Ethernet2Enabled");
            }
            return _view;
        }

        /// <summary>
        /// No tabs are built when no config is set.
        /// </summary>
        private void InitComConfigViews()
        {
            if (null != CurrentHmiConfig)
                foreach (var portInfo in _dataModel.Ports)
                {
                    CreateComConfigView(portInfo);
                }
        }

        /// <summary>
        /// Keeps only the first tab and removes every port tab. Both maps are emptied so the tab
        /// numbering starts again at 1.
        /// </summary>
        private void ClearComConfigViews()
        {
            var firstItem = (TabItem)_view.tabControl.Items[0];
            _view.tabControl.Items.Clear();
            _view.tabControl.Items.Add(firstItem);
            _comTabIndexDict.Clear();
            _comSettingViewModelDict.Clear();
        }

        /// <summary>
        /// Each port gets a tab that hosts a ComSettingViewModel's view, with its alias set from
        /// the port name. Dictionary.Add throws on a repeated port name, so names must be unique
        /// per config.
        /// </summary>
        private void CreateComConfigView(PortInfo portInfo)
        {
            var newItem = new TabItem
            {
                Tag = portInfo,
                Name = portInfo.PortName,
                Header = portInfo.PortName
            };
            portInfo.DeviceAlias = GetDeviceAliasByPort(portInfo.PortName);

            var vm = new ComSettingViewModel();
            vm.ParentViewModel = this;
            vm.CurrentHmiConfig = CurrentHmiConfig;
            vm.DataModel = portInfo;
            // Removing the handler before adding it keeps the same handler from being attached
            // twice.
            vm.DataModelChanged -= model_DataModelChnaged;
            vm.DataModelChanged += model_DataModelChnaged;
            newItem.Content = vm.GetView();
            // The index is counted before the tab is added. For example, with two ports already
            // present, the third port gets index 3, matching its position after tab 0.
            _comTabIndexDict.Add(portInfo.PortName, _comTabIndexDict.Count + 1);
            _view.tabControl.Items.Add(newItem);
            _comSettingViewModelDict.Add(portInfo.PortName, vm);
        }

        /// <summary>
        /// Maps COM0 to COM5 onto Device1 to Device6, so COM3 gives Device4. Any other name gives
        /// Device99.
        /// </summary>
        private string GetDeviceAliasByPort(string portName)
        {
            switch (portName)
            {
                case "COM0":
                    return "Device1";
                case "COM1":
                    return "Device2";
                case "COM2":
                    return "Device3";
                case "COM3":
                    return "Device4";
                case "COM4":
                    return "Device5";
                case "COM5":
                    return "Device6";
                default:
                    return "Device99";
            }
        }

        /// <summary>
        /// A child change is passed upward only when the full page validates and the child's model
        /// is one of this model's ports. Validation may show message boxes along the way.
        /// </summary>
        void model_DataModelChnaged(object sender, EventArgs args)
        {
            var comSettingViewModel = sender as ComSettingViewModel;
            if (ValidDataModel() && _dataModel.Ports.Contains(comSettingViewModel.DataModel))
            {
                CauseModelChanged();
            }
        }

        #endregion
        #region 数据更改事件触发

        /// <summary>
        /// Private backing event. The public event below only forwards add and remove to it.
        /// </summary>
        private event DataModelChnagedEventHandler _modelChnaged;

        public event DataModelChnagedEventHandler DataModelChanged
        {
            add { _modelChnaged += value; }
            remove { _modelChnaged -= value; }
        }

        private void CauseModelChanged()
        {
            if (null != _modelChnaged)
            {
                // The event is raised with this view model as sender and null arguments.
                _modelChnaged(this, null);
            }
        }

        #endregion

        private string _modelValidMessage = string.Empty;

        public string ModelValidMessage { get { return _modelValidMessage; } }
        private bool _isCancelWizard;
        /// <summary>
        /// The flag is pushed to every existing child so they skip validation too. Children created
        /// later do not receive it here.
        /// </summary>
        public bool IsCancelWizard
        {
            get { return _isCancelWizard; }
            set
            {
                _isCancelWizard = value;
                foreach (var comSetVm in _comSettingViewModelDict.Values)
                {
                    comSetVm.IsCancelWizard = value;
                }
            }
        }
        /// <summary>
        /// When the wizard is being cancelled, validation always passes. Otherwise the checks run
        /// in order and the first failure shows a message and returns false. Second-Ethernet fields
        /// are checked only when that port is checked.
        /// </summary>
        public bool ValidDataModel()
        {
            if (IsCancelWizard)
            {
                return true;
            }
            // Raising these notifications makes the bindings reread their values before the checks
            // run.
            NotifyOfPropertyChange("CurrentHmiConfig");
            NotifyOfPropertyChange("LanVisibility");
            NotifyOfPropertyChange("Ethernet2Enabled");
            _modelValidMessage = string.Empty;
            if (string.IsNullOrEmpty(_dataModel.IP) || (Ethernet2Checked && string.IsNullOrEmpty(_dataModel.IP2)))
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.HMIWizard.IPCanNotBeNull}"), StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                return false;
            }
            if (string.IsNullOrEmpty(_dataModel.GateWay) || (Ethernet2Checked && string.IsNullOrEmpty(_dataModel.GateWay2)))
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.HMIWizard.GateWayCanNotBeNull}"), StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                return false;
            }
            if (string.IsNullOrEmpty(_dataModel.DNS1))
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.HMIWizard.DNS1CanNotBeNull}"), StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                return false;
            }
            if (string.IsNullOrEmpty(_dataModel.DNS2))
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.HMIWizard.DNS2CanNotBeNull}"), StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                return false;
            }
            if (string.IsNullOrEmpty(_dataModel.SubnetMask) || (Ethernet2Checked && string.IsNullOrEmpty(_dataModel.SubnetMask2)))
            {
                MessageService.Show(StringParser.Parse("${res:FenviDor.HMIWizard.SubnetMaskCanNotBeNull}"), StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                return false;
            }

            if (Ethernet2Checked)
            {
                bool isSameIpNetwork = true;
                //两个以太网是否相通的MASK验证
                var ip1s = _dataModel.IP.ToString().Split('.');
                // Each address is split into dotted octets. The loop walks the first IP's octets
                // and indexes the others by the same position.
                var sm1s = _dataModel.SubnetMask.ToString().Split('.');
                var ip2s = _dataModel.IP2.ToString().Split('.');
                var sm2s = _dataModel.SubnetMask2.ToString().Split('.');
                for (var i = 0; i < ip1s.Length; i++)
                {
                    if ((int.Parse(ip1s[i]) & int.Parse(sm1s[i])) != (int.Parse(ip2s[i]) & int.Parse(sm2s[i])))
                    {
                        isSameIpNetwork = false;
                        break;
                    }
                }
                //两个以太网是否同网段验证
                if (isSameIpNetwork)
                {
                    MessageService.Show(StringParser.Parse("${res:FenviDor.HMIWizard.IPCanNotInSameNetwork}"), StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                    return false;
                }
            }

            // Each port child validates in turn, and the first failure shows that child's own
            // message.
            foreach (var vm in _comSettingViewModelDict.Values)
            {
                if (!vm.ValidDataModel())
                {
                    MessageService.Show(vm.ModelValidMessage, StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                    return false;
                }
            }

            //在这里把以太网修改后也修改一下所有dts节点的该IP
            var pro = this.DataModel.Parent as HMIProjectInfo;
            // Only reached after every check has passed. Each Ethernet service of the parent
            // project takes this page's IP.
            if(pro.ServiceInfo != null)
            {
                foreach(EthernetServiceInfo es in pro.ServiceInfo.EthernetServiceInfos)
                {
                    es.IP = _dataModel.IP;
                }
            }

            return true;
        }

        /// <summary>
        /// Selecting the local connection model shows tab 0. Selecting a port shows its tab, and
        /// the index lookup throws if no tab was created for that port name.
        /// </summary>
        public void ActionChangedEventInvoked(object currentObject, ActionType actionType)
        {
            if (currentObject is LocalConnectionInfo)
            {
                _view.tabControl.SelectedIndex = 0;
            }
            else if (currentObject is PortInfo && ActionType.SELECT == actionType)
            {
                var pInfo = currentObject as PortInfo;
                var tabIndex = _comTabIndexDict[pInfo.PortName];
                _view.tabControl.SelectedIndex = tabIndex;
            }
        }

        public IConfigViewModel ParentViewModel { get; set; }
        #region 跟本机HMI相关联的属性字段

        public IPValueTypeCollection ipValueTypeCollection { get; set; }

        /// <summary>
        /// Each of these value type properties writes straight into the data model and raises its
        /// own change notification.
        /// </summary>
        public IPValueType IPType { get { return _dataModel.IPType; } set { _dataModel.IPType = value; NotifyOfPropertyChange("IPType"); } }

        public IPValueType SubnetMaskType { get { return _dataModel.SubnetMaskType; } set { _dataModel.SubnetMaskType = value; NotifyOfPropertyChange("SubnetMaskType"); } }

        public IPValueType GateWayType { get { return _dataModel.GateWayType; } set { _dataModel.GateWayType = value; NotifyOfPropertyChange("GateWayType"); } }

        public IPValueType DNS1Type { get { return _dataModel.DNS1Type; } set { _dataModel.DNS1Type = value; NotifyOfPropertyChange("DNS1Type"); } }

        /// <summary>
        /// AutoIP and StaticIP act as a radio pair over IPObtainWay. Only a true value changes it.
        /// </summary>
        public bool AutoIP
        {
            get { return _dataModel.IPObtainWay == IPObtainWay.Automatic; }
            set { if (value) { _dataModel.IPObtainWay = IPObtainWay.Automatic; NotifyOfPropertyChange("IPObtainWay"); } }
        }

        public bool StaticIP
        {
            get { return _dataModel.IPObtainWay == IPObtainWay.Static; }
            set { if (value) { _dataModel.IPObtainWay = IPObtainWay.Static; NotifyOfPropertyChange("IPObtainWay"); } }
        }

        /// <summary>
        /// The address is stored as a string in the model and parsed on every read. Parse throws if
        /// the stored string is empty or invalid.
        /// </summary>
        public System.Net.IPAddress IP
        {
            get
            {
                return System.Net.IPAddress.Parse(_dataModel.IP);
            }
            set { _dataModel.IP = value.ToString(); NotifyOfPropertyChange("IP"); }
        }

        public System.Net.IPAddress GateWay
        {
            get { return System.Net.IPAddress.Parse(_dataModel.GateWay); }
            set { _dataModel.GateWay = value.ToString(); NotifyOfPropertyChange("GateWay"); }
        }

        public System.Net.IPAddress SubnetMask
        {
            get { return System.Net.IPAddress.Parse(_dataModel.SubnetMask); }
            set { _dataModel.SubnetMask = value.ToString(); NotifyOfPropertyChange("SubnetMask"); }
        }

        public System.Net.IPAddress DNS1
        {
            get { return System.Net.IPAddress.Parse(_dataModel.DNS1); }
            set { _dataModel.DNS1 = value.ToString(); NotifyOfPropertyChange("DNS1"); }
        }

        public System.Net.IPAddress DNS2
        {
            get { return System.Net.IPAddress.Parse(_dataModel.DNS2); }
            set { _dataModel.DNS2 = value.ToString(); NotifyOfPropertyChange("DNS2"); }
        }
        #endregion

        public bool Ethernet2Enabled
        {
            get
            {
                // EthernetCount is a numeric string. For example, "1" gives true, while "0", null
                // or empty gives false.
                return _currentHmiConfig != null && !string.IsNullOrEmpty(_currentHmiConfig.EthernetCount) && int.Parse(_currentHmiConfig.EthernetCount) > 0;
            }
        }

        #region Ethernet2 绑定属性
        public bool Ethernet2Checked
        {
            get { return _dataModel.Ethernet2Checked; }
            set { _dataModel.Ethernet2Checked = value; NotifyOfPropertyChange("Ethernet2Checked"); }
        }

        public System.Net.IPAddress IP2
        {
            get
            {
                return System.Net.IPAddress.Parse(_dataModel.IP2);
            }
            set { _dataModel.IP2 = value.ToString(); NotifyOfPropertyChange("IP2"); }
        }

        public System.Net.IPAddress GateWay2
        {
            get { return System.Net.IPAddress.Parse(_dataModel.GateWay2); }
            set { _dataModel.GateWay2 = value.ToString(); NotifyOfPropertyChange("GateWay2"); }
        }

        public System.Net.IPAddress SubnetMask2
        {
            get { return System.Net.IPAddress.Parse(_dataModel.SubnetMask2); }
            set { _dataModel.SubnetMask2 = value.ToString(); NotifyOfPropertyChange("SubnetMask2"); }
        }
        #endregion

        /// <summary>
        /// Kept locally and also written to the parent wizard model. ParentViewModel must be an
        /// HMIWizardViewModel before this is set.
        /// </summary>
        private bool _useLan;
        public bool UseLan
        {
            get
            {
                return _useLan;
            }
            set
            {
                _useLan = value;
                (this.ParentViewModel as HMIWizardViewModel).DataModel.UseLan = _useLan;
                NotifyOfPropertyChange(() => UseLan);
            }
        }
        /// <summary>
        /// If the config supports either flink flag, the LAN is visible only when the parent
        /// wizard's FLink is not NONE. Otherwise the config's Lan flag decides. CurrentHmiConfig
        /// must not be null.
        /// </summary>
        public bool LanVisibility
        {
            get
            {
                var hwvm = this.ParentViewModel as HMIWizardViewModel;
                if (CurrentHmiConfig.IsSupportFlink)
                {
                    return hwvm.DataModel.FLink != (int)FlexLINKType.NONE;
                }
                if (CurrentHmiConfig.IsSupportFlink2)
                {
                    return hwvm.DataModel.FLink != (int)FlexLINKType.NONE;
                }
                return CurrentHmiConfig.Lan;
                
            }
        }

        private bool _isFtp;
        public System.Net.IPAddress LanIP
        {
            get
            {
                // Parsed from the string stored in the data model on every read.
                return System.Net.IPAddress.Parse(DataModel.LanIP);
            }
            set
            {
                DataModel.LanIP = value.ToString();
                NotifyOfPropertyChange(() => LanIP);
            }
        }
        public bool IsFtp
        {
            get { return _isFtp; }
            set
            {
                _isFtp = value;
                (this.ParentViewModel as HMIWizardViewModel).DataModel.IsFtp = _isFtp;
                // Turning FTP on with no password fills in a generated password, which also goes
                // through the setter below and reaches the parent model.
                if (IsFtp && string.IsNullOrEmpty(FtpPassword))
                {
                    FtpPassword = CreateFtpPassword();
                }
                NotifyOfPropertyChange(() => IsFtp);
            }
        }
        /// <summary>
        /// Draws four random bytes from the cryptographic generator, reads them as a UInt32 and
        /// keeps the value modulo 1000000, zero-padded to six digits. For example, 1234567 gives
        /// "234567" and 42 gives "000042".
        /// </summary>
        private static string CreateFtpPassword()
        {
            var b = new byte[4];
            using (var rng = new System.Security.Cryptography.RNGCryptoServiceProvider())
            {
                rng.GetBytes(b);
            }
            return (BitConverter.ToUInt32(b, 0) % 1000000).ToString("D6");
        }
        private string _ftpPassword;
        public string FtpPassword
        {
            get { return _ftpPassword; }
            set
            {
                // Each assignment, including the generated one, is copied to the parent wizard's
                // data model.
                _ftpPassword = value;
                (this.ParentViewModel as HMIWizardViewModel).DataModel.FtpPassword = _ftpPassword;
                NotifyOfPropertyChange(() => FtpPassword);
            }
        }
    }
}
