/*
 * A dialog view model that edits the current project's HMI settings: network addresses for one or
 * two Ethernet ports, screen orientation, link type and brand display. The base class wraps
 * FsProjectService.CurrentProject.HMIInfo as Model. Most properties read and write
 * Model.LocalConnectionInfo directly and raise change notifications, so the binding and the model
 * stay in step. On OK, any running FSGUI and fds processes are closed first and the dual-port
 * addresses are checked. A screen rotation is then requested if the orientation changed between
 * the Normal/Reverse group and the Clockwise/Counterclockwise group, and finally the model is
 * saved to its file.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.View;
using ICSharpCode.Core;
using Caliburn.Micro;
using System.Windows.Markup;
using System.Windows;
using FenviDor.Hmi.Device;
using FenviDor.Services.Fs;
using System.Net;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Torvoto.Obdetor.Commons.Collections;
using Torvoto.Obdetor.Commons;
using FenviDor.Project;
using FenviDor.Utility;
using FenviDor.Services;
using System.Diagnostics;
using System.Threading;
using System.Windows.Controls;
using FenviDor.Model;
using FenviDor.DAL;
using Torvoto.Infrastructure;
using Csla.Core;
using System.ComponentModel;
using StringParser = ICSharpCode.Core.StringParser;
using MessageService = ICSharpCode.Core.MessageService;
using IoC = Torvoto.Infrastructure.IoC;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// HMISettingViewModel
    /// </summary>
    public class HMISettingViewModel : DialogScreenBase<HMIProjectInfo>
    {
        #region Constructors

        /// <summary>
        /// Used only by ChangeHmi to show the HMI switch dialog modally.
        /// </summary>
        private readonly IWindowManager _windowManager;
        /// <summary>
        /// Set in CreateView. ChangeHmi and the SelectionChanged handlers write to its named
        /// controls, so they need the view to have been created first.
        /// </summary>
        HMISettingView _view;

        /// <summary> HMISwitchViewModel </summary>
        HMISwitchViewModel vm;
        // 初始化画面方向
        DisplayType preDisplayType;

        /// <summary>
        /// Read from HMIBrandTypeDAL each time the view opens. It selects the FWay or FLink naming
        /// in PLinkCollection, and it also drives FLinkVisibility and BrandText.
        /// </summary>
        bool isGlobalMaticHMISetting;

        /// <summary>
        /// 默认构造
        /// </summary>
        public HMISettingViewModel(IWindowManager windowManager)
            : base(FsProjectService.CurrentProject.HMIInfo)
        {
            // The orientation is saved here, once, as preDisplayType. OK compares it with the
            // edited value to decide whether the splash screen has to rotate.
            _windowManager = windowManager;

            this.DisplayName = StringParser.Parse("${res:FenviDor.HMI.HMISetting.SetHMIProject}");

            ipValueTypeCollection = IPValueTypeCollection.Fetch();
            // 保存
            preDisplayType = FsProjectService.CurrentProject.HMIInfo.DisplayType;
        }

        /// <summary>
        /// DisplayTypeImage has no backing field and is computed from DisplayType, so bindings only
        /// refresh the picture if a change of DisplayType is passed on here.
        /// </summary>
        private void LocalConnectionInfo_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "DisplayType")
            {
                NotifyOfPropertyChange("DisplayTypeImage");
            }
        }
        #endregion Constructors

        #region Screen Attacher

        /// <summary>
        /// CreateView
        /// </summary>
        /// <returns>HMISettingView</returns>
        protected override object CreateView()
        {
            // The view reference is kept so that later code can set control text and visibility
            // directly, outside of data binding.
            this._view = new HMISettingView();

            return _view;
        }

        /// <summary>
        /// OK
        /// </summary>
        public override void OK()
        {
            // Settings must not be saved while FSGUI is running, so the user chooses between
            // cancelling and closing it.
            Process progress = ProcessHelper.GetProcessByName("FSGUI");
            if (progress != null)
            {
                string title = StringParser.Parse("${res:KillGuiRequestView.Title}");
                string message = StringParser.Parse("${res:KillGuiRequestView.Message}");

                // A result of zero or below aborts without saving. That covers the first button,
                // cancel, and a dialog closed without a choice.
                if (MessageService.ShowCustomDialog(title, message, new string[] { StringParser.Parse("${res:KillGuiRequestView.CancelButton}"), StringParser.Parse("${res:KillGuiRequestView.KillButton}") })<=0)
                {
                    return;
                }

                // Any failure while closing the processes shows the exception text and stops OK,
                // so nothing is validated or saved.
                try
                {
                    progress.Kill();
                    // Every 500 ms, any process named fds is closed. The loop ends only once a
                    // lookup finds none.
                    bool isRunning = true;
                    while (isRunning)
                    {
                        Thread.Sleep(500);
                        Process fdsProcess = ProcessHelper.GetProcessByName("fds");
                        if (fdsProcess != null)
                        {
                            fdsProcess.Kill();
                        }
                        else
                        {
                            isRunning = false;
                        }
                    }
                }
                catch (Exception ex)
                {
                    MessageService.ShowError(ex.Message);
                    return;
                }
            }

            // If validation fails, the dialog stays open and the file is left unchanged.
            if (true == this.ValidData() )
            {
                // A rotation is needed only when the orientation crosses between the two groups.
                // For example, Normal to Clockwise rotates, but Normal to Reverse or Clockwise to
                // Counterclockwise does not.
                if (((preDisplayType == DisplayType.Normal || preDisplayType == DisplayType.Reverse) && (Model.DisplayType == DisplayType.Clockwise || Model.DisplayType == DisplayType.Counterclockwise))
                    || ((preDisplayType == DisplayType.Clockwise || preDisplayType == DisplayType.Counterclockwise) && (Model.DisplayType == DisplayType.Normal || Model.DisplayType == DisplayType.Reverse)))
                {
                    FsProjectService.CurrentProject.ProjectContext.Services.SplashScreenService.RotateScreen();
                }
                // The base OK runs first, and then the model is written to the file named by
                // Model.FileName.
                base.OK();
                Model.SaveToFile(Model.FileName);
            }
        }


        protected override void OnViewOpened()
        {
            // The brand flag is refreshed before bindings read PLinkCollection, FLinkVisibility or
            // BrandText.
            isGlobalMaticHMISetting = HMIBrandTypeDAL.GetBrandTypeInfo();
            // When the selected HMI model has no second Ethernet port, a leftover checked state is
            // cleared so that ValidData does not compare a port that cannot be used.
            if (!Ethernet2Enabled && Ethernet2Checked)
            {
                Ethernet2Checked = false;
            }

            // The model belongs to the current project and outlives this dialog, so the handler is
            // added on open and removed in OnViewClosed. Without the removal, each open would add
            // another handler.
            Model.LocalConnectionInfo.PropertyChanged += LocalConnectionInfo_PropertyChanged;
            base.OnViewOpened();
        }

        protected override void OnViewClosed()
        {
            Model.LocalConnectionInfo.PropertyChanged -= LocalConnectionInfo_PropertyChanged;
            base.OnViewClosed();
        }

        #endregion Screen Attacher

        #region Properties        

        /// <summary>
        /// IP
        /// </summary>
        public IPAddress IP
        {
            // The model stores addresses as text. The getter parses that text, and the setter
            // stores value.ToString() and then notifies under the property name.
            get { return IPAddress.Parse(Model.LocalConnectionInfo.IP); }
            set 
            {
                Model.LocalConnectionInfo.IP = value.ToString();
                NotifyOfPropertyChange("IP");
            }
        }

        /// <summary>
        /// IP
        /// </summary>
        public IPAddress GateWay
        {
            get { return IPAddress.Parse(Model.LocalConnectionInfo.GateWay); }
            set
            {
                Model.LocalConnectionInfo.GateWay = value.ToString();
                NotifyOfPropertyChange("GateWay");
            }
        }

        /// <summary>
        /// IP
        /// </summary>
        public IPAddress SubnetMask
        {
            get { return IPAddress.Parse(Model.LocalConnectionInfo.SubnetMask); }
            set
            {
                Model.LocalConnectionInfo.SubnetMask = value.ToString();
                NotifyOfPropertyChange("SubnetMask");
            }
        }
        
        /// <summary>
        /// IP
        /// </summary>
        public IPAddress DNS1
        {
            get { return IPAddress.Parse(Model.LocalConnectionInfo.DNS1); }
            set
            {
                Model.LocalConnectionInfo.DNS1 = value.ToString();
                NotifyOfPropertyChange("DNS1");
            }
        }

        /// <summary>
        /// IP
        /// </summary>
        public IPAddress DNS2
        {
            get { return IPAddress.Parse(Model.LocalConnectionInfo.DNS2); }
            set
            {
                Model.LocalConnectionInfo.DNS2 = value.ToString();
                NotifyOfPropertyChange("DNS2");
            }
        }

        /// <summary>
        /// 双网口使能
        /// </summary>
        public bool Ethernet2Enabled
        {
            get
            {
                // EthernetCount is stored as text. For example, "1" enables the second port, while
                // "0", an empty value or a missing HMIConfig disables it.
                return Model.HMIConfig != null && !string.IsNullOrEmpty(Model.HMIConfig.EthernetCount) && int.Parse(Model.HMIConfig.EthernetCount) > 0;
            }
        }

        /// <summary>
        /// 是否启用双网口
        /// </summary>
        public bool Ethernet2Checked
        {
            get
            {
                return Model.LocalConnectionInfo.Ethernet2Checked;
            }
            set
            {
                Model.LocalConnectionInfo.Ethernet2Checked = value;
                NotifyOfPropertyChange("Ethernet2Checked");
            }
        }

        /// <summary>
        /// IP2
        /// </summary>
        public IPAddress IP2
        {
            get
            {
                if (!string.IsNullOrEmpty(Model.LocalConnectionInfo.IP2))
                {
                    return IPAddress.Parse(Model.LocalConnectionInfo.IP2);
                }

                return IPAddress.Any;
            }
            set
            {
                Model.LocalConnectionInfo.IP2 = value.ToString();
                NotifyOfPropertyChange("IP2");
            }
        }

        /// <summary>
        /// GateWay2
        /// </summary>
        public IPAddress GateWay2
        {
            get
            {
                if (!string.IsNullOrEmpty(Model.LocalConnectionInfo.GateWay2))
                {
                    return IPAddress.Parse(Model.LocalConnectionInfo.GateWay2);
                }

                return IPAddress.Any;
            }
            set
            {
                Model.LocalConnectionInfo.GateWay2 = value.ToString();
                NotifyOfPropertyChange("GateWay2");
            }
        }

        /// <summary>
        /// SubnetMask2
        /// </summary>
        public IPAddress SubnetMask2
        {
            get
            {
                if (!string.IsNullOrEmpty(Model.LocalConnectionInfo.SubnetMask2))
                {
                    return IPAddress.Parse(Model.LocalConnectionInfo.SubnetMask2);
                }

                return IPAddress.Any;
            }
            set
            {
                Model.LocalConnectionInfo.SubnetMask2 = value.ToString();
                NotifyOfPropertyChange("SubnetMask2");
            }
        }

        /// <summary>
        /// LanIP
        /// </summary>
        public IPAddress LanIP
        {
            get { return IPAddress.Parse(Model.LocalConnectionInfo.LanIP); }
            set
            {
                Model.LocalConnectionInfo.LanIP = value.ToString();
                NotifyOfPropertyChange("LanIP");
            }
        }

        /// <summary> IPValueTypeコレクション設定用プロパティ </summary>
        public IPValueTypeCollection ipValueTypeCollection { get; set; }

        /// <summary>DisplayType</summary>
        public ImageSource DisplayTypeImage
        {
            // A new image is built on every read from the current DisplayType. Changes reach the
            // view through LocalConnectionInfo_PropertyChanged.
            get { return GetDisplayTypeImage(Model.LocalConnectionInfo.DisplayType); }
        }

        /// <summary>HasEthernet</summary>
        public bool HasEthernet
        {
            get
            {
                // Model.HasEthernet holds display text. Only the localised "No" text counts as no
                // Ethernet, and any other text, including an empty string, counts as present.
                return Model.HasEthernet != StringParser.Parse("${res:FenviDor.HMIWizard.No}");
            }
        }

        /// <summary>HasCANPort</summary>
        public bool HasCANPort
        {
            // The result is true when at least one configured port has the device name "CAN".
            get { return Model.HMIConfig.Ports.FirstOrDefault(p => p.DeviceName == "CAN") != null; }
        }

        /// <summary>
        /// FLinkType
        /// </summary>
        public Torvoto.Obdetor.Commons.Collections.ObservableDictionary<int, string> PLinkCollection
        {
            get
            {
                // The dictionary is rebuilt on every read. Names come from FlinkDictionary when it
                // has the key, and otherwise from the fallback text in each branch.
                var dic = HMIConfigCollection.Instance.FlinkDictionary;
                var result = new ObservableDictionary<int, string>();
                // Key 0 is always present and holds the localised "not used" entry. result and ret
                // refer to the same dictionary.
                result.Add(0, FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.HMISettingViewModel.NotUse}"));
                var ret = result;
                // The configuration entry matching Model.ID decides whether key 1 is offered.
                var model = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == Model.ID);

                // The "305" branch and the "306" branch with the brand flag set both use FWay
                // fallback names. Every other case uses FLink names, and FLinkVisibility hides the
                // control in exactly the two FWay cases.
                if (ProductInformation.OemName == "305")
                {
                    // Key 1 is added only when a matching configuration exists and is not
                    // IsGimped. Keys 2 to 4 are always added, so the result has either four or
                    // five entries.
                    if (model != null && !model.IsGimped)
                    {
                        ret.Add(1, HasKey(dic, 1) ? dic[1] : "FWay");
                    }
                    ret.Add(2, HasKey(dic, 2) ? dic[2] : "FWay-2G");
                    ret.Add(3, HasKey(dic, 3) ? dic[3] : "FWay-4G");
                    ret.Add(4, HasKey(dic, 4) ? dic[4] : "FWay-Wifi");
                }
                else if (ProductInformation.OemName == "306" && isGlobalMaticHMISetting)
                {
                    if (model != null && !model.IsGimped)
                    {
                        ret.Add(1, HasKey(dic, 1) ? dic[1] : "FWay");
                    }
                    ret.Add(2, HasKey(dic, 2) ? dic[2] : "FWay-2G");
                    ret.Add(3, HasKey(dic, 3) ? dic[3] : "FWay-4G");
                    ret.Add(4, HasKey(dic, 4) ? dic[4] : "FWay-Wifi");
                }
                else
                {
                    if (model != null && !model.IsGimped)
                    {
                        ret.Add(1, HasKey(dic, 1) ? dic[1] : "FLink");
                    }
                    ret.Add(2, HasKey(dic, 2) ? dic[2] : "FLink-2G");
                    ret.Add(3, HasKey(dic, 3) ? dic[3] : "FLink-4G");
                    ret.Add(4, HasKey(dic, 4) ? dic[4] : "FLink-Wifi");
                }
                return ret;
            }
        }

        /// <summary>
        /// This tolerates a null dictionary, which PLinkCollection treats as having no names, so
        /// every entry falls back to its built-in text.
        /// </summary>
        private bool HasKey(System.Collections.Generic.Dictionary<int, string> dic, int key)
        {
            if (dic != null && dic.ContainsKey(key))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// FLink/FLinkType的可视性
        /// </summary>
        public bool FLinkVisibility
        {
            get
            {
                // These conditions match the FWay branches of PLinkCollection. Whenever FWay names
                // would be listed, the FLink control is hidden.
                if (ProductInformation.OemName == "305")
                {
                    return false;
                }

                if (ProductInformation.OemName == "306" && isGlobalMaticHMISetting)
                {
                    return false;
                }

                return true;
            }
        }

        /// <summary>
        /// 品牌的可视性
        /// </summary>
        public Visibility IsBrandVisibility
        {
            get
            {
                // The brand control is visible only when both conditions hold: the OEM name is
                // "306" and Model.FlinkVisibilty is true. Every other case collapses it.
                if (ProductInformation.OemName == "306")
                {
                    if (Model.FlinkVisibilty)
                    {
                        return Visibility.Visible;
                    }
                    else
                    {
                        return Visibility.Collapsed;
                    }
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// 品牌文本的可视性
        /// </summary>
        public Visibility IsBrandTextVisibility
        {
            get
            {
                // This depends only on the OEM name and not on the model, unlike
                // IsBrandVisibility.
                if (ProductInformation.OemName == "306")
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }
            }
        }

        /// <summary>
        /// BrandName
        /// </summary>
        public string BrandText
        {
            get
            {
                // The brand text is chosen from the flag loaded in OnViewOpened, so a change after
                // the view opened only shows after the next open.
                if (isGlobalMaticHMISetting)
                {
                    return "FLEXEMATIC";
                }
                return "TORVOTO";
            }
        }
        #endregion Properties
        #region Methods

        /// <summary>
        /// ChangeHmi
        /// </summary>
        public void ChangeHmi()
        {
            // A new switch dialog is resolved on each call, and the last one is kept in vm.
            vm = IoC.Resolve<HMISwitchViewModel>();

            var result = _windowManager.ShowDialog(vm);

            // Only a dialog result of true applies the change. False or null falls through to the
            // brand refresh at the end.
            if (result == true)
            {
                // The model's new values are copied straight into the named controls, so the view
                // shows the switched HMI even where no binding exists.
                this._view.txtHMIName.Text = Model.HMIConfig.Name;
                this._view.lblLCDSize.Text = Model.LCDSize.ToString();
                this._view.lblDisplaySize.Text = Model.DisplaySize.Name;
                this._view.lblColorBitsName.Text = Model.ColorBitsName;
                this._view.lblTPTypeName.Text = Model.TPTypeName;
                this._view.lblKeyCount.Text = Model.KeyCount.ToString();
                this._view.lblHasEthernet.Text = Model.HasEthernet;
                this._view.lblUSBHostCount.Text = Model.USBHostCount;
                this._view.lblHasSDCard.Text = Model.HasSDCard;
                this._view.lblPortCOM1.Text = Model.PortCOM1;
                this._view.lblPortCOM2.Text = Model.PortCOM2;
                this._view.lblPortCOM3.Text = Model.PortCOM3;
                this._view.lblPortCOM4.Text = Model.PortCOM4;
                this._view.lblExtendPortCount.Text = Model.ExtendPortCount;

                // The Ethernet settings group is enabled or disabled according to whether the new
                // model has Ethernet.
                this._view.grpEarthnetSetting.IsEnabled = this.HasEthernet;
                this.NotifyOfPropertyChange(() => this.HasCANPort);

                this.NotifyOfPropertyChange(() => this.Model);
                // After a successful switch, this dialog closes with a true result without going
                // through OK, so the process check, validation and save in OK do not run.
                this.TryClose(true);
                return;
            }
            // When the switch is not confirmed, the shared static brand flag in HMIBrandTypeDAL is
            // re-read from its source.
            HMIBrandTypeDAL.isGlobalMatic = HMIBrandTypeDAL.GetBrandTypeInfo();
        }

        /// <summary>Handles the SelectionChanged event of the cbxIPType control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void cbxIPType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 shows the editable text box. Any other index shows the read-only label
            // instead. Hidden keeps each control's layout space, so the form does not shift. The
            // three handlers below follow the same pattern for the subnet mask, the gateway and
            // DNS1.
            if ((sender as System.Windows.Controls.ComboBox).SelectedIndex == 0)
            {
                _view.txtIPValue.Visibility = Visibility.Visible;
                _view.lblIPValue.Visibility = Visibility.Hidden;
            }
            else
            {
                _view.txtIPValue.Visibility = Visibility.Hidden;
                _view.lblIPValue.Visibility = Visibility.Visible;
            }
        }

        /// <summary>Handles the SelectionChanged event of the cbxSubnetType control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void cbxSubnetType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as System.Windows.Controls.ComboBox).SelectedIndex == 0)
            {
                _view.txtSubnetMaskValue.Visibility = Visibility.Visible;
                _view.lblSubnetMaskValue.Visibility = Visibility.Hidden;
            }
            else
            {
                _view.txtSubnetMaskValue.Visibility = Visibility.Hidden;
                _view.lblSubnetMaskValue.Visibility = Visibility.Visible;
            }
        }

        /// <summary>Handles the SelectionChanged event of the cbxGateWayType control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void cbxGateWayType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as System.Windows.Controls.ComboBox).SelectedIndex == 0)
            {
                _view.txtGateWayValue.Visibility = Visibility.Visible;
                _view.lblGateWayValue.Visibility = Visibility.Hidden;
            }
            else
            {
                _view.txtGateWayValue.Visibility = Visibility.Hidden;
                _view.lblGateWayValue.Visibility = Visibility.Visible;
            }
        }

        /// <summary>Handles the SelectionChanged event of the cbxDNS1Type control.</summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="SelectionChangedEventArgs"/> instance containing the event data.</param>
        private void cbxDNS1Type_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if ((sender as System.Windows.Controls.ComboBox).SelectedIndex == 0)
            {
                _view.txtDNS1Value.Visibility = Visibility.Visible;
                _view.lblDNS1Value.Visibility = Visibility.Hidden;
            }
            else
            {
                _view.txtDNS1Value.Visibility = Visibility.Hidden;
                _view.lblDNS1Value.Visibility = Visibility.Visible;
            }
        }

        /// <summary>获取DisplayType Image</summary>
        /// <param name="pDisplayType">显示类型</param>
        /// <returns>Image</returns>
        private ImageSource GetDisplayTypeImage(DisplayType pDisplayType)
        {
            // Each orientation maps to a pack URI inside the FenviDor assembly.
            switch (pDisplayType)
            {
                case DisplayType.Clockwise:
                    return new BitmapImage(new Uri(@"/FenviDor;component/Images/Clockwise_A.png", UriKind.Relative));
                case DisplayType.Counterclockwise:
                    return new BitmapImage(new Uri(@"/FenviDor;component/Images/Counterclockwise_A.png", UriKind.Relative));
                case DisplayType.Reverse:
                    return new BitmapImage(new Uri(@"/FenviDor;component/Images/Reverse_A.png", UriKind.Relative));
                // Normal, and any value not listed above, both fall back to the Normal image.
                default:
                    return new BitmapImage(new Uri(@"/FenviDor;component/Images/Normal_A.png", UriKind.Relative));
            }
        }

        /// <summary>
        /// 数据验证
        /// </summary>
        /// <returns>
        /// 校验通过返回true，反之返回false
        /// </returns>
        private bool ValidData()
        {
            // The check runs only when the second port is enabled. With one port, validation
            // always passes.
            if (Ethernet2Checked)
            {
                // 要求网口1和网口2不能在同一网段
                bool invalid = true;
                // Each address and mask is split into its dotted octets, and the two are compared
                // octet by octet.
                string[] ArrayA = IP.ToString().Split('.');
                string[] ArrayB = SubnetMask.ToString().Split('.');

                string[] ArrayC = IP2.ToString().Split('.');
                string[] ArrayD = SubnetMask2.ToString().Split('.');

                for (int i = 0; i < ArrayA.Length; i++)
                {
                    uint ipA = uint.Parse(ArrayA[i]);
                    uint maskA = uint.Parse(ArrayB[i]);
                    // Each port's own mask is applied to its own address. For example, octet 20
                    // with mask 240 gives 16, and octet 30 with mask 240 also gives 16.
                    int unionA = (int)(ipA & maskA);

                    uint ipC = uint.Parse(ArrayC[i]);
                    uint maskC = uint.Parse(ArrayD[i]);
                    int unionC = (int)(ipC & maskC);

                    // A single differing network octet proves the ports are on different networks,
                    // which ends the loop and lets validation pass.
                    if (unionA != unionC)
                    {
                        invalid = false;
                        break;
                    }
                }

                // The flag is still true here only if every octet matched, which means both ports
                // share a network. The user is told, and OK keeps the dialog open.
                if (invalid)
                {
                    MessageService.ShowMessage(StringParser.Parse("${res:FenviDor.HMIWizard.IPCanNotInSameNetwork}"), StringParser.Parse("${res:FenviDor.HMIWizard.SystemInform}"));
                    return false;
                }
            }
            return true;
        }

        #endregion Methods
    }
}
