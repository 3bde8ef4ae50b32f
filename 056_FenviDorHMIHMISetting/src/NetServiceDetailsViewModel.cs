/*
 * Backs the dialog that edits one Ethernet slave service. The user picks a PLC from the configured
 * Ethernet slave list, and the view model copies that PLC's ID, name, OPC UA flag, port, default
 * station and communication defaults into the EthernetServiceInfo model. No field of its own holds
 * the choice: SelectedPLC is derived from Model.PLCID. Changing the PLC resets the advanced
 * settings once they exist and raises change notices for the properties derived from it. From here
 * the user opens the advanced communication, OPC UA node and address-map dialogs, and validation
 * errors in the view set HasValidationError.
 */
using Caliburn.Micro;
using Csla.Rules;
using Torvoto;
using Torvoto.Core;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Services;
using FenviDor.HMI.Controls;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.IO;
using Torvoto.Presentation.Services;
using Torvoto.Obdetor.Commons.Windows.Commands;
using System.Windows.Input;
using MessageService = Torvoto.Presentation.Services.MessageService;

namespace FenviDor.HMI.HMISetting
{
    [ImmutableKey("NetServiceDetailsView")]
    public class NetServiceDetailsViewModel : DialogScreenBase<HMIWizard.EthernetServiceInfo>
    {
        public HMIProjectInfo CurrentProjectInfo { get; private set; }

        public NetServiceDetailsViewModel(EthernetServiceInfo model, HMIProjectInfo currentProjectInfo)
            : base(model, true, false, false)
        {
            CurrentProjectInfo = currentProjectInfo;
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.NetServiceDetailsViewModel.DisplayName}");

            // With a variable station number, the rules on the address's device id run at once, so
            // its broken-rule state is current when the dialog opens.
            if (model.UseVariableAsSlaveDeviceNo && model.AddressOfStationNo != null)
            {
                model.AddressOfStationNo.CheckRules(AddressInfo.DeviceIdProperty);
            }
            // A new service holds no PLC yet; it takes the one the combo box shows for it.
            if (model.PLCID <= 0)
            {
                // The getter falls back to the first config, whose ID differs from PLCID, so the
                // setter copies that config's ID, name and OPC UA flag into the model.
                SelectedPLC = SelectedPLC;
            }
        }

        protected override object CreateView()
        {
            // Validation.Error is a bubbling routed event, so this one handler on the root catches
            // errors from every binding inside the view that sets NotifyOnValidationError.
            NetServiceDetailsView ns = new NetServiceDetailsView();
            ns.AddHandler(System.Windows.Controls.Validation.ErrorEvent, new EventHandler<ValidationErrorEventArgs>(OnViewValidationError));
            return ns;
        }

        private void OnViewValidationError(object sender, ValidationErrorEventArgs e)
        {
            // Only the latest event counts: Added sets the flag and any other action clears it.
            HasValidationError = e.Action == ValidationErrorEventAction.Added;
        }

        private bool hasValidationError;
        protected bool HasValidationError
        {
            get { return hasValidationError; }
            set
            {
                hasValidationError = value;
                NotifyOfPropertyChange(() => HasValidationError);
            }
        }

        public EthernetPLCConfig SelectedPLC
        {
            get
            {
                // Derived from Model.PLCID on each read. An ID not in the list, such as 0 for a
                // new service, yields the first config, so the list must hold at least one entry.
                return EthernetPLCConfigs.FirstOrDefault(x => x.ID == Model.PLCID)
                       ?? EthernetPLCConfigs.First();
            }
            set
            {
                // Advanced settings are reset after PLCID changes, so the defaults copied come
                // from the newly selected PLC; setting the same PLC again keeps the
                // user's edits. Skipped while AdvanceSetting has not been created yet.
                if (value != null && Model.PLCID != value.ID)
                {
                    Model.IsOPCUAService = value.IsOPCUAConfig;
                    Model.PLCID = value.ID;
                    Model.PLCName = value.Name;
                    if (Model.AdvanceSetting != null)
                    {
                        ResetAdvancedDefaultSettings();
                        Model.AdvanceSetting.PLCID = Model.PLCID;
                        Model.AdvanceSetting.PLCName = Model.PLCName;
                    }
                }
                // These notices are raised even when the PLC did not change or the value is null,
                // so bindings re-read the derived values after every set.
                NotifyOfPropertyChange(() => SelectedPLC);
                NotifyOfPropertyChange(() => DeviceConnectionHelpCommandKey);
                NotifyOfPropertyChange(() => CanAddrMap);
                NotifyOfPropertyChange(() => IsOPCUAConfig);
                NotifyOfPropertyChange(() => CanEditServer);
                NotifyOfPropertyChange(() => IsPLCConfig);
            }
        }

