/*
 * Backs the settings screen for one serial port of an HMI project, editing the PortInfo passed in
 * as Model. Three check properties switch the port between unused, master and slave. Each one
 * refuses the change while address labels or MQTT monitor points still refer to the device.
 * Otherwise it updates the project's driver count, picks a PLC from the master or slave list, and
 * resets the port's settings from that PLC's defaults. The snapshot fields _oldIsUsed and _oldMode
 * decide when a confirmation and a full mode change through Model.ChangeMode are needed. Other
 * actions change the device's PLC, push station numbers into the project, import variable tags or
 * address labels, and open advanced or address-map dialogs.
 */
namespace FenviDor.HMI.HMISetting {
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.ComponentModel;
    using System.Data;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Windows;
    using System.Windows.Input;
    using Caliburn.Micro;
    using DAL;
    using Torvoto;
    using Torvoto.Annotations;
    using Torvoto.Core;
    using Torvoto.Obdetor.Commons;
    using FenviDor.Asynchronous;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.DeviceTag;
    using FenviDor.Hmi.Services;
    using FenviDor.HMI.Controls;
    using FenviDor.HMI.Controls.ImportAndExport;
    using FenviDor.HMI.HMISetting.AddrMap;
    using FenviDor.Models.HMI;
    using FenviDor.Services.Fs;
    using HMIWizard;
    using HMIWizard.Configurations;
    using Model;
    using Models;
    using Newtonsoft.Json;
    using Torvoto.Presentation.Services;
    using Project;
    using Reversible;
    using StationNoSyncing;
    using View;
    using IAddressLabelService = FenviDor.Hmi.AddressLabel.IAddressLabelService;
    using IoC = Torvoto.Infrastructure.IoC;

    /// <summary>
    /// Every setter below writes into Model, which is the PortInfo given to the constructor.
    /// </summary>
    public class SerialSettingsViewModel : ScreenBase<PortInfo>
    {
        /// <summary>
        /// Relative path prefix of a device's address-map file; GetFileNameRelativeProject appends
        /// the device id and ".cfg" to it.
        /// </summary>
        public const string SerialFileName = @"HMI\System\AddrMap\Serial";

        private readonly HMIProjectInfo _project;

        private readonly IMessageService _msg;
        private readonly IStationNoReplaceService _stationNoReplaceService;

        private readonly IWindowManager _windowManager;
        private ICommand _advancedComSettingsCommand;
        private ICommand _changeDeviceCommand;
        /// <summary>
        /// Re-entry guard for Ports_ChildChanged, set only while that handler refreshes aliases.
        /// </summary>
        private bool _isPortsChanging;
        /// <summary>
        /// The PLC id remembered for each mode; PlcId reads and writes whichever one matches
        /// Model.Mode, so switching between master and slave brings back the PLC last chosen in
        /// that mode.
        /// </summary>
        private int _masterPlcId;
        /// <summary>
        /// Snapshot of the port's used flag and mode, taken at construction and refreshed only by
        /// ChangeConnectMode. A snapshot of "used master" means that leaving master needs
        /// confirmation, and it also turns IsEditEnabled off.
        /// </summary>
        private bool _oldIsUsed;
        /// <summary>
        /// Alias saved while the port leaves master mode, so that IsMasterChecked can restore it
        /// instead of generating a new one.
        /// </summary>
        private string _oldMasterDeviceAlias;
        private ModeType _oldMode;
        private IList<SerialPLCConfig> _plcConfigs;
        private ICommand _resetComSettingsCommand;

        private ManufacturerConfig _selectedManufacturer;
        private bool _showDeviceAliasWatermark;
        private int _slavePlcId;

        /// <summary>
        /// Resolves the three services from the IoC container and passes them on to the full
        /// constructor.
        /// </summary>
        public SerialSettingsViewModel([NotNull] PortInfo portInfo, [NotNull] HMIProjectInfo model)
            : this(portInfo, model, IoC.Resolve<IMessageService>(), IoC.Resolve<IStationNoReplaceService>(), IoC.Resolve<IWindowManager>())
        {
        }

        public SerialSettingsViewModel([NotNull] PortInfo portInfo, [NotNull] HMIProjectInfo model, [NotNull] IMessageService msg, [NotNull] IStationNoReplaceService stationNoReplaceService, [NotNull] IWindowManager windowManager)
        {
            // Only stationNoReplaceService is checked explicitly here.
            if(stationNoReplaceService == null) throw new ArgumentNullException("stationNoReplaceService");
            _project = model;
            _msg = msg;
            _stationNoReplaceService = stationNoReplaceService;
            _windowManager = windowManager;
            DisplayName = portInfo.PortName;
            Model = portInfo;
            _oldIsUsed = portInfo.IsUsed;
            _oldMode = portInfo.Mode;
            // First throws when the project's HMI config has no port with this port's id; the
            // resulting list limits the WorkMode choices in the setters and in ResetComSettings.
            CommunicationTypes = model.HMIConfig.Ports.First(x => x.ID == portInfo.PortID).CommunicationTypes;
            Model.AddressStation.IgnoredDeviceId = this.Model.DeviceId;
            Model.ServiceAddressStation.IgnoredDeviceId = this.Model.DeviceId;
            // Loads the MQTT monitor points now, so the three mode setters can check whether any
            // point uses this device.
            GetMqttPointInit();
        }

        public IEnumerable<CommunicationType> CommunicationTypes { get; set; }

        /// <summary>
        /// Maps the model's UseAddressStation flag to a two-valued choice: Variable when the flag
        /// is set, Constant otherwise.
        /// </summary>
        public StationNoType StationNoType
        {
            get { return Model.UseAddressStation ? StationNoType.Variable : StationNoType.Constant; }
            set { Model.UseAddressStation = value == StationNoType.Variable; }
        }

