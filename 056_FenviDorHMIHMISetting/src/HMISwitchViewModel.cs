/*
 * Lets the user pick a different HMI model for the open project and then replaces the project's
 * HMI with it. The model is the current project's HMI info. The device list is the global HMI
 * config collection, minus any entry whose name matches the current model. Setting DataModel
 * rebuilds the port and touch panel texts and raises change notices for the derived display
 * properties. The two brand flag properties flip a shared flag and reload the list through
 * ChangedSource. SwitchComplete runs a chain of checks and confirmations, returning early on any
 * refusal, before it replaces the HMI, saves, clears build folders and may reopen the project.
 * OnViewLoaded and the handlers use _view, which only GetView assigns.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Caliburn.Micro;
using ICSharpCode.Core;
using Csla;
using Torvoto.Presentation.Services;
using FenviDor.Asynchronous;
using FenviDor.DAL;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Window;
using FenviDor.HMI.HMISetting.HmiReplacing;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using FenviDor.View;
using System.Windows.Controls;
using System;
using System.IO;
using System.Threading;

namespace FenviDor.HMI.HMISetting
{
    public class HMISwitchViewModel : ScreenBase<HMIProjectInfo>
    {
        /// <summary>
        /// Localized text for each touch panel type, filled in the constructor by
        /// InitTpTypeBindingData; the DataModel setter indexes it directly, so a TpType outside its
        /// three keys throws KeyNotFoundException.
        /// </summary>
        private readonly Dictionary<TPType, string> _tpTypeStringDict = new Dictionary<TPType, string>();

        /// <summary>
        /// Injected replace service; SwitchComplete calls it to perform the actual swap of HMI
        /// models.
        /// </summary>
        private readonly IHmiReplaceService _hmiReplaceService;

        /// <summary>
        /// Dialog view, created and bound once by GetView; OnViewLoaded, the selection handler and
        /// ChangedSource read its controls.
        /// </summary>
        private HMISwitchView _view;

        /// <summary>
        /// Set in OnViewLoaded and cleared only when the selection handler replaces a -1 selection
        /// with the first item.
        /// </summary>
        private bool isInit = false;

        /// <summary>
        /// Brand flag shared by BrandString and both brand flag properties; loaded from
        /// HMIBrandTypeDAL when the view loads and passed to UpdataBrandTypeInfo in SwitchComplete.
        /// </summary>
        private bool isGlobalMaticChange = false;

        /// <summary>
        /// Written by the HmiConfigCollection setter; the getter recomputes its list from the
        /// global collection instead of reading this field.
        /// </summary>
        public List<HMIConfig> _hmiConfigCollection;

        /// <summary>
        /// COM1 to COM4 display texts are set only by the DataModel setter, which first resets all
        /// four to the localized "none" text.
        /// </summary>
        private string _portCOM1 = string.Empty;

        private string _portCOM2 = string.Empty;

        private string _portCOM3 = string.Empty;

        private string _portCOM4 = string.Empty;

        /// <summary>
        /// Stored by the BrandVisiblity setter; the getter computes its value from the OEM name
        /// instead.
        /// </summary>
        private Visibility _brandVisiblity;

        /// <summary>
        /// Last value assigned through TorvotoType; the getter reads isGlobalMaticChange instead.
        /// </summary>
        private bool _torvotoType = false;

        /// <summary>
        /// Last value assigned through DalvatoType; the getter reads isGlobalMaticChange instead.
        /// </summary>
        private bool _dalvatoType = false;

        private string _TPTypeString = string.Empty;

        /// <summary>
        /// HMI config chosen in the combo box; null until a selection, and every derived display
        /// property returns empty or false while it is null.
        /// </summary>
        private HMIConfig _dataModel;

        /// <summary>
        /// Binds the model to the current project's HMI info at construction. The touch panel
        /// dictionary is filled here because the DataModel setter needs it.
        /// </summary>
        public HMISwitchViewModel(IHmiReplaceService hmiReplaceService)
        {
            _hmiReplaceService = hmiReplaceService;
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.Switch}");
            base.Model = FsProjectService.CurrentProject.HMIInfo;
            InitTpTypeBindingData();
        }

        /// <summary>
        /// Returns a new view on each call and does not assign _view.
        /// </summary>
        protected override object CreateView()
        {
            return new HMISwitchView();
        }

        /// <summary>
        /// Reads the stored brand flag, then arms the first-selection fallback. The view's parent
        /// is cast to a Window and used directly, so the view must be hosted in a Window. The
        /// handler is subscribed before SelectedIndex is set, so that assignment reaches it when it
        /// changes the selection.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);

            isGlobalMaticChange = HMIBrandTypeDAL.GetBrandTypeInfo();

            isInit = true;
            
            System.Windows.Window window = (view as FrameworkElement).Parent as System.Windows.Window;
            window.ResizeMode = ResizeMode.NoResize;
            window.ShowInTaskbar = false;
            window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            _view.comboBoxDeviceType.SelectionChanged += comboBoxDeviceType_SelectionChanged;
            _view.comboBoxDeviceType.SelectedIndex = 0;
        }

        /// <summary>
        /// Creates and binds the view only on the first call and returns the same instance
        /// afterwards; ViewModelBinder.Bind applies Caliburn.Micro conventions, which can link
        /// named controls to members of the same name.
        /// </summary>
        public override object GetView(object context=null)
        {
            if (_view == null)
            {
                _view = new HMISwitchView();
                ViewModelBinder.Bind(this, _view, null);
            }

            return _view;
        }

        #region 属性

        /// <summary>
        /// Each read builds a new list from HMIConfigCollection.Instance, dropping entries whose
        /// Name equals the current model's Name. The setter only stores and notifies, so bound
        /// controls re-read this getter.
        /// </summary>
        public List<HMIConfig> HmiConfigCollection
        {
            get
            {
                return HMIConfigCollection.Instance.ToList().Where(hmiConfig => hmiConfig.Name != this.Model.Name).ToList();
            }
            set
            {
                this._hmiConfigCollection = value;
                this.NotifyOfPropertyChange("HmiConfigCollection");
            }
        }

        /// <summary>
        /// Yes or no text for the selected model's Ethernet support; empty while nothing is
        /// selected.
        /// </summary>
        public string HasEthernet
        {
            get
            {
                if (this.DataModel == null)
                {
                    return string.Empty;
                }

                if (!this._dataModel.HasEthernet)
                {
                    return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.No}");
                }

                return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.Yes}");
            }
        }
        
        /// <summary>
        /// Shows the parsed count plus one: an EthernetCount of "1" displays "2". An empty or
        /// non-numeric value falls back to the HasEthernet yes/no text.
        /// </summary>
        public string EthernetCount
        {
            get
            {
                if (this.DataModel == null)
                {
                    return string.Empty;
                }
                else
                {
                    int count;
                    if (!string.IsNullOrEmpty(this.DataModel.EthernetCount) && int.TryParse(this.DataModel.EthernetCount, out count))
                    {
                        return (count + 1).ToString();
                    }
                    else
                    {
                        return HasEthernet;
                    }
                    
                }
            }
        }
        
        /// <summary>
        /// Yes or no text for SD card support, with the "no" text read from the HMIWizard resource
        /// key; empty while nothing is selected.
        /// </summary>
        public string HasSDCard
        {
            get
            {
                if (this.DataModel == null)
                {
                    return string.Empty;
                }

                if (!this._dataModel.HasSDCard)
                {
                    return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.No}");
                }

                return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.Yes}");
            }
        }

        /// <summary>
        /// Display text of COM1's communication types, such as the backslash-joined names built by
        /// GetPortString.
        /// </summary>
        public string PortCOM1
        {
            get
            {
                return this._portCOM1;
            }

            set
            {
                this._portCOM1 = value;
                this.NotifyOfPropertyChange("PortCOM1");
            }
        }

        public string PortCOM2
        {
            get
            {
                return this._portCOM2;
            }

            set
            {
                this._portCOM2 = value;
                this.NotifyOfPropertyChange("PortCOM2");
            }
        }

        public string PortCOM3
        {
            get
            {
                return this._portCOM3;
            }

            set
            {
                this._portCOM3 = value;
                this.NotifyOfPropertyChange("PortCOM3");
            }
        }

        public string PortCOM4
        {
            get
            {
                return this._portCOM4;
            }

            set
            {
                this._portCOM4 = value;
                this.NotifyOfPropertyChange("PortCOM4");
            }
        }

        /// <summary>
        /// A ColorBits of 1 gives the single-colour text; any other value is prefixed to the
        /// bits-colour text, for example 16 gives "16" followed by that text.
        /// </summary>
        public string ColorBitsName
        {
            get
            {
                if (this._dataModel != null)
                {
                    if (1 == this._dataModel.ColorBits)
                    {
                        return FenviDor.Services.Fs.StringParser.Parse("${res:Wizard.ColorBits.SingleColor}");
                    }
                    return this._dataModel.ColorBits + FenviDor.Services.Fs.StringParser.Parse("${res:Wizard.ColorBits.BitsColor}");
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Maps the three known touch panel types to their texts; any other TpType value, or no
        /// selection, gives an empty string.
        /// </summary>
        public string TPTypeName
        {
            get
            {
                if (this._dataModel != null)
                {
                    if (this._dataModel.TpType == TPType.Res)
                    {
                        return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.Res}");
                    }
                    else if (this._dataModel.TpType == TPType.Cap)
                    {
                        return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.Cap}");
                    }
                    else if (this._dataModel.TpType == TPType.NA)
                    {
                        return ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.NA}");
                    }
                }
                return string.Empty;
            }
        }

        /// <summary>
        /// Same touch panel text, taken from _tpTypeStringDict and assigned only by the DataModel
        /// setter.
        /// </summary>
        public string TPTypeString
        {
            get
            {
                return this._TPTypeString;
            }

            set
            {
                this._TPTypeString = value;
                this.NotifyOfPropertyChange("TPTypeString");
            }
        }

        /// <summary>
        /// Returns the alternate brand name only when the OEM name equals "306" and the brand flag
        /// is set; every other case returns the default brand name.
        /// </summary>
        public string BrandString
        {
            get
            {
                if (ProductInformation.OemName == "306" && this.isGlobalMaticChange)
                {
                    return "DALVATO";
                }
                return "TORVOTO";
            }
        }

        /// <summary>
        /// Visible only for the OEM name "306", matching the only case in which BrandString can
        /// show the alternate brand.
        /// </summary>
        public Visibility BrandVisiblity
        {
            get
            {
                if (ProductInformation.OemName == "306")
                {
                    return Visibility.Visible;
                }
                return Visibility.Collapsed;
            }
            set
            {
                this._brandVisiblity = value;
                NotifyOfPropertyChange(()=>BrandVisiblity);
            }
        }

        /// <summary>
        /// The getter is the negation of the shared flag, so this property and DalvatoType always
        /// read as opposites. Only a true assignment clears the flag, locally and on
        /// HMIBrandTypeDAL, and reloads the list; false only stores the backing field and notifies.
        /// </summary>
        public bool TorvotoType
        {
            get { return !isGlobalMaticChange; }
            set
            {
                _torvotoType = value;
                if (value)
                {
                    isGlobalMaticChange = false;
                    HMIBrandTypeDAL.isGlobalMatic = false;
                    ChangedSource();
                }
                NotifyOfPropertyChange("TorvotoType");
            }
        }

        /// <summary>
        /// This mirrors TorvotoType. True sets the alternate brand flag globally and reloads the
        /// list.
        /// </summary>
        public bool DalvatoType
        {
            get { return isGlobalMaticChange; }
            // A false assignment leaves the shared flag untouched. A true one sets it both here
            // and on HMIBrandTypeDAL before ChangedSource reloads the list and selects its first
            // entry.
            set
            {
                _dalvatoType = value;
                if (value)
                {
                    isGlobalMaticChange = true;
                    HMIBrandTypeDAL.isGlobalMatic = true;
                    ChangedSource();
                }
                NotifyOfPropertyChange("DalvatoType");
            }
        }

        /// <summary>
        /// An ExtendPortCount of 0 shows the localized "none" text; any other value shows the
        /// number itself.
        /// </summary>
        public string ExtendPortCountStr
        {
            get
            {
                if (DataModel == null)
                {
                    return string.Empty;
                }
                else
                {
                    if (DataModel.ExtendPortCount == 0)
                    {
                        return FenviDor.Services.Fs.StringParser.Parse("${res:无}");
                    }
                    else
                    {
                        return DataModel.ExtendPortCount.ToString();
                    }
                }
            }
        }

        
        /// <summary>
        /// The selected HMI config. The setter first resets the four port texts and the touch panel
        /// text so ports missing from the new model show "none", then fills them from the model's
        /// ports. It finally raises notices for the derived properties.
        /// </summary>
        public HMIConfig DataModel
        {
            get
            {
                return this._dataModel;
            }
            set
            {
                this._dataModel = value;

                string noneStr = FenviDor.Services.Fs.StringParser.Parse("${res:无}");

                this.PortCOM1 = noneStr;
                this.PortCOM2 = noneStr;
                this.PortCOM3 = noneStr;
                this.PortCOM4 = noneStr;
                this.TPTypeString = string.Empty;
                if (this._dataModel != null)
                {
                    // Throws KeyNotFoundException if TpType is not one of the three keys added by
                    // InitTpTypeBindingData.
                    this.TPTypeString = _tpTypeStringDict[_dataModel.TpType];

                    // Only ports named exactly COM1 to COM4 are shown; others, such as CAN, are
                    // skipped here. If a name repeats, the last matching port wins.
                    foreach (var item in this._dataModel.Ports)
                    {
                        switch (item.DeviceName)
                        {
                            case "COM1":
                                this.PortCOM1 = this.GetPortString(item);
                                break;
                            case "COM2":
                                this.PortCOM2 = this.GetPortString(item);
                                break;
                            case "COM3":
                                this.PortCOM3 = this.GetPortString(item);
                                break;
                            case "COM4":
                                this.PortCOM4 = this.GetPortString(item);
                                break;
                            default:
                                break;
                        }
                    }

                    // The DataModel notice is raised only for a non-null model, while the derived
                    // notices below are raised in both cases, so a null selection still clears
                    // those texts.
                    this.NotifyOfPropertyChange("DataModel");
                }
                this.NotifyOfPropertyChange(() => DataModelHasCANPort);
                this.NotifyOfPropertyChange(() => ColorBitsName);
                this.NotifyOfPropertyChange(() => EthernetCount);
                this.NotifyOfPropertyChange(() => HasSDCard);
                this.NotifyOfPropertyChange(() => TPTypeName);
                this.NotifyOfPropertyChange(() => TPTypeString);
                this.NotifyOfPropertyChange(() => ExtendPortCountStr);
            }
        }

        /// <summary>
        /// Model中是否有CAN口
        /// </summary>
        public bool ModelHasCANPort
        {
            get
            {
                // True when the current project's own HMI config has a port named exactly "CAN".
                return this.Model.HMIConfig.Ports.FirstOrDefault(p => p.DeviceName == "CAN") != null;
            }
        }

        /// <summary>
        /// DataModel中是否有CAN口
        /// </summary>
        public bool DataModelHasCANPort
        {
            get
            {
                if (this.DataModel == null)
                {
                    return false;
                }
                // Same "CAN" test as ModelHasCANPort, applied to the selected config.
                return this.DataModel.Ports.FirstOrDefault(p => p.DeviceName == "CAN") != null;
            }
        }
        #endregion

        #region 事件

        #region SwitchHmiType
        /// <summary>
        /// On the first selection after load, if candidates exist and the combo box has no
        /// selection, it forces index 0, selects the first candidate as DataModel and clears
        /// isInit. Apart from that fallback, it does not assign DataModel. The finish button is
        /// then enabled exactly when a DataModel is selected.
        /// </summary>
        void comboBoxDeviceType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (isInit)
            {
                if (HmiConfigCollection.Count > 0)
                {
                    if (-1 == _view.comboBoxDeviceType.SelectedIndex)
                    {
                        _view.comboBoxDeviceType.SelectedIndex = 0;
                        this.DataModel = HmiConfigCollection[0];
                        isInit = false;
                    }
                }
            }


            if (_dataModel != null)
            {
                _view.SwitchComplete.IsEnabled = true;
            }
            else
            {
                _view.SwitchComplete.IsEnabled = false;
            }
        }
        
        #endregion
        
        /// <summary>
        /// 取得COM口组合字符串
        /// </summary>
        /// <param name="port"></param>
        /// <returns></returns>
        private string GetPortString(PortConfig port)
        {
            // Joins the port's communication type names with backslashes and turns underscores
            // into hyphens; for example, names "A_B" and "C" give "A-B\C". An empty type list
            // gives an empty string.
            string com = string.Empty;

            if (port.CommunicationTypes.Count > 0)
            {
                foreach (CommunicationType item in port.CommunicationTypes)
                {
                    com += Enum.GetName(typeof(CommunicationType), item);

                    com += "\\";
                }
                // Drops the trailing backslash left by the loop; the Count > 0 guard keeps the
                // string non-empty here.
                com = com.Substring(0, com.Length - 1);

                com = com.Replace("_", "-");
            }

            return com;
        }

        /// <summary>
        /// 初始TP绑定数据初始化
        /// </summary>
        private void InitTpTypeBindingData()
        {
            // Cleared first so that a second call cannot fail with duplicate-key ArgumentException
            // from Add.
            this._tpTypeStringDict.Clear();
            this._tpTypeStringDict.Add(TPType.Res, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.Res}"));
            this._tpTypeStringDict.Add(TPType.Cap, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.Cap}"));
            this._tpTypeStringDict.Add(TPType.NA, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.NA}"));
        }

        /// <summary>
        /// 改变数据来源
        /// </summary>
        private void ChangedSource()
        {
            // Rebuilds the candidate list from the global collection with the same name filter as
            // the HmiConfigCollection getter. It then assigns the list through the setter to raise
            // the change notice, resets the combo box to index 0 and selects the first candidate
            // as DataModel.
            List<HMIConfig> list = null;
            list =
                HMIConfigCollection.Instance.ToList();
            list = list.Where(hmiConfig => hmiConfig.Name != this.Model.Name).ToList();
            this.HmiConfigCollection = list;
            _view.comboBoxDeviceType.SelectedIndex = 0;
            this.DataModel = HmiConfigCollection[0];
        }

        public void CancelConfig()
        {
            // Closes with a false result; the brand flag already written to
            // HMIBrandTypeDAL.isGlobalMatic by the brand properties stays as set.
            this.TryClose(false);
        }
        #endregion

        /// <summary>
        /// Runs the switch to _dataModel in stages: reduced-model and Ethernet HMI checks, change
        /// detection, a warning confirmation, a port-in-use block and a new-feature prompt. It then
        /// replaces, saves, cleans build output and may restart. Any refusal returns before
        /// anything is changed.
        /// </summary>
        public void SwitchComplete()
        {
            HMIConfig dataModelConfig = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == this._dataModel.ID);
            IHmiWindowService windowService = HmiServices.ProjectService.CurrentProject?.Services.WindowService;
            // The reduced-model checks apply only when the target is flagged IsGimped and a window
            // service exists. With more than 50 basic windows the switch is refused; otherwise the
            // user must confirm with OK.
            if (dataModelConfig != null && dataModelConfig.IsGimped && windowService != null)
            {
                if (windowService.WindowManager.BasicWindows.Count > 50)
                {
                    FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:ChangeHmi_ToGimpedHmi}"), null);
                    return;
                }
                MessageBoxResult result = Torvoto.Presentation.Services.MessageService.Show(
                    FenviDor.Services.Fs.StringParser.Parse("${res:ChangeHmi_DataUnsaveMessage}"),
                     FenviDor.Services.Fs.StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"),
                    MessageBoxButton.OKCancel);
                if (result != MessageBoxResult.OK)
                {
                    return;
                }
            }
            bool displaySizeChanged = false;
            bool runtimeChanged = false;
            bool portInUse = false;
            bool secondEthernetLost = false;
            bool structTagSupportChanged = false;
            var project = FsProjectService.GetCurrentHMIInfo();
            HMIConfig currentHmiConfig = project.HMIConfig;
            HMIConfig config = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == this._dataModel.ID);
            EthernetConnectionInfo ethernetConnectionInfo = project.EthernetConnectionInfo;
            // Every Ethernet HMI connection must refer to an HMIID still found in the collection;
            // the first missing one is shown in the message and the switch stops.
            if (((ethernetConnectionInfo != null) ? ethernetConnectionInfo.EthernetHMIInfos?.Count : null) > 0)
            {
                foreach (EthernetHMIInfo item in project.EthernetConnectionInfo?.EthernetHMIInfos)
                {
                    if (HMIConfigCollection.Instance.GetHmiConfig(item.HMIID) == null)
                    {
                        Torvoto.Presentation.Services.MessageService.Show(FenviDor.Services.Fs.StringParser.Parse("${res:EthernetHmiInfoNotFoundException}").FormatWith(item.HMIID) + FenviDor.Services.Fs.StringParser.Parse("${res:EthernetHmiInfoNotFoundException_Tips}"));
                        return;
                    }
                }
            }
            // The change flags are computed only when both the current and target configs exist;
            // otherwise they all stay false.
            if (currentHmiConfig != null && config != null)
            {
                if (currentHmiConfig.DisplaySize != null)
                {
                    // Compares both dimensions, so 800x480 against 800x600 counts as a change; a
                    // null current size counts as no change.
                    displaySizeChanged = (currentHmiConfig.DisplaySize.X != config.DisplaySize.X || currentHmiConfig.DisplaySize.Y != config.DisplaySize.Y);
                }
                if (!string.IsNullOrEmpty(currentHmiConfig.Runtime))
                {
                    // Compared case-insensitively, so "abc" and "ABC" match; an empty current
                    // runtime never counts as a change.
                    runtimeChanged = !currentHmiConfig.Runtime.Equals(config.Runtime, StringComparison.OrdinalIgnoreCase);
                }
                bool ethernetInUse;
                // Ethernet counts as in use only when moving from a model with Ethernet to one
                // without. That requires Ethernet HMI, PLC or internet PLC connections, or
                // Ethernet service entries.
                if (currentHmiConfig.HasEthernet && !config.HasEthernet)
                {
                    EthernetConnectionInfo connectionInfo = project.EthernetConnectionInfo;
                    if (connectionInfo != null && (connectionInfo.EthernetHMIInfos?.Count > 0 || connectionInfo.EthernetPLCInfos?.Count > 0 || connectionInfo.InternetPLCInfos?.Count > 0))
                    {
                        ethernetInUse = true;
                    }
                    else
                    {
                        ServiceInfo serviceInfo = project.ServiceInfo;
                        ethernetInUse = serviceInfo != null && serviceInfo.EthernetServiceInfos.Count > 0;
                    }
                }
                else
                {
                    ethernetInUse = false;
                }
                portInUse = ethernetInUse;
                // The COM check runs only when Ethernet did not already block the switch and both
                // configs list ports. removedPorts are the current ports absent from the target
                // according to PortConfigComparer.
                if (!portInUse && currentHmiConfig.Ports != null && currentHmiConfig.Ports.Count > 0 && config.Ports != null && config.Ports.Count > 0)
                {
                    List<PortConfig> removedPorts = currentHmiConfig.Ports.Except(config.Ports, new PortConfigComparer()).ToList<PortConfig>();
                    List<PortInfo> allUsedCOMPorts = (project.LocalConnectionInfo.UsedPortInfos).ToList<PortInfo>();
                    string keyboardComPort = project.KeyboardInfo?.ComPort;
                    // A serial keyboard's COM port is added to the used ports if it is not already
                    // listed.
                    if (project.KeyboardInfo.PortType == KeyboardPortType.Serial && (from x in allUsedCOMPorts
                                                                                            where x.PortName.Equals(keyboardComPort)
                                                                                            select x).Count<PortInfo>() == 0)
                    {
                        allUsedCOMPorts.Add(new PortInfo
                        {
                            PortName = keyboardComPort
                        });
                    }
                    string printerComPort = project.PrinterInfo?.Tongxun;
                    // A small printer in use adds its port the same way, so both devices count as
                    // port users.
                    if (project.PrinterInfo.IsUsePrint && project.PrinterInfo.PrinterType == PrinterType.smallPrint && (from x in allUsedCOMPorts
                                                                                                                 where x.PortName.Equals(printerComPort)
                                                                                                                 select x).Count<PortInfo>() == 0)
                    {
                        allUsedCOMPorts.Add(new PortInfo
                        {
                            PortName = printerComPort
                        });
                    }
                    if (allUsedCOMPorts != null && allUsedCOMPorts.Count > 0)
                    {
                        // Blocks when any removed port's DeviceName equals a used port name. For
                        // example, if the current model has COM1 and COM2, the target has only
                        // COM1, and the keyboard uses COM2, the switch is blocked.
                        portInUse = removedPorts.Any(P => allUsedCOMPorts.Any(u => u.PortName.Equals(P.DeviceName)));
                    }
                }
                int currentEthernetCount;
                // True when the current EthernetCount parses above 0 and the target's is empty or
                // "0"; "1" to "0" sets it.
                secondEthernetLost = (int.TryParse(currentHmiConfig.EthernetCount, out currentEthernetCount) &&
                          currentEthernetCount > 0 && (string.IsNullOrEmpty(config.EthernetCount) || config.EthernetCount == "0"));
                // Set for a change in either direction of struct tag support.
                structTagSupportChanged = (currentHmiConfig.IsSupportVariableTag != config.IsSupportVariableTag);
            }
            // Builds one numbered warning for the detected changes; display and runtime changes
            // alone give "1. …" and "2. …" before the confirm text. Cancel is the default and
            // aborts.
            if (displaySizeChanged || runtimeChanged || secondEthernetLost || structTagSupportChanged)
            {
                string warningMessage = string.Empty;
                int index = 1;
                if (displaySizeChanged)
                {
                    warningMessage += string.Format("{0}. {1}\r\n\r\n", index++, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.SwitchWarningMessage.DisplaySize}"));
                }
                if (runtimeChanged)
                {
                    warningMessage += string.Format("{0}. {1}\r\n\r\n", index++, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.SwitchWarningMessage.Runtime}"));
                }
                if (secondEthernetLost)
                {
                    warningMessage += string.Format("{0}. {1}\r\n\r\n", index++, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.SwitchWarningMessage.SupportEthernet2}"));
                }
                if (structTagSupportChanged)
                {
                    warningMessage += string.Format("{0}. {1}\r\n\r\n", index++, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.SwitchWarningMessage.SupportStructTag}"));
                }
                warningMessage += ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.SwitchWarningMessage.Confirm}");
                if (Torvoto.Presentation.Services.MessageService.Show(warningMessage, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.SwitchWarning}"), System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.Cancel, false) == System.Windows.MessageBoxResult.Cancel)
                {
                    return;
                }
            }
            // A port in use stops the switch even after the warnings were accepted; the message
            // offers only OK.
            if (portInUse)
            {
                Torvoto.Presentation.Services.MessageService.Show(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.SwitchWarningMessage.COM}"), ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.Warning}"), System.Windows.MessageBoxButton.OK, System.Windows.MessageBoxImage.Exclamation, System.Windows.MessageBoxResult.OK, false);
                return;
            }
            bool needChangeProject = false;
            bool needRestart = false;
            // Only a target in HMINewFeature needs this step. From a model outside that set, the
            // user is asked, and OK or Yes sets both needChangeProject and needRestart; any other
            // answer still continues without them. Between two models in the set, only a restart
            // is marked.
            if (PIDUtils.HMINewFeature.Contains(dataModelConfig.ID))
            {
                if (!PIDUtils.HMINewFeature.Contains(currentHmiConfig.ID))
                {
                    string content = null;
                    // The question names the 6300 or 7300 series, F110, or otherwise the target's
                    // Name, depending on which ID set contains the target.
                    if (PIDUtils.HMI63Series.Contains(dataModelConfig.ID))
                    {
                        content = string.Format(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Are.you.using.the.new.features.of.the.6300.series}"), "6300");
                    }
                    else if (PIDUtils.HMI73Series.Contains(dataModelConfig.ID))
                    {
                        content = string.Format(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.Are.you.using.the.new.features.of.the.6300.series}"), "7300");
                    }
                    else if (PIDUtils.HMI110.Contains(dataModelConfig.ID))
                    {
                        content = string.Format(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.SwitchToNewFeature}"), "F110");
                    }
                    else
                    {
                        content = string.Format(ICSharpCode.Core.StringParser.Parse("${res:FenviDor.SwitchToNewFeature}"), dataModelConfig.Name);
                    }
                    MessageBoxResult messageBoxResult = Torvoto.Presentation.Services.MessageService.Show(content, ICSharpCode.Core.StringParser.Parse("${res:FenviDor.CombinationBrowser.CombinationBrowser.SystemNote}"), System.Windows.MessageBoxButton.OKCancel, System.Windows.MessageBoxImage.Question, System.Windows.MessageBoxResult.Cancel, false);
                    if (messageBoxResult == System.Windows.MessageBoxResult.Yes || messageBoxResult == System.Windows.MessageBoxResult.OK)
                    {
                        needChangeProject = true;
                        needRestart = true;
                    }
                }
                else
                {
                    needRestart = true;
                }
            }
            PerfLog.AddPerfLog(string.Format("Switch HMI: {0} -> {1}", base.Model.ID, this._dataModel.ID), LogType.UserOperationLog);
            // The work below runs inside a wait dialog that is disposed when the using block ends;
            // the brand flag is written before the HMI is replaced.
            using (IProgressMonitor progressMonitor = AsynchronousWaitDialog.ShowWaitDialog(FenviDor.Services.Fs.StringParser.Parse("${res:Progress.ReplaceHmi}")))
            {
                HMIBrandTypeDAL.UpdataBrandTypeInfo(isGlobalMaticChange);
                progressMonitor.Progress = double.NaN;
                // Replace receives the old config and display type from the model before its ID is
                // updated, plus whether the project itself must be changed.
                this._hmiReplaceService.Replace(base.Model.ProjectContext, base.Model.HMIConfig, base.Model.LocalConnectionInfo.DisplayType, 
                    this._dataModel, needChangeProject);
                // When the target ID already equals the model's ID, the model first passes through
                // another fixed ID. A target of 2110 goes through 1052, and any other through
                // 2110, so the final assignment always comes from a different value.
                if (base.Model.ID == _dataModel.ID)
                {
                    if (_dataModel.ID == 2110)
                    {
                        base.Model.ID = 1052;
                    }
                    else
                    {
                        base.Model.ID = 2110;
                    }
                }
                base.Model.ID = this._dataModel.ID;
                // Saves the model, then, when the project's device service is a DeviceService,
                // raises its local-device-changed event with the current local device.
                base.Model.Save();
                if (base.Model.ProjectContext != null)
                {
                    DeviceService deviceService = base.Model.ProjectContext.Services.DeviceService as DeviceService;
                    if (deviceService != null)
                    {
                        deviceService.OnLocalDeviceChanged(new LocalDeviceChangedEventArgs(deviceService.GetLocalDevice()));
                    }
                }
            }
            
            // Closes the dialog with a true result, then removes the project's Bin folder; a
            // failed delete is ignored and the cleanup continues.
            this.TryClose(true);
            string binPath = Path.Combine((string)base.Model.ProjectContext.ProjectInformation.ProjectDirectory, "Bin");
            if (Directory.Exists(binPath))
            {
                try
                {
                    Directory.Delete(binPath, true);
                }
                catch
                {
                }
            }
            // Also removes every folder whose name starts with "Subbin" in the project directory,
            // ignoring failures one folder at a time.
            DirectoryInfo[] directories = new DirectoryInfo((string)base.Model.ProjectContext.ProjectInformation.ProjectDirectory).GetDirectories("Subbin*");
            if (directories != null && directories.Length > 0)
            {
                foreach (DirectoryInfo directoryInfo in directories)
                {
                    if (Directory.Exists(directoryInfo.FullName))
                    {
                        try
                        {
                            Directory.Delete(directoryInfo.FullName, true);
                        }
                        catch
                        {
                        }
                    }
                }
            }
            // The temp folder is removed the same way, with any failure ignored.
            string tempPath = Path.Combine((string)base.Model.ProjectContext.ProjectInformation.ProjectDirectory, "temp");
            if (Directory.Exists(tempPath))
            {
                try
                {
                    Directory.Delete(tempPath, true);
                }
                catch
                {
                }
            }
            // Clears the build queue after the output folders are gone.
            BuildQueueService.Clear(true);
            if (needRestart)
            {
                // For a restart, the path is captured before the project is saved and closed.
                // After a one-second pause, the same file is reopened.
                string restartContent = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.projectisabout.to.restart.Please.do.not.take.any.other.actions}");
                string restartCaption = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.CombinationBrowser.CombinationBrowser.SystemNote}");
                Torvoto.Presentation.Services.MessageService.Show(restartContent, restartCaption);
                string projectPath = (string)FsProjectService.CurrentProject.FileName;
                FsProjectService.SaveCurrentProject();
                FsProjectService.CloseCurrentProject(true);
                Thread.Sleep(1000);
                FsProjectService.OpenProjectWithPath(projectPath);
            }
        }
    }
}