        /// <summary>
        /// By Caliburn.Micro convention this guards the AddrMap action. It is true only when the
        /// PLC's AddrMap value is 1.
        /// </summary>
        public bool CanAddrMap => SelectedPLC.AddrMap == 1;

        public bool CanEditServer => Model.IsEdit && IsOPCUAConfig;

        /// <summary>
        /// Runs after the selection changes. Port and station number first take the new PLC's
        /// defaults. An OPC UA PLC then overrides the port with its server port and creates an OPC
        /// UA config on first use; any other PLC drops the OPC UA config. Example: switching to a
        /// plain PLC whose Ethernet port is 502 sets Port to 502 and OPCUAConfigInfo to null.
        /// </summary>
        public void SelectedPLCChanged()
        {
            Model.Port = SelectedPLC.EthernetSetting.Port;
            Model.SlaveDeviceNo = SelectedPLC.DefaultStation;

            if (SelectedPLC.IsOPCUAConfig)
            {
                if (Model.OPCUAConfigInfo == null)
                {
                    Model.OPCUAConfigInfo = OPCUAConfigInfo.CreateAsChild();
                    Model.OPCUAConfigInfo.UseOPCUA = true;
                }
                Model.Port = Model.OPCUAConfigInfo.ServerPort;
            }
            if (!SelectedPLC.IsOPCUAConfig)
            {
                Model.OPCUAConfigInfo = null;
            }
        }

        /// <summary>
        /// Read from PLCConfigManager on each access; SelectedPLC searches this list by ID.
        /// </summary>
        public IEnumerable<EthernetPLCConfig> EthernetPLCConfigs => PLCConfigManager.EthernetSlavePLCConfigs;

        public bool IsOPCUAConfig => SelectedPLC.IsOPCUAConfig;

        public bool IsShowOPCUANodeBtn => SelectedPLC.IsOPCUAConfig && Model.IsEdit;

        public IEnumerable<string> OPCUAStandards => OPCUAStandardNodeCollection.LoadCSVFileName();

        public bool IsPLCConfig => SelectedPLC == null ? true : !SelectedPLC.IsOPCUAConfig;

        public void OpenOPCUANode()
        {
            // The node manager lists the project's OPC UA servers; this service is one, under its device id, by which
            // the build reads its nodes.
            var config = Model.OPCUAConfigInfo;
            // The port and the user-enabled flag are passed as strings. OPCUAConfigInfo must be
            // non-null here, which SelectedPLCChanged ensures for an OPC UA PLC.
            FenviDor.DAL.OPCUAServerDAL.SaveOPCUAServer(config.NetServiceName, config.Desciption, config.ServerUrl, config.ServerName, config.ServerPort.ToString(),
                config.EnableUser.ToString(), config.Username, config.Password, Model.DeviceId.ToString(), config.StandardName);
            Controls.OPCUANodeTreeViewModel dialogManage = new Controls.OPCUANodeTreeViewModel();
            var windowManager = IoC.Get<IWindowManager>();
            windowManager.ShowDialog(dialogManage, null, WindowManagerSettings.DefaultShowDialogSettings);
        }

        public string LocalIP
        {
            get
            {
                return FsProjectService.CurrentProject.HMIInfo.IP;
            }
        }

        public StationNoType StationNoType
        {
            // Maps the model's bool to the two-value enum for binding: true is Variable and false
            // is Constant. Setting any value other than Variable stores false.
            get => Model.UseVariableAsSlaveDeviceNo ? StationNoType.Variable : StationNoType.Constant;

            set => Model.UseVariableAsSlaveDeviceNo = value == StationNoType.Variable;
        }