        /// <summary>
        /// Same mapping as StationNoType, applied to the service station flag.
        /// </summary>
        public StationNoType ServiceStationNoType
        {
            get { return Model.UseServiceAddressStation ? StationNoType.Variable : StationNoType.Constant; }
            set { Model.UseServiceAddressStation = value == StationNoType.Variable; }
        }

        public bool IsSlaveChecked
        {
            get
            {
                // True only for a used port in slave mode.
                return Model.Mode == ModeType.Slave && Model.IsUsed;
            }
            set
            {
                // A device still referenced by address labels cannot change mode. The message is
                // shown and value becomes false, so only the notifications at the end run. With no
                // current project, the ?? lets the check pass.
                if (HmiServices.ProjectService.CurrentProject?.Services.AddressLabelService.IsAddressLabelIdExistInDevice(this.Model.DeviceId) ?? false)
                {
                    Torvoto.Presentation.Services.MessageService.Show(ICSharpCode.Core.StringParser.Parse(@"${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.AddressLabelLinkToPLCNotification}"));
                    value = false;
                }

                // Guards against a null list before searching it.
                if (this.MonitorPointInfo == null)
                {
                    this.GetMqttPointInit();
                }

                // Same refusal when any MQTT monitor point's variable address belongs to this
                // device.
                if (this.MonitorPointInfo.FirstOrDefault(x => x.VariableAddress.DeviceId == this.Model.DeviceId) != null)
                {
                    Torvoto.Presentation.Services.MessageService.Show(ICSharpCode.Core.StringParser.Parse(@"${res:FenviDor.mqtt.associated.MQTT.parameter.library.monitoring.points}"));
                    value = false;
                }
                if (value)
                {
                    // Saves the master alias so that IsMasterChecked can restore it later.
                    if (Model.Mode == ModeType.Master && Model.IsUsed)
                    {
                        _oldMasterDeviceAlias = Model.DeviceAlias;
                    }

                    // Leaving a master mode that is in force (per the snapshot) needs confirmation
                    // and a full mode change; otherwise the model flags are simply set.
                    if (_oldIsUsed && _oldMode == ModeType.Master)
                    {
                        if (!ConfirmChangeConnectionMode())
                        {
                            // The getter still returns the old state, so re-notifying makes the
                            // view drop the check after a cancel.
                            NotifyOfPropertyChange(() => IsSlaveChecked);
                            return;
                        }

                        // A false result closes the parent Screen, null stops without further
                        // changes, and true continues to the slave PLC selection below.
                        var changeResult = ChangeConnectMode(true, ModeType.Slave);
                        if (changeResult == false)
                        {
                            if (Parent is Screen)
                            {
                                ((Screen)Parent).TryClose();
                            }

                            return;
                        }

                        if (changeResult == null)
                        {
                            return;
                        }
                    }
                    else
                    {
                        // A previously unused port now takes a driver slot, e.g. Drivers 3 becomes
                        // 4, and IsOverDriverLimit is re-read.
                        if (!Model.IsUsed)
                        {
                            _project.Drivers++;
                            NotifyOfPropertyChange(() => IsOverDriverLimit);
                        }

                        Model.Mode = ModeType.Slave;
                        Model.IsUsed = true;
                    }

                    // Mode must be Slave before UpdatePlcConfigs and EnsurePLC, because both pick
                    // the slave list and _slavePlcId through Model.Mode.
                    Model.Mode = ModeType.Slave;
                    UpdatePlcConfigs();
                    EnsurePLC();
                    Model.PLCID = PlcId;
                    Model.PLCName = SelectedPLC.NullSafely(x => x.Name);
                    // Every switch into slave mode issues a new device id.
                    Model.DeviceId = Guid.NewGuid();

                    // Keeps WorkMode within the port's communication types, falling back to the
                    // first one.
                    if (!CommunicationTypes.Contains(Model.WorkMode))
                    {
                        Model.WorkMode = CommunicationTypes.FirstOrDefault();
                    }
                }

                // All four dependent properties are re-notified even when value was forced to
                // false, so the view drops a refused check.
                NotifyOfPropertyChange(() => IsNotUsedChecked);
                NotifyOfPropertyChange(() => IsMasterChecked);
                NotifyOfPropertyChange(() => IsEditEnabled);
                NotifyOfPropertyChange(() => IsSlaveChecked);
            }
        }

        /// <summary>
        /// Set true when the alias was generated by SetDefaultDeviceAlias; the DeviceAlias setter
        /// clears it once a different alias is typed.
        /// </summary>
        public bool ShowDeviceAliasWatermark
        {
            get
            {
                return this._showDeviceAliasWatermark;
            }
            set
            {
                this._showDeviceAliasWatermark = value;
                this.NotifyOfPropertyChange(() => this.ShowDeviceAliasWatermark);
            }
        }

        public string DeviceAlias
        {
            get
            {
                return Model.DeviceAlias;
            }
            set
            {
                // Only a real change hides the watermark; writing the same generated alias back
                // keeps it visible.
                if (this.Model.DeviceAlias != value)
                {
                    this.ShowDeviceAliasWatermark = false;
                }

                Model.DeviceAlias = value;
            }
        }

