/*
 * Drives the dialog that edits one InternetPLCInfo, an Ethernet PLC connection. The dialog picks a
 * manufacturer, then a PLC model from that manufacturer's list in
 * PLCConfigManager.EthernetMasterPLCConfigs. When the base class reports a new model,
 * EnsureSelection restores the manufacturer and PLC that match the model's PLCID without touching
 * the model. Choosing a different manufacturer resets the PLC to the first one in its list.
 * Choosing a PLC writes its ID, default IP and port into the model and copies its Ethernet
 * defaults into AdvanceSetting. OK closes with true only while the model is self-valid, and Cancel
 * closes with false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using FenviDor.Hmi.Device;
using Torvoto.Obdetor.Commons.Windows.Commands;
using Csla;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Utils;
using FenviDor.Project;
using System.Net;
using ICSharpCode.Core;

namespace FenviDor.HMIWizard.Views
{
    /// <summary>
    /// Model, TryClose and the view open, close and activate hooks used below come from
    /// DialogScreenBase.
    /// </summary>
    public class NetPLCDetailsViewModel : FenviDor.View.DialogScreenBase<InternetPLCInfo>
    {
        public NetPLCDetailsViewModel(InternetPLCInfo newnet, HMIProjectInfo hmi)
        {
            HandleUndo = true;
            DisplayName = StringParser.Parse("${res:NetPLCDetailsDisplayTitle}");
            this.Model = newnet;
            this.hmi = hmi;
            this.Model.RefreshDeviceAliases(hmi);
        }

        /// <summary>
        /// Only read by CurrentDeviceAlias, to build the default alias text.
        /// </summary>
        private readonly HMIProjectInfo hmi;

        protected override void OnModelChanged(InternetPLCInfo oldValue, InternetPLCInfo newValue)
        {
            base.OnModelChanged(oldValue, newValue);
            EnsureSelection();
        }

        /// <summary>
        /// Writes the backing fields directly instead of the setters. The SelectedManufacturer
        /// setter would reset the PLC to the first in the list, and the SelectedPLC setter would
        /// overwrite the model's IP, port and advanced settings.
        /// </summary>
        protected void EnsureSelection()
        {
            if (SelectedManufacturer == null)
            {
                // Takes the manufacturer whose PLC list contains Model.PLCID, falling back to the
                // first manufacturer. This covers a new entry or a PLCID that no list contains.
                selectedManufacturer = (from c in PLCConfigManager.EthernetMasterPLCConfigs
                                        where c.Value.Any(x => x.ID == Model.PLCID)
                                        select c.Key).FirstOrDefault() ?? PLCConfigManager.EthernetMasterPLCConfigs.Select(x => x.Key).FirstOrDefault();
                NotifyOfPropertyChange(() => SelectedManufacturer);
                NotifyOfPropertyChange(() => SerialMasterPLCConfigs);
                Model.CheckRules();
                // Example: if PLCID names the second PLC of manufacturer B, B and that PLC are
                // selected and the model is left as it was. If PLCID matches nothing, this yields
                // null and the block below runs.
                selectedPLC = SerialMasterPLCConfigs?.FirstOrDefault(t => t.ID == Model.PLCID);
                NotifyOfPropertyChange(() => SelectedPLC);
            }
            if (SelectedPLC == null)
            {
                // Goes through the setter, so the first PLC's ID, IP, port and advanced defaults
                // are written into the model.
                SelectedPLC = SerialMasterPLCConfigs?.FirstOrDefault();
            }
        }

        public HMIConfigCollection HMIConfigs
        {
            get
            {
                return HMIConfigCollection.Instance;
            }
        }

        public IEnumerable<PortConfig> ComPorts
        {
            get
            {
                // Read from the currently open project through FsProjectService, not from the hmi
                // passed to the constructor.
                return FenviDor.Project.FsProjectService.CurrentProject.HMIInfo.HMIConfig.Ports;
            }
        }

        protected override object CreateView()
        {
            return new NetPLCDetailsView();
        }

        public IPAddress IP
        {
            get
            {
                IPAddress ip;
                if (!IPAddress.TryParse(Model.IPAddressInputInfo.Fixed, out ip))
                {
                    ip = IPAddress.Any;
                    Model.IPAddressInputInfo.Fixed = ip.ToString();
                }
                return ip;
            }
            set
            {
                Model.IPAddressInputInfo.Fixed = value.ToString();
            }
        }

        private ICommand okCommand;

        public ICommand OKCommand
        {
            get
            {
                // The command is created once and cached. CanExecute is re-evaluated against
                // Model.IsSelfValid, so OK stays disabled while validation rules fail.
                return okCommand ?? (okCommand = new DelegateCommand(() =>
                {
                    TryClose(true);
                }, () => Model.IsSelfValid));
            }
        }

        ICommand cancelCommand;

        public ICommand CancelCommand
        {
            get
            {
                return cancelCommand ?? (cancelCommand = new DelegateCommand(() =>
                {
                    TryClose(false);
                }));
            }
        }

        public StationNoType StationNoType
        {
            get
            {
                // Maps the model's boolean onto the two-valued enum: true is Variable, false is
                // Constant.
                return Model.UseAddressStation ? StationNoType.Variable : StationNoType.Constant;
            }
            set
            {
                Model.UseAddressStation = value == StationNoType.Variable;
            }
        }

        public PortConfig SelectedComPort
        {
            get
            {
                // Reading routes the matching port back through the setter, which refreshes
                // COMPortName from that port's DeviceName. When no port has COMPortID, the setter
                // ignores the null and the model keeps its values.
                return SelectedComPort = ComPorts.FirstOrDefault(x => x.ID == Model.COMPortID);
            }
            set
            {
                if (null == value)
                    return;

                Model.COMPortID = value.ID;
                Model.COMPortName = value.DeviceName;
            }
        }

        public ManufacturerCategory Manufacturers
        {
            get
            {
                return ManufacturerCategory.EthernetCategory;
            }
        }
        /// <summary>
        /// The currently chosen manufacturer. It is also written directly by EnsureSelection to
        /// avoid the setter's side effects.
        /// </summary>
        ManufacturerConfig selectedManufacturer;

        public ManufacturerConfig SelectedManufacturer
        {
            get
            {
                return selectedManufacturer;
            }
            set
            {
                // Re-assigning the same manufacturer returns early, so the current PLC choice
                // survives.
                if (selectedManufacturer == value)
                    return;

                selectedManufacturer = value;
                NotifyOfPropertyChange(() => SelectedManufacturer);
                NotifyOfPropertyChange(() => SerialMasterPLCConfigs);

                // A different manufacturer always resets the PLC to the first in its list, or to
                // null if the list is missing or empty.
                SelectedPLC = SerialMasterPLCConfigs?.FirstOrDefault();
            }
        }

        public IEnumerable<EthernetPLCConfig> SerialMasterPLCConfigs
        {
            get
            {
                // Matches manufacturers by Name rather than by reference. It returns null when
                // nothing is selected or no name matches, which is why callers use ?. on the
                // result.
                System.Collections.ObjectModel.Collection<EthernetPLCConfig> masterPLCs = null;
                if (null != SelectedManufacturer)
                {
                    foreach (var p in PLCConfigManager.EthernetMasterPLCConfigs)
                    {
                        if (p.Key.Name == SelectedManufacturer.Name)
                        {
                            masterPLCs = p.Value;
                            break;
                        }
                    }
                }

                return masterPLCs;
            }
        }

        EthernetPLCConfig selectedPLC;

        public EthernetPLCConfig SelectedPLC
        {
            get
            {
                return selectedPLC;
            }
            set
            {
                // Re-assigning the same PLC object does nothing, so advanced settings are not
                // reset.
                if (this.selectedPLC == value)
                    return;

                if (null != value)
                {
                    this.selectedPLC = value;
                    // IP and port are overwritten only when the PLC ID actually changes, so an
                    // address the user edited survives picking a PLC with the same ID.
                    if (Model.PLCID != value.ID)
                    {
                        Model.PLCID = value.ID;
                        this.Model.IPAddressInputInfo.Fixed = SelectedPLC.EthernetSetting.IP;
                        this.Model.IPPort.Constant = SelectedPLC.EthernetSetting.Port.ToString();
                    }
                }
                else
                {
                    // Clearing the selection also clears PLCID in the model.
                    this.selectedPLC = null;
                    Model.PLCID = null;
                }
                NotifyOfPropertyChange(() => SelectedPLC);
                NotifyOfPropertyChange(() => CanShowAdvancedSettings);

                // Runs on every change of selection, replacing any advanced values the user set
                // with the new PLC's defaults. With a null PLC it does nothing.
                ResetAdvancedDefaultSettings();
            }
        }

        protected override void OnActivate()
        {
            base.OnActivate();
        }

        protected override void OnDeactivate(bool close)
        {
            base.OnDeactivate(close);
        }

        public string CurrentDeviceAlias
        {
            get
            {
                // The localized prefix followed by the alias that DeviceAliasHelper computes from
                // the HMI project.
                return StringParser.Parse("${res:FenviDor.HMIWizard.DefaultDeviceAlias}") + FenviDor.HMI.HMISetting.DeviceAliasHelper.GetDeviceAlias(hmi);
            }
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();

            // Re-checks model rules whenever the station-number address changes. Paired with the
            // removal in OnViewClosed, so the handler is attached only while the view is open.
            Model.AddressOfStationNo.PropertyChanged += AddressOfStationNo_PropertyChanged;
        }

        void AddressOfStationNo_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            Model.CheckRules();
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();

            Model.AddressOfStationNo.PropertyChanged -= AddressOfStationNo_PropertyChanged;
        }

        public void ShowAdvancedSettings()
        {
            // Passes the first register's BigEndian value as an int byte order, together with the
            // model's AdvanceSetting and the PLC's Ethernet defaults, to the registered service.
            // It needs a selected PLC with at least one register.
            int byteOrder = (int)SelectedPLC.Registers.First().BigEndian;
            Torvoto.Core.AppService.Invoke("HMIWizard.ShowAdvancedComSettings", new object[] { Model.AdvanceSetting, SelectedPLC.EthernetSetting, true, byteOrder });
        }

        public bool CanShowAdvancedSettings
        {
            get
            {
                // True once a PLC is selected, which ShowAdvancedSettings dereferences.
                return SelectedPLC != null;
            }
        }

        private void ResetAdvancedDefaultSettings()
        {
            // Copies the selected PLC's Ethernet defaults into AdvanceSetting. The error display
            // time, retry count and retry type come instead from wizard settings read as strings,
            // and the two numbers go through int.Parse, so they must hold integer text.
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
                Model.AdvanceSetting.ErrorMessgeDisplayTime = int.Parse(Torvoto.Core.AppService.Invoke<string>("HMIWizard.GetHMIWizardSettingsValue", new object[] { "ErrorMessgeDisplayTime" }));
                Model.AdvanceSetting.RetryTimes = int.Parse(Torvoto.Core.AppService.Invoke<string>("HMIWizard.GetHMIWizardSettingsValue", new object[] { "RetryTimes" }));
                // Any value other than "retry" (case-insensitive) means Cut.
                Model.AdvanceSetting.RetryType = (Torvoto.Core.AppService.Invoke<string>("HMIWizard.GetHMIWizardSettingsValue", new object[] { "RetryType" }).ToLowerInvariant() == "retry") ? RetryType.Retry : RetryType.Cut;
                // Applies the PLC's word, double-word and float byte orders before the remaining
                // fields are copied.
                InitWordOrderByManufacture();
                Model.AdvanceSetting.RTSPA = SelectedPLC.EthernetSetting.RTSAP;
                Model.AdvanceSetting.LTSPA = SelectedPLC.EthernetSetting.LTSAP;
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
            // Null-conditional, so it does nothing without a selected PLC or Ethernet setting.
            var advance = this.selectedPLC?.EthernetSetting;
            if (advance != null)
            {
                Model.AdvanceSetting.WordOrder = advance.WordOrder;
                Model.AdvanceSetting.DWordOrder = advance.DWordOrder;
                Model.AdvanceSetting.FloatOrder = advance.FloatOrder;
            }
        }
    }
}