        /// <summary>
        /// Warns only when address mapping is being switched on. It uses the PLC's Chinese tip when
        /// the UI language code is "zh" and its English tip otherwise; an empty tip shows nothing.
        /// </summary>
        public void ChkEnableAddrMap()
        {
            if (Model.UseAddrMap)
            {
                string warnMsg = CultureOptions.CurrentLanguage.Code == "zh" ? SelectedPLC.TipsCn : SelectedPLC.TipsEn;
                if (!string.IsNullOrEmpty(warnMsg))
                {
                    MessageService.Show(warnMsg, StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"), MessageBoxButton.OK);
                }
            }
        }

        ICommand _advancedComSettingsCommand;

        /// <summary>
        /// Created once, on first read. It can run only while a PLC is selected.
        /// </summary>
        public ICommand AdvancedComSettingsCommand => _advancedComSettingsCommand ??
            (_advancedComSettingsCommand = new DelegateCommand(ShowAdvancedComSettings, () => SelectedPLC != null));

        private void ShowAdvancedComSettings()
        {
            // For a source-station PLC, the word order passed on is the first register's BigEndian
            // value as an int, so Registers must hold at least one entry in that mode. Other modes
            // pass 0.
            int wordOrder = SelectedPLC.Mode == ModeType.Source_Station ? (int)SelectedPLC.Registers.First().BigEndian : 0;
            // The advanced settings are created lazily with the PLC's defaults. From then on,
            // changing the PLC resets them in the SelectedPLC setter.
            if (Model.AdvanceSetting == null)
            {
                Model.AdvanceSetting = new PortInfo();
                SetDefaultSettings(Model.AdvanceSetting, SelectedPLC.EthernetSetting);
            }
            // Hands the model's PortInfo, the PLC's Ethernet defaults and the word order to the
            // handler registered under this name.
            AppService.Invoke("HMIWizard.ShowAdvancedComSettings", Model.AdvanceSetting, SelectedPLC.EthernetSetting, true, wordOrder);
        }
        /// <summary>
        /// Copies each communication default from the PLC's settings into a new PortInfo; a null
        /// source leaves it untouched. Three values come from the wizard settings as strings
        /// instead. The two counts go through int.Parse, which throws on non-integer text.
        /// RetryType is Retry only for a case-insensitive "retry" and Cut for anything else:
        /// "RETRY" gives Retry and "none" gives Cut.
        /// </summary>
        private static void SetDefaultSettings(PortInfo dataModel, CommonAdvanceSetting defaultSettings)
        {
            if (defaultSettings != null)
            {
                dataModel.BitsBrokeInterval = defaultSettings.BitsBrokeInterval;
                dataModel.PacketMaxBit = defaultSettings.PacketMaxBit;
                dataModel.PacketMaxWord = defaultSettings.PacketMaxWord;
                dataModel.PLCResponceTimeout = defaultSettings.PLCResponceTimeout;
                dataModel.ProtocolTimeout1 = defaultSettings.ProtocolTimeout1;
                dataModel.ProtocolTimeout2 = defaultSettings.ProtocolTimeout2;
                dataModel.WordsBrokeInterval = defaultSettings.WordsBrokeInterval;
                dataModel.CommunicationInterval = defaultSettings.CommunicationInterval;
                dataModel.ErrorMessgeDisplayTime = int.Parse(AppService.Invoke<string>("HMIWizard.GetHMIWizardSettingsValue", "ErrorMessgeDisplayTime"));
                dataModel.RetryTimes = int.Parse(AppService.Invoke<string>("HMIWizard.GetHMIWizardSettingsValue", "RetryTimes"));
                dataModel.RetryType = AppService.Invoke<string>("HMIWizard.GetHMIWizardSettingsValue", "RetryType").ToLowerInvariant() == "retry" ? RetryType.Retry : RetryType.Cut;
                dataModel.WordOrder = defaultSettings.WordOrder;
                dataModel.DWordOrder = defaultSettings.DWordOrder;
                dataModel.FloatOrder = defaultSettings.FloatOrder;
                dataModel.LTSPA = defaultSettings.LTSAP;
                dataModel.RTSPA = defaultSettings.RTSAP;
                dataModel.CpuSettingEnabled = defaultSettings.CpuSettingEnabled;
                dataModel.CpuConnectionType = defaultSettings.CpuConnectionType;
                dataModel.CpuBase = defaultSettings.CpuBase;
                dataModel.CpuSlot = defaultSettings.CpuSlot;
                dataModel.HasShiftStartAddress = defaultSettings.HasShiftStartAddress;
                dataModel.BaseAddressNo = defaultSettings.BaseAddressNo;
            }
        }

        /// <summary>
        /// Makes the same copy as SetDefaultSettings, but onto the existing Model.AdvanceSetting,
        /// so the caller must have created it; word orders go through InitWordOrderByManufacture.
        /// It reads SelectedPLC, which follows Model.PLCID, so the setter must update PLCID first.
        /// </summary>
        private void ResetAdvancedDefaultSettings()
        {
            if (SelectedPLC != null)
            {
                Model.AdvanceSetting.BitsBrokeInterval = SelectedPLC.EthernetSetting.BitsBrokeInterval;
                Model.AdvanceSetting.PacketMaxBit = SelectedPLC.EthernetSetting.PacketMaxBit;
                Model.AdvanceSetting.PacketMaxWord = SelectedPLC.EthernetSetting.PacketMaxWord;
                Model.AdvanceSetting.PLCResponceTimeout = SelectedPLC.EthernetSetting.PLCResponceTimeout;
                Model.AdvanceSetting.ProtocolTimeout1 = SelectedPLC.EthernetSetting.ProtocolTimeout1;
                Model.AdvanceSetting.ProtocolTimeout2 = SelectedPLC.EthernetSetting.ProtocolTimeout2;
                Model.AdvanceSetting.WordsBrokeInterval = SelectedPLC.EthernetSetting.WordsBrokeInterval;
                Model.AdvanceSetting.CommunicationInterval = SelectedPLC.EthernetSetting.CommunicationInterval;
                Model.AdvanceSetting.ErrorMessgeDisplayTime = int.Parse(AppService.Invoke<string>("HMIWizard.GetHMIWizardSettingsValue", "ErrorMessgeDisplayTime"));
                Model.AdvanceSetting.RetryTimes = int.Parse(AppService.Invoke<string>("HMIWizard.GetHMIWizardSettingsValue", "RetryTimes"));
                Model.AdvanceSetting.RetryType = AppService.Invoke<string>("HMIWizard.GetHMIWizardSettingsValue", "RetryType").ToLowerInvariant() == "retry" ? RetryType.Retry : RetryType.Cut;
                InitWordOrderByManufacture();
                Model.AdvanceSetting.LTSPA = SelectedPLC.EthernetSetting.LTSAP;
                Model.AdvanceSetting.RTSPA = SelectedPLC.EthernetSetting.RTSAP;
                Model.AdvanceSetting.CpuSettingEnabled = SelectedPLC.EthernetSetting.CpuSettingEnabled;
                Model.AdvanceSetting.CpuConnectionType = SelectedPLC.EthernetSetting.CpuConnectionType;
                Model.AdvanceSetting.CpuBase = SelectedPLC.EthernetSetting.CpuBase;
                Model.AdvanceSetting.CpuSlot = SelectedPLC.EthernetSetting.CpuSlot;
                Model.AdvanceSetting.HasShiftStartAddress = SelectedPLC.EthernetSetting.HasShiftStartAddress;
                Model.AdvanceSetting.BaseAddressNo = SelectedPLC.EthernetSetting.BaseAddressNo;
            }
        }

        private void InitWordOrderByManufacture()
        {
            // Leaves the three orders unchanged when there is no PLC or no Ethernet setting.
            var serialSetting = SelectedPLC?.EthernetSetting;
            if (null != serialSetting)
            {
                Model.AdvanceSetting.WordOrder = serialSetting.WordOrder;
                Model.AdvanceSetting.DWordOrder = serialSetting.DWordOrder;
                Model.AdvanceSetting.FloatOrder = serialSetting.FloatOrder;
            }
        }

        /// <summary>
        /// Prefixes, relative to the project directory, to which a device id and ".cfg" are
        /// appended.
        /// </summary>
        public const string SerialFileName = @"HMI\System\AddrMap\Serial";
        public const string EthernetFileName = @"HMI\System\AddrMap\Ethernet";

        private string GetFileNameRelativeProject(string relativeFileName,Guid deviceId)
        {
            // Example: the Ethernet prefix and a device id give the project directory, then
            // HMI\System\AddrMap\Ethernet, then the id in hyphenated form, then .cfg. Nothing
            // separates the prefix from the id.
            return Path.Combine(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory,relativeFileName + deviceId.ToString() + ".cfg");
        }

        /// <summary>
        /// Opens the address-map dialog modally, set up for Ethernet with this service's device id
        /// and current PLC.
        /// </summary>
        public void AddrMap()
        {
            var winMgr = IoC.Get<IWindowManager>();
            var addrMapView =Torvoto.Infrastructure.IoC.Resolve<AddressMapViewModel>();
            addrMapView.Type = FenviDor.HMI.HMISetting.AddrMap.AddrMapType.Ethernet;
            addrMapView.DeviceId = Model.DeviceId;
            addrMapView.SelectedPLC = SelectedPLC;
            winMgr.ShowDialog(addrMapView, null, WindowManagerSettings.DefaultShowDialogSettings);
        }

        /// <summary>
        /// Rebuilt from the PLC ID on each read: ID 12 gives "DeviceConnectionHelp-12". The
        /// SelectedPLC setter notifies it when the PLC changes.
        /// </summary>
        public string DeviceConnectionHelpCommandKey => "DeviceConnectionHelp-" + SelectedPLC.ID;
    }
}