        public bool IsMasterChecked
        {
            get
            {
                // True only for a used port in master mode.
                return Model.Mode == ModeType.Master && Model.IsUsed;
            }
            set
            {
                // Refused under the same address-label and MQTT rules as IsSlaveChecked; switching
                // to master asks for no confirmation.
                if (HmiServices.ProjectService.CurrentProject?.Services.AddressLabelService.IsAddressLabelIdExistInDevice(this.Model.DeviceId) ?? false)
                {
                    Torvoto.Presentation.Services.MessageService.Show(ICSharpCode.Core.StringParser.Parse(@"${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.AddressLabelLinkToPLCNotification}"));
                    value = false;
                }

                if (this.MonitorPointInfo == null)
                {
                    this.GetMqttPointInit();
                }

                if (this.MonitorPointInfo.FirstOrDefault(x => x.VariableAddress.DeviceId == this.Model.DeviceId) != null)
                {
                    Torvoto.Presentation.Services.MessageService.Show(ICSharpCode.Core.StringParser.Parse(@"${res:FenviDor.mqtt.associated.MQTT.parameter.library.monitoring.points}"));
                    value = false;
                }

                if (value)
                {
                    // An unused port takes a driver slot, while a slave port switching to master
                    // keeps the slot it already has.
                    if (!Model.IsUsed)
                    {
                        _project.Drivers++;
                        NotifyOfPropertyChange(() => IsOverDriverLimit);
                    }

                    // Mode is set before EnsureManufacturer and UpdatePlcConfigs so that the
                    // selected manufacturer's master list and _masterPlcId are used.
                    Model.Mode = ModeType.Master;
                    Model.IsUsed = true;
                    EnsureManufacturer();
                    UpdatePlcConfigs();
                    EnsurePLC();
                    // EnsurePLC only picks a PLC while _masterPlcId is still 0, so a PLC chosen
                    // earlier in master mode is reused; its id and name are then copied into the
                    // model.
                    Model.PLCID = PlcId;
                    Model.PLCName = SelectedPLC.NullSafely(x => x.Name);
                    // For a used master, this also copies the PLC's word, double-word and float
                    // order.
                    ResetAdvancedComSettings();
                    // Restores the alias saved on leaving master, or generates the next alias and
                    // shows the watermark.
                    if (string.IsNullOrWhiteSpace(_oldMasterDeviceAlias))
                    {
                        SetDefaultDeviceAlias();
                    }
                    else
                    {
                        Model.DeviceAlias = _oldMasterDeviceAlias;
                    }

                    if (!CommunicationTypes.Contains(Model.WorkMode))
                    {
                        Model.WorkMode = CommunicationTypes.FirstOrDefault();
                    }

                    // Every switch into master mode issues a new device id, after the PLC and
                    // alias are set.
                    Model.DeviceId = Guid.NewGuid();
                }

                NotifyOfPropertyChange(() => IsNotUsedChecked);
                NotifyOfPropertyChange(() => IsSlaveChecked);
                NotifyOfPropertyChange(() => IsEditEnabled);
                NotifyOfPropertyChange(() => IsMasterChecked);
            }
        }

        public bool IsEditEnabled
        {
            // False only while the snapshot says the port is a used master; ChangeConnectMode
            // re-notifies it.
            get { return (!_oldIsUsed || (_oldMode != ModeType.Master)); }
        }

        /// <summary>
        /// Monitor points read from the MQTT table; only their VariableAddress is filled.
        /// </summary>
        private ObservableCollection<MqttAddressMonitorPointInfoDto> MonitorPointInfo { get; set; }

        /// <summary>
        /// Replaces the list with one entry per row of the MQTT monitor-point table, deserializing
        /// the VariableAddress column from JSON; JsonConvert throws for text that is not valid
        /// JSON.
        /// </summary>
        private void GetMqttPointInit()
        {
            this.MonitorPointInfo = new ObservableCollection<MqttAddressMonitorPointInfoDto>();
            var dt = DAL.IotMqttDAL.GetIotMqttMonitorPoint();

            foreach (DataRow dr in dt.Rows)
            {
                MqttAddressMonitorPointInfoDto modle = new MqttAddressMonitorPointInfoDto();

                var address = JsonConvert.DeserializeObject<AddressInfoDto>(dr["VariableAddress"].ToString());
                modle.VariableAddress = address;
                this.MonitorPointInfo.Add(modle);
            }
        }

        public bool IsNotUsedChecked
        {
            get
            {
                // True whenever the port is unused, whatever its mode.
                return !Model.IsUsed;
            }
            set
            {
                // As in the other setters, a device with address labels or MQTT points forces
                // value false; because value is written inverted below, that leaves IsUsed set to
                // true.
                if (HmiServices.ProjectService.CurrentProject?.Services.AddressLabelService.IsAddressLabelIdExistInDevice(this.Model.DeviceId) ?? false)
                {
                    Torvoto.Presentation.Services.MessageService.Show(ICSharpCode.Core.StringParser.Parse(@"${res:FenviDor.HMI.HMISetting.ServiceSettingsViewModel.AddressLabelLinkToPLCNotification}"));
                    value = false;
                }

                if (this.MonitorPointInfo == null)
                {
                    this.GetMqttPointInit();
                }

                if (this.MonitorPointInfo.FirstOrDefault(x => x.VariableAddress.DeviceId == this.Model.DeviceId) != null)
                {
                    Torvoto.Presentation.Services.MessageService.Show(ICSharpCode.Core.StringParser.Parse(@"${res:FenviDor.mqtt.associated.MQTT.parameter.library.monitoring.points}"));
                    value = false;
                }

                if (value)
                {
                    if (Model.Mode == ModeType.Master && Model.IsUsed)
                    {
                        _oldMasterDeviceAlias = Model.DeviceAlias;
                    }

                    // Giving up a master mode in force asks for confirmation, then runs
                    // ChangeConnectMode(false, null), which keeps the mode and clears IsUsed.
                    if (_oldIsUsed && _oldMode == ModeType.Master)
                    {
                        if (!ConfirmChangeConnectionMode())
                        {
                            NotifyOfPropertyChange(() => IsSlaveChecked);
                            return;
                        }

                        var changeResult = ChangeConnectMode(false, null);
                        if (changeResult == false)
                        {
                            if (Parent is Screen)
                            {
                                ((Screen)Parent).TryClose();
                            }

                            return;
                        }

                        if (changeResult == null)
                        {
                            return;
                        }
                    }

                    // After ChangeConnectMode has cleared IsUsed and already decremented Drivers,
                    // this test is false, so the count drops only once. On the plain path, a used
                    // port gives up its slot here, e.g. Drivers 4 becomes 3.
                    if (Model.IsUsed)
                    {
                        _project.Drivers--;
                        NotifyOfPropertyChange(() => IsOverDriverLimit);
                    }
                }

                // Checking marks the port unused; a false value marks it used.
                Model.IsUsed = !value;

                NotifyOfPropertyChange(() => IsMasterChecked);
                NotifyOfPropertyChange(() => IsSlaveChecked);
                NotifyOfPropertyChange(() => IsEditEnabled);
                NotifyOfPropertyChange(() => IsNotUsedChecked);
            }
        }

        public bool IsOverDriverLimit
        {
            // Read from the project; the setters re-notify it after each change to Drivers.
            get { return _project.IsOverDriverLimit; }
        }

        public string OverDriverLimitMsg
        {
            get
            {
                // Formats the localized message with the project's driver limit as its format
                // argument.
                return
                    string.Format(
                        StringParser.Parse("${res:FenviDor.HMI.HMISetting.OverDriverLimitMsg}"),
                        _project.DriverLimit);
            }
        }

        public ManufacturerCategory Manufacturers
        {
            // The fixed category of serial manufacturers; SelectedManufacturer must be one of its
            // entries.
            get { return ManufacturerCategory.SerialCategory; }
        }

        public ManufacturerConfig SelectedManufacturer
        {
            get { return _selectedManufacturer; }
            set
            {
                // Stores the category's own instance with the same Id. First throws for an unknown
                // id, and a null value throws as well. The PLC list is then rebuilt, a PLC
                // ensured, and the model's rules re-checked.
                _selectedManufacturer = Manufacturers.First(t => t.Id == value.Id);
                UpdatePlcConfigs();
                EnsurePLC();
                NotifyOfPropertyChange(() => SelectedManufacturer);
                NotifyOfPropertyChange(() => PLCConfigs);
                NotifyOfPropertyChange(() => SelectedPLC);
                Model.CheckRules();
            }
        }

        public IList<SerialPLCConfig> PLCConfigs
        {
            get { return _plcConfigs; }
            set
            {
                _plcConfigs = value;
                NotifyOfPropertyChange(() => PLCConfigs);
            }
        }

        private int PlcId
        {
            // 0 means no PLC has been chosen yet for the current mode, which EnsurePLC takes as
            // its cue to pick one.
            get
            {
                return Model.Mode == ModeType.Master ? _masterPlcId : _slavePlcId;
            }
            set
            {
                if (Model.Mode == ModeType.Master)
                {
                    _masterPlcId = value;
                }
                else
                {
                    _slavePlcId = value;
                }
            }
        }

        public SerialPLCConfig SelectedPLC
        {
            get
            {
                // Looked up by id in the current list; null when the list is null or does not
                // contain the id.
                return PLCConfigs.NullSafely(c => c.FirstOrDefault(x => x.ID == PlcId));
            }
            set
            {
                if (value != null)
                {
                    PlcId = value.ID;
                    // Only a different PLC copies its name and tag-support flags and resets the
                    // station, communication and advanced settings; re-selecting the same PLC
                    // keeps the user's edits.
                    if (Model.PLCID != value.ID)
                    {
                        Model.PLCID = value.ID;
                        Model.PLCName = value.Name;
                        Model.IsSupportVariableTag = HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService.IsVariableTagDevice(value.ID);
                        Model.IsSupportFL5Tag = HmiServices.ProjectService.CurrentProject.Services.AddressLabelService.IsFL5Device(this.Model.DeviceId);
                        ResetPLCSettings();
                        ResetComSettings();
                        ResetAdvancedComSettings();
                    }
                }
                else
                {
                    // Clearing the selection zeroes both the id remembered for this mode and the
                    // model's id.
                    PlcId = 0;
                    Model.PLCID = 0;
                    Model.PLCName = null;
                }

                // The help key and CanAddrMap depend on the PLC, so they are re-notified too.
                NotifyOfPropertyChange(() => SelectedPLC);
                NotifyOfPropertyChange(() => DeviceConnectionHelpCommandKey);
                NotifyOfPropertyChange(() => this.CanAddrMap);
            }
        }

        public List<int> BaudNames
        {
            get
            {
                // A new list is built on every read, with the baud choices in ascending order.
                return new List<int>
                           {
                               0x006E,
                               0x012C,
                               0x0258,
                               0x04B0,
                               0x0960,
                               0x12C0,
                               0x2580,
                               0x3840,
                               0x4B00,
                               0x9600,
                               0xDAC0,
                               0xE100,
                               0x012C00,
                               0x01C200,
                               0x02DC6C
                           };
            }
        }

        public List<int> DataBitNames
        {
            // Fixed choices, rebuilt on every read.
            get { return new List<int> { 7, 8 }; }
        }

        public List<int> StopBitNames
        {
            // Fixed choices, rebuilt on every read.
            get { return new List<int> { 1, 2 }; }
        }

        public ICommand ChangeDeviceCommand
        {
            // Each command is created on first read and reused after that.
            get { return _changeDeviceCommand ?? (_changeDeviceCommand = new Torvoto.Obdetor.Commons.Windows.Commands.DelegateCommand(() => ChangeDevice())); }
        }

        public ICommand ResetComSettingsCommand
        {
            get
            {
                // Disabled while no PLC is selected, since ResetComSettings reads SelectedPLC.
                return _resetComSettingsCommand ?? (_resetComSettingsCommand = new Torvoto.Obdetor.Commons.Windows.Commands.DelegateCommand(() => ResetComSettings(), () => SelectedPLC != null));
            }
        }

        public ICommand AdvancedComSettingsCommand
        {
            get
            {
                // Disabled while no PLC is selected, since ShowAdvancedComSettings dereferences
                // SelectedPLC.
                return _advancedComSettingsCommand ?? (_advancedComSettingsCommand = new Torvoto.Obdetor.Commons.Windows.Commands.DelegateCommand(() => ShowAdvancedComSettings(), () => SelectedPLC != null));
            }
        }

        /// <summary>
        /// Reacts when any port of the project changes its used flag or alias, recomputing this
        /// port's aliases and alias rules.
        /// </summary>
        private void Ports_ChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            // Set while the refresh below runs, so a ChildChanged raised during it is ignored
            // instead of recursing.
            if (_isPortsChanging)
            {
                return;
            }

            if (e.PropertyChangedArgs.PropertyName == "IsUsed" || e.PropertyChangedArgs.PropertyName == "DeviceAlias")
            {
                _isPortsChanging = true;
                try
                {
                    Model.RefreshDeviceAliases(_project);
                    Model.CheckDeviceAliasRules();
                }
                finally
                {
                    // Cleared in finally, so an exception in the refresh does not leave later
                    // changes ignored.
                    _isPortsChanging = false;
                }
            }
        }

        public void OnDeviceAliasTextBoxLostFocus()
        {
            // Leaving the alias box empty on a used master port puts a generated alias back.
            if (this.Model.IsUsed && this.Model.Mode == ModeType.Master && string.IsNullOrWhiteSpace(this.Model.DeviceAlias))
            {
                this.SetDefaultDeviceAlias();
            }
        }

        protected override void OnViewOpened()
        {
            // The handlers attached here are detached in OnViewClosed, so each open must be paired
            // with a close or the project's port list keeps a handler on this view model.
            _project.LocalConnectionInfo.Ports.ChildChanged += this.Ports_ChildChanged;
            base.OnViewOpened();
            Model.PropertyChanged += this.Model_PropertyChanged;
            // Order matters: the manufacturer decides the master list, and the list decides which
            // PLC EnsurePLC can pick.
            EnsureManufacturer();
            UpdatePlcConfigs();
            EnsurePLC();
        }

        private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Forwards alias changes made directly on the model to the DeviceAlias binding.
            if (e.PropertyName == PortInfo.DeviceAliasProperty.Name)
            {
                NotifyOfPropertyChange(() => DeviceAlias);
            }
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.PropertyChanged -= this.Model_PropertyChanged;
            _project.LocalConnectionInfo.Ports.ChildChanged -= this.Ports_ChildChanged;
        }

        protected override void OnActivate()
        {
            // Aliases are refreshed before activation; NotifyOfPropertyChange(null) then tells the
            // view to re-read every property.
            Model.RefreshDeviceAliases(this._project);
            base.OnActivate();
            NotifyOfPropertyChange(null);
        }

        protected override object CreateView()
        {
            return new SerialSettingsView();
        }

        private void EnsureManufacturer()
        {
            // Does nothing once a manufacturer is set. Otherwise it takes the manufacturer whose
            // master PLC list contains Model.PLCID, or else the first one. Its setter then
            // rebuilds the PLC list.
            if (SelectedManufacturer == null)
            {
                SelectedManufacturer = PLCConfigManager.SerialMasterPLCConfigs.Where(c =>
                                                                                     c.Value.Any(x => x.ID == this.Model.PLCID)).ToArray().FirstOrDefault().Key
                    ?? PLCConfigManager.SerialMasterPLCConfigs.Select(x => x.Key).FirstOrDefault();
                NotifyOfPropertyChange(() => PLCConfigs);
                NotifyOfPropertyChange(() => SelectedPLC);
                Model.CheckRules();
            }
        }

        private void SetDefaultDeviceAlias()
        {
            // Generates the next alias from the model and keeps it as the master alias to restore;
            // the watermark marks it as generated.
            this.Model.DeviceAlias = this._oldMasterDeviceAlias = this.Model.GetNextDeviceAliasString();
            this.ShowDeviceAliasWatermark = true;
        }

        public void IsMaster()
        {
            // Unless the port is a used slave, deletes the current device id's address-map file if
            // it exists; IsSlave and IsNotUsed below do the same.
            if (!IsSlaveChecked)
            {
                var fileName = this.GetFileNameRelativeProject(SerialFileName, this.Model.DeviceId);
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
            }
        }

        public void IsSlave()
        {
            if (!IsSlaveChecked)
            {
                var fileName = this.GetFileNameRelativeProject(SerialFileName, this.Model.DeviceId);
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
            }
        }

        private string GetFileNameRelativeProject(string relativeFileName, Guid deviceId)
        {
            // Builds <project directory>\HMI\System\AddrMap\Serial<device id>.cfg, with the Guid
            // in its default hyphenated form, e.g. 32 hex digits in 8-4-4-4-12 groups.
            var projectPath = (string)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory;
            return Path.Combine(projectPath, relativeFileName + deviceId + ".cfg");
        }

        public void IsNotUsed()
        {
            if (!IsSlaveChecked)
            {
                var fileName = this.GetFileNameRelativeProject(SerialFileName, this.Model.DeviceId);
                if (File.Exists(fileName))
                {
                    File.Delete(fileName);
                }
            }
        }

        private bool ConfirmChangeConnectionMode()
        {
            // Returns true only when OK is pressed; Cancel is the default button.
            if (MessageBoxResult.OK ==
                IoC.Resolve<IMessageService>().Show(
                    ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.SerialSettingsViewModel.DeselectFromMasterModeWarning}"),
                    ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.SerialSettingsViewModel.DeselectFromMasterMode}"),
                    MessageBoxButton.OKCancel,
                    MessageBoxImage.Asterisk,
                    MessageBoxResult.Cancel))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Applies the new used flag and optional mode, and lets the model run its mode change from
        /// the snapshot state when the port becomes a used slave or unused. It then adjusts Drivers
        /// by the change in the used flag and makes the new state the snapshot.
        /// </summary>
        private bool? ChangeConnectMode(bool isUsed, ModeType? mode)
        {
            Model.IsUsed = isUsed;
            if (mode != null)
            {
                Model.Mode = (ModeType)mode;
            }

            if (Model.IsUsed && Model.Mode == ModeType.Slave)
            {
                Model.ChangeMode(_oldIsUsed, _oldMode, Model.IsUsed, Model.Mode);
            }
            else if (!Model.IsUsed)
            {
                Model.ChangeMode(_oldIsUsed, _oldMode, Model.IsUsed, Model.Mode);
            }

            // Example: a used snapshot with an unused new state gives Drivers - 1; used to used
            // leaves the count unchanged.
            if (_oldIsUsed && !Model.IsUsed)
            {
                _project.Drivers--;
                NotifyOfPropertyChange(() => IsOverDriverLimit);
            }

            if (!_oldIsUsed && Model.IsUsed)
            {
                _project.Drivers++;
                NotifyOfPropertyChange(() => IsOverDriverLimit);
            }

            // Later changes compare against this state, which may turn IsEditEnabled back on.
            _oldIsUsed = Model.IsUsed;
            _oldMode = Model.Mode;
            NotifyOfPropertyChange(() => IsEditEnabled);
            return true;
        }

        private void UpdatePlcConfigs()
        {
            // Master mode uses the selected manufacturer's PLC list, or null when no manufacturer
            // is selected or none matches; slave mode uses the shared slave list.
            Collection<SerialPLCConfig> plcConfigs = null;
            if (Model.Mode == ModeType.Master)
            {
                if (null != SelectedManufacturer)
                {
                    foreach (var item in PLCConfigManager.SerialMasterPLCConfigs)
                    {
                        if (item.Key.Id == _selectedManufacturer.Id)
                        {
                            plcConfigs = item.Value;
                            break;
                        }
                    }
                }

                PLCConfigs = plcConfigs;
            }
            else
            {
                PLCConfigs = PLCConfigManager.SerialSlavePLCConfigs;
            }
        }

        private void EnsurePLC()
        {
            // Acts only while no PLC is remembered for the current mode. It prefers the PLC whose
            // id is already in the model, then the first in the list, else none; assigning
            // SelectedPLC resets settings when the id differs from Model.PLCID.
            if (PlcId == 0)
            {
                var selected = PLCConfigs.NullSafely(c => c.FirstOrDefault(x => x.ID == Model.PLCID));
                if (selected != null)
                {
                    SelectedPLC = selected;
                }
                else
                {
                    SelectedPLC = PLCConfigs.NullSafely(y => y.FirstOrDefault());
                }
            }
        }

        private void ShowAdvancedComSettings()
        {
            // The flag is the first register's BigEndian value for a used master and 0 otherwise.
            // First throws when the PLC has no registers, and SelectedPLC must be set, which the
            // command's CanExecute checks.
            var isBigEndian = Model.IsUsed && Model.Mode == ModeType.Master ? (int)SelectedPLC.Registers.First().BigEndian : 0;
            AppService.Invoke("HMIWizard.ShowAdvancedComSettings", Model, SelectedPLC.SerialSetting, true, isBigEndian);
        }

        private void ChangeDevice()
        {
            // Refused while the parent communication settings are invalid. Otherwise the old
            // device id and PLC are kept, the change dialog runs, and after OK the new PLC is
            // applied, settings reset, and the project remapped from the old to the new device and
            // PLC.
            if (!((CommunicationSettingViewModel)Parent).CanOK)
            {
                FenviDor.Services.Fs.MessageService.ShowMessage(@"${res:HMI_CommunicationSetting_InvalidData}", null);
                return;
            }

            var oldDeviceId = Model.DeviceId;
            // Looked up among all master PLCs; First throws if Model.PLCID is not one of them.
            var oldPLC = PLCConfigManager.SerialMasterPLCConfigs.Select(x => x.Value).SelectMany(x => x).First(c => c.ID == Model.PLCID);

            var vm = IoC.Resolve<ChangePLCViewModel>("model", Model);

            if (_windowManager.ShowDialog(vm) != true)
            {
                return;
            }

            CloseDeviceSettingMessage closeDeviceSettingMessage = new CloseDeviceSettingMessage();
            EventAggregator.Publish(closeDeviceSettingMessage);

            // Every model change below is made inside Transaction.SuppressRecording.
            using (Transaction.SuppressRecording)
            {
                // Only a different PLC gets a new device id; keeping the same PLC keeps the id,
                // and Replace then receives equal old and new ids.
                if (Model.PLCID != vm.SelectedPLC.ID)
                {
                    Model.DeviceId = Guid.NewGuid();
                }

                Model.PLCID = vm.SelectedPLC.ID;
                Model.PLCName = vm.SelectedPLC.Name;

                // Captured before SelectedManufacturer runs, because that setter rebuilds
                // PLCConfigs and may let EnsurePLC pick another PLC.
                int newid = this.Model.PLCID;

                this.SelectedManufacturer = this.Manufacturers.FirstOrDefault(x => x.Name == vm.SelectedManufacturer.Name);
                // FirstOrDefault yields null when the manufacturer's list lacks the id, and the
                // setter then zeroes PLCID.
                this.SelectedPLC = this.PLCConfigs.FirstOrDefault(x => x.ID == newid);                
                ResetPLCSettings();
                ResetComSettings();
                ResetAdvancedComSettings();
                var replaceService = IoC.Resolve<IPlcReplaceService>();
                using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:Progress.ReplacePlc}")))
                {
                    monitor.Progress = double.NaN;
                    // Passes the dialog's Mappings along with both device ids and both PLCs.
                    replaceService.Replace(Model.ProjectContext, oldDeviceId, Model.DeviceId, oldPLC, vm.SelectedPLC, vm.Mappings);
                }
            }
        }

        public void ResetPLCSettings()
        {
            // Both the main and the service station start from the PLC's default station;
            // SelectedPLC must not be null.
            Model.DefaultStation = SelectedPLC.DefaultStation;
            Model.ServiceStation = SelectedPLC.DefaultStation;
            Model.BoradCastNO = SelectedPLC.BroadCastNo;
        }

        public void ResetComSettings()
        {
            Model.Baud = SelectedPLC.SerialSetting.Baud;

            // Takes the PLC's default work mode only when this port supports it; otherwise uses
            // the port's first communication type, or the type's default when the port lists none.
            Model.WorkMode = CommunicationTypes.Contains(SelectedPLC.SerialSetting.WorkMode) ? SelectedPLC.SerialSetting.WorkMode : CommunicationTypes.FirstOrDefault();

            Model.DataBits = SelectedPLC.SerialSetting.DataBits;
            Model.StopBits = SelectedPLC.SerialSetting.StopBits;
            Model.ParityType = SelectedPLC.SerialSetting.ParityType;
        }

        public void ResetAdvancedComSettings()
        {
            // Timing and packet limits are copied from the selected PLC's serial settings.
            Model.BitsBrokeInterval = SelectedPLC.SerialSetting.BitsBrokeInterval;
            Model.PacketMaxBit = SelectedPLC.SerialSetting.PacketMaxBit;
            Model.PacketMaxWord = SelectedPLC.SerialSetting.PacketMaxWord;
            Model.PLCResponceTimeout = SelectedPLC.SerialSetting.PLCResponceTimeout;
            Model.ProtocolTimeout1 = SelectedPLC.SerialSetting.ProtocolTimeout1;
            Model.ProtocolTimeout2 = SelectedPLC.SerialSetting.ProtocolTimeout2;
            Model.WordsBrokeInterval = SelectedPLC.SerialSetting.WordsBrokeInterval;
            Model.CommunicationInterval = SelectedPLC.SerialSetting.CommunicationInterval;
            // These three values come from the wizard's global settings, not from the device.
            // int.Parse throws if a stored value is missing or not a number. Any retry type other
            // than "retry" (in any case) means Cut.
            Model.ErrorMessgeDisplayTime = int.Parse(AppService.Invoke<string>("HMIWizard.GetHMIWizardSettingsValue", "ErrorMessgeDisplayTime"));
            Model.RetryTimes = int.Parse(AppService.Invoke<string>("HMIWizard.GetHMIWizardSettingsValue", "RetryTimes"));
            Model.RetryType = string.Equals("retry", AppService.Invoke<string>("HMIWizard.GetHMIWizardSettingsValue", "RetryType"), StringComparison.InvariantCultureIgnoreCase) ?
                RetryType.Retry : RetryType.Cut;

            // Word, double-word and float order are taken from the PLC only for a used master;
            // otherwise the model keeps its current orders.
            if (Model.IsUsed && Model.Mode == ModeType.Master)
            {
                InitWordOrderByManufacture();
            }

            Model.HasShiftStartAddress = SelectedPLC.SerialSetting.HasShiftStartAddress;
            Model.BaseAddressNo = SelectedPLC.SerialSetting.BaseAddressNo;
        }

        private void InitWordOrderByManufacture()
        {
            // Leaves the orders unchanged when there is no PLC or serial setting.
            var serialSettings = SelectedPLC?.SerialSetting;
            if (serialSettings != null)
            {
                Model.WordOrder = serialSettings.WordOrder;
                Model.DWordOrder = serialSettings.DWordOrder;
                Model.FloatOrder = serialSettings.FloatOrder;
            }
        }

        public string HelpContextKey
        {
            get
            {
                return "SerialConnection";
            }
        }

        /// <summary>
        /// Example: PLC id 12 gives DeviceConnectionHelp-12; with no PLC, the key ends at the
        /// hyphen.
        /// </summary>
        public string DeviceConnectionHelpCommandKey
        {
            get
            {
                return "DeviceConnectionHelp-" + SelectedPLC?.ID;
            }
        }

        public void SyncDefaultStation()
        {
            // After confirmation, closes open device settings and, if that succeeded, replaces
            // this device's station numbers across the project.
            if (MessageBoxResult.OK == _msg.Show(StringParser.Parse("${res:StationNoSyncingConfirmation}"), StringParser.Parse("${res:StationNoSyncingMsgBoxTitle}"), MessageBoxButton.OKCancel, MessageBoxImage.Asterisk))
            {
                var closeDeviceSettingMessage = new CloseDeviceSettingMessage();
                EventAggregator.Publish(closeDeviceSettingMessage);

                // IsClosed is set by whichever handler receives the published message; when it
                // stays false, the invalid-data message is shown and nothing is replaced.
                if (!closeDeviceSettingMessage.IsClosed)
                {
                    FenviDor.Services.Fs.MessageService.ShowMessage(@"${res:HMI_Device_InvalidData}", null);
                    return;
                }

                // A variable station passes the address station, and a constant one passes the
                // fixed default station.
                if (Model.UseAddressStation)
                {
                    _stationNoReplaceService.Replace(Model.ProjectContext, Model.DeviceId, Model.AddressStation);
                }
                else
                {
                    _stationNoReplaceService.Replace(Model.ProjectContext, Model.DeviceId, Model.DefaultStation);
                }

                _msg.Show(StringParser.Parse("${res:SyncStationNoCompleted}"), StringParser.Parse("${res:StationNoSyncingMsgBoxTitle}"));
            }
        }

        public void ImportVariableTag()
        {
            // Saves the project before importing; only a result other than false shows the success
            // message.
            _project.Save();
            if (VariableTagManager.Instance.Import(this.Model.DeviceId, false) == false)
            {
                return;
            }
            _msg.Show(StringParser.Parse("${res:VariableTagImportSuccess}"), StringParser.Parse("${res:VariableTagImportMsgBoxTitle}"));
        }

        public void ImportAddressTag()
        {
            var currentAddressLabelLibInfo = FsProjectService.CurrentProject.AddressLabelLib;
            string libFilePath = Path.Combine((string)HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory, "Global\\AddressLabelLibInfo.cfg");
            // Imports FL5 address labels together with any RTU settings, given the current labels
            // and this device id; a null result or null label list ends the import with nothing
            // changed.
            var importData = new AddressLibImportExportFactory(ImportExportType.FL5).ImportExport.ImportWithRTU(currentAddressLabelLibInfo.AddressLabels, this.Model.DeviceId);
            if (importData != null && importData.AddressLabels != null)
            {
                var importedAddresslabels = importData.AddressLabels.ToList();

                using (var monitor = AsynchronousWaitDialog.ShowWaitDialog(StringParser.Parse("${res:FileSaving}"), false, false))
                using (var phaseMonitor = monitor.CreateSubTask())
                {
                    // An empty import returns before the library is touched.
                    if (importedAddresslabels == null || !importedAddresslabels.Any())
                    {
                        return;
                    }
                    try
                    {
                        //1,替换当前项目的LabelLib
                        currentAddressLabelLibInfo.AddressLabels.Clear();
                        // The library is emptied before the imported labels are added, so the
                        // import replaces the labels instead of merging them.
                        currentAddressLabelLibInfo.AddressLabels.ClearDelete();
                        var count = importedAddresslabels.Count;
                        for (var i = 0; i < count; ++i)
                        {
                            currentAddressLabelLibInfo.AddressLabels.Add(AddressLabelInfo.FetchAsChild(importedAddresslabels[i]));
                            // Progress is reported per label as i/count, e.g. label 50 of 200
                            // gives 0.25.
                            phaseMonitor.Progress = i / (double)count;
                        }

                        //2,保存LabelLib到项目文件夹
                        currentAddressLabelLibInfo.SaveFile(libFilePath);

                        //重新加载项目地址标签
                        FsProjectService.CurrentProject.AddressLabelLib = XmlFileModelBase<AddressLabelLibInfo>.TryLoadAsChild(libFilePath);
                        // The address-label service is rebuilt on the reloaded library so later
                        // lookups see the imported labels.
                        HmiServices.ProjectService.CurrentProject.Services.ReplaceService(typeof(FenviDor.Hmi.AddressLabel.IAddressLabelService), new AddressLabelServiceImpl(FsProjectService.CurrentProject.AddressLabelLib, EventAggregator));
                    }
                    catch (Exception)
                    {
                        // SaveFile swaps in the new file only once it is fully written, so the file holds
                        // the labels as last saved; the library is reloaded from it.
                        FsProjectService.CurrentProject.AddressLabelLib = XmlFileModelBase<AddressLabelLibInfo>.TryLoadAsChild(libFilePath);
                        HmiServices.ProjectService.CurrentProject.Services.ReplaceService(typeof(FenviDor.Hmi.AddressLabel.IAddressLabelService), new AddressLabelServiceImpl(FsProjectService.CurrentProject.AddressLabelLib, EventAggregator));
                        FenviDor.Services.Fs.MessageService.ShowMessage(StringParser.Parse("${res:SaveFailed}"), null);
                        return;
                    }
                }

                //3,如果导入CliClForm有RTU设置
                if (importData.Rtu != null)
                {
                    // RTU values from the import overwrite this port's serial settings after the
                    // labels have been saved.
                    this.Model.Baud = importData.Rtu.BaudRate;
                    this.Model.DataBits = importData.Rtu.DataBits;
                    this.Model.StopBits = importData.Rtu.StopBits;
                    // The parity text is title-cased with the current culture before parsing, so
                    // "even" becomes "Even"; Enum.Parse throws for a name that matches no
                    // ParityType member.
                    this.Model.ParityType = (ParityType) Enum.Parse(typeof (ParityType), CultureInfo.CurrentCulture.TextInfo.ToTitleCase(importData.Rtu.Parity));
                }
            }
        }

        public bool CanAddrMap
        {
            // True only when the PLC's AddrMap value is 1; with no PLC, the null comparison gives
            // false.
            get { return this.SelectedPLC?.AddrMap == 1; }
        }

        public void ChkEnableAddrMap()
        {
            // Shown only when address mapping is on: the PLC's Chinese tips when the UI language
            // code is zh, its English tips otherwise.
            if (this.Model.UseAddrMap)
            {
                if (CultureOptions.CurrentLanguage.Code == "zh")
                {
                    Torvoto.Presentation.Services.MessageService.Show(this.SelectedPLC.TipsCn, StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"), MessageBoxButton.OK);
                }
                else
                {
                    Torvoto.Presentation.Services.MessageService.Show(this.SelectedPLC.TipsEn, StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"), MessageBoxButton.OK);
                }
            }
        }

        public void AddrMap()
        {
            // Opens the serial address-map dialog modally for this device and PLC; the window
            // manager comes from Caliburn.Micro's IoC and the view model from the other container.
            var wm = Caliburn.Micro.IoC.Get<IWindowManager>();
            var vm = IoC.Resolve<AddressMapViewModel>();
            vm.Type = AddrMapType.Serial;
            vm.DeviceId = this.Model.DeviceId;
            vm.SelectedPLC = this.SelectedPLC;

            wm.ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings);
        }
    }
}
