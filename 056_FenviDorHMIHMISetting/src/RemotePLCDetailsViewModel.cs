/*
 * Dialog view model for an EthernetPLCInfo whose PLC is chosen from the serial master PLC
 * configurations. Choosing a manufacturer narrows the PLC list, and choosing a PLC writes its ID
 * and name into the model. When the PLC actually changes, the advanced communication settings are
 * reset to that PLC's defaults. Whenever a model is assigned, EnsureSelection restores the
 * manufacturer and PLC from the model's PLCID. Some getters write back into the model, and station
 * numbers can be synced across the project after the dialog closes.
 */
using Torvoto.Core;
using Torvoto.Obdetor.Commons;
using Torvoto.Infrastructure;
using Torvoto.Presentation.Services;
using FenviDor.Hmi.Device;
using FenviDor.HMI.HMISetting.StationNoSyncing;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.View;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net;
using System.Windows;
using EventAggregator = FenviDor.Services.Fs.EventAggregator;
using StringParser = FenviDor.Services.Fs.StringParser;
using MessageService = FenviDor.Services.Fs.MessageService;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// 远程PLC设置 ViewModel
    /// </summary>
    public class RemotePLCDetailsViewModel : DialogScreenBase<EthernetPLCInfo>
    {
        /// <summary>
        /// Project the device belongs to; device aliases and the alias text are derived from it.
        /// </summary>
        private readonly HMIProjectInfo hmiInfo;
        private readonly IMessageService _msg;
        private readonly IStationNoReplaceService _stationNoReplaceService;

        /// <summary>
        /// Backing fields. EnsureSelection writes selectedManufacturer directly, which bypasses the
        /// setter's PLC reselection.
        /// </summary>
        private ManufacturerConfig selectedManufacturer;
        private SerialPLCConfig selectedPLC;

        /// <summary>
        /// 初始化实例
        /// </summary>
        /// <param name="neweth"></param>
        /// <param name="hmiInfo"></param>
        public RemotePLCDetailsViewModel(EthernetPLCInfo neweth, HMIProjectInfo hmiInfo)
            : this(neweth, hmiInfo, IoC.Resolve<IMessageService>(), IoC.Resolve<IStationNoReplaceService>())
        {
        }

        public RemotePLCDetailsViewModel(EthernetPLCInfo neweth, HMIProjectInfo hmiInfo, IMessageService msg, IStationNoReplaceService stationNoReplaceService)
        {
            HandleUndo = true;
            this.hmiInfo = hmiInfo;
            _msg = msg;
            _stationNoReplaceService = stationNoReplaceService;
            Model = neweth;

            // Title comes from a resource key, resolved through the ICSharpCode parser.
            DisplayName = ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMI.HMISetting.RemotePLCDetailsViewModel.DisplayName}");

            // Assigning Model above already ran EnsureSelection, which picked the manufacturer
            // listing the model's PLC (or the first). Its setter picks the PLC again, which
            // resets the advanced settings only when the PLC differs from the model's.
            SelectedManufacturer = selectedManufacturer != null
                ? Manufacturers.First(t => t.Id == selectedManufacturer.Id)
                : Manufacturers.First();
            Model.RefreshDeviceAliases(this.hmiInfo);
        }

        protected override void OnModelChanged(EthernetPLCInfo oldValue, EthernetPLCInfo newValue)
        {
            // Base handling runs first so that Model already refers to newValue when aliases are
            // refreshed and the selection is rebuilt.
            base.OnModelChanged(oldValue, newValue);

            Model.RefreshDeviceAliases(hmiInfo);
            EnsureSelection();
        }

        /// <summary>
        /// 初始化当前选择的PLC
        /// </summary>
        protected void EnsureSelection()
        {
            // Only fills gaps: an existing manufacturer choice is kept, and otherwise the first
            // manufacturer whose PLC list contains Model.PLCID is used. If none matches, the first
            // manufacturer overall is used, or null if there are none.
            if (SelectedManufacturer == null)
            {
                var collection =
                    PLCConfigManager.SerialMasterPLCConfigs.Where(c => c.Value.Any(x => x.ID == Model.PLCID)).ToArray();

                selectedManufacturer = collection.Length == 0
                    ? PLCConfigManager.SerialMasterPLCConfigs.Select(x => x.Key).FirstOrDefault()
                    : collection[0].Key;

                NotifyOfPropertyChange(() => SelectedManufacturer);
                NotifyOfPropertyChange(() => SerialMasterPLCConfigs);

                Model.CheckRules();
                NotifyOfPropertyChange(() => SelectedPLC);
            }

            // Prefers the PLC whose ID equals Model.PLCID and falls back to the first PLC of the
            // manufacturer. Assigning it goes through the SelectedPLC setter and so updates the
            // model.
            if (SelectedPLC == null)
            {
                SelectedPLC = SerialMasterPLCConfigs.NullSafely(c => c.FirstOrDefault(x => x.ID == Model.PLCID)) ??
                              (SelectedPLC = SerialMasterPLCConfigs.NullSafely(x => x.FirstOrDefault()));
            }
        }

        /// <summary>
        /// HMIConfigs
        /// </summary>
        public HMIConfigCollection HMIConfigs => HMIConfigCollection.Instance;

        /// <summary>
        /// COM PORTS
        /// </summary>
        public IEnumerable<PortConfig> ComPorts => FsProjectService.CurrentProject.HMIInfo.HMIConfig.Ports;

        protected override object CreateView()
        {
            return new RemotePLCDetailsView();
        }

        /// <summary>
        /// IP
        /// </summary>
        public IPAddress IP
        {
            get
            {
                IPAddress ipValue;
                if (!IPAddress.TryParse(Model.IPAddressInputInfo.Fixed, out ipValue))
                {
                    ipValue = IPAddress.Any;
                    Model.IPAddressInputInfo.Fixed = ipValue.ToString();
                }

                return ipValue;
            }
            // Stores the address as text, so the model keeps the string form of the address and
            // not the IPAddress object.
            set { Model.IPAddressInputInfo.Fixed = value.ToString(); }
        }

        /// <summary>
        /// 获取或设置当前的站号类型
        /// </summary>
        public StationNoType StationNoType
        {
            // Only a maps to true/false flag: Variable means the station number is read from an
            // address, and Constant means a fixed default station is used.
            get { return Model.UseAddressStation ? StationNoType.Variable : StationNoType.Constant; }
            set { Model.UseAddressStation = value == StationNoType.Variable; }
        }

        /// <summary>
        /// SelectedCOM Port
        /// </summary>
        public PortConfig SelectedComPort
        {
            // Reading this property assigns it, so a port matching Model.COMPortID also rewrites
            // COMPortID and COMPortName. When no port matches, the setter ignores null and the
            // getter returns null.
            get
            {
                return SelectedComPort =
                    ComPorts.FirstOrDefault(x => x.ID == Model.COMPortID);
            }
            set
            {
                if (value == null) return;
                Model.COMPortID = value.ID;
                Model.COMPortName = value.DeviceName;
            }
        }

        /// <summary>
        /// Manufactures
        /// </summary>
        public ManufacturerCategory Manufacturers => ManufacturerCategory.SerialCategory;

        /// <summary>
        /// SelectedManufacturer
        /// </summary>
        public ManufacturerConfig SelectedManufacturer
        {
            // Reads the field, so a null value here is what makes EnsureSelection pick a
            // manufacturer.
            get { return selectedManufacturer; }
            set
            {
                // The value is looked up again by Id so the stored instance always comes from
                // Manufacturers. The value must be non-null and its Id must exist there, or this
                // line throws.
                selectedManufacturer = Manufacturers.First(t => t.Id == value.Id);
                NotifyOfPropertyChange(() => SelectedManufacturer);
                NotifyOfPropertyChange(() => SerialMasterPLCConfigs);

                // Choosing a PLC here runs the SelectedPLC setter, which overwrites the advanced
                // settings with that PLC's defaults when it differs from the model's PLC.
                Model.CheckRules();
                    // Keeps the model's PLC if the new manufacturer lists it; otherwise the first
                    // PLC of that manufacturer is taken, which the setter then treats as a PLC
                    // change.
                    SelectedPLC = SerialMasterPLCConfigs.NullSafely(c => c.FirstOrDefault(x => x.ID == Model.PLCID)) ??
                                      (SelectedPLC = SerialMasterPLCConfigs.NullSafely(x => x.FirstOrDefault()));

                    NotifyOfPropertyChange(() => SelectedPLC);
            }
        }

        /// <summary>
        /// PLCConfigs
        /// </summary>
        public IEnumerable<SerialPLCConfig> SerialMasterPLCConfigs
        {
            get
            {
                // Stays null when no manufacturer is selected or when no configuration key has the
                // selected Id. Callers guard against null before enumerating.
                Collection<SerialPLCConfig> collection = null;
                if (null != SelectedManufacturer)
                {
                    foreach (var item in PLCConfigManager.SerialMasterPLCConfigs)
                    {
                        if (item.Key.Id == SelectedManufacturer.Id)
                        {
                            collection = item.Value;
                            break;
                        }
                    }
                }

                return collection;
            }
        }

        /// <summary>
        /// SelectedPLC
        /// </summary>
        public SerialPLCConfig SelectedPLC
        {
            get => selectedPLC;
            set {
                // The field is set first so that ResetAdvancedDefaultSettings, which reads
                // SelectedPLC, sees the new PLC.
                selectedPLC = value;

                if (value != null)
                {
                    // Picking a different PLC overwrites the advanced settings with its defaults;
                    // reselecting the model's current PLC keeps them.
                    var plcChanged = Model.PLCID != value.ID;
                    // PLCName follows PLCID so that the model keeps the ID and the display name of
                    // the same configuration.
                    Model.PLCID = value.ID;
                    Model.PLCName = value.Name;

                    //switch value when plc changed.
                    if (plcChanged)
                    {
                        // Reached only after PLCID has been updated; an unchanged PLC keeps any
                        // settings the user edited.
                        ResetAdvancedDefaultSettings();
                    }
                }
                else
                {
                    //when switch mode and not find plc in new mode then clear it
                    Model.PLCID = 0;
                    Model.PLCName = null;
                }
            }
        }

        /// <summary>
        /// Switch values when plc changed.
        /// </summary>
        private void ResetAdvancedDefaultSettings()
        {
            // Copies the timing, packet-size and addressing defaults from the selected PLC's
            // serial setting into Model.AdvanceSetting, which must already exist. Error display
            // time and retry count are read as wizard setting strings and parsed with int.Parse,
            // so non-numeric text throws.
            if (SelectedPLC != null)
            {
                Model.AdvanceSetting.BitsBrokeInterval = SelectedPLC.SerialSetting.BitsBrokeInterval;
                Model.AdvanceSetting.PacketMaxBit = SelectedPLC.SerialSetting.PacketMaxBit;
                Model.AdvanceSetting.PacketMaxWord = SelectedPLC.SerialSetting.PacketMaxWord;
                Model.AdvanceSetting.PLCResponceTimeout = SelectedPLC.SerialSetting.PLCResponceTimeout;
                Model.AdvanceSetting.ProtocolTimeout1 = SelectedPLC.SerialSetting.ProtocolTimeout1;
                Model.AdvanceSetting.ProtocolTimeout2 = SelectedPLC.SerialSetting.ProtocolTimeout2;
                Model.AdvanceSetting.WordsBrokeInterval = SelectedPLC.SerialSetting.WordsBrokeInterval;
                Model.AdvanceSetting.CommunicationInterval = SelectedPLC.SerialSetting.CommunicationInterval;
                Model.AdvanceSetting.ErrorMessgeDisplayTime =
                    int.Parse(AppService.Invoke<string>("HMIWizard.GetHMIWizardSettingsValue",
                        nameof(Model.AdvanceSetting.ErrorMessgeDisplayTime)));

                Model.AdvanceSetting.RetryTimes = int.Parse(AppService.Invoke<string>("HMIWizard.GetHMIWizardSettingsValue",
                   nameof(Model.AdvanceSetting.RetryTimes)));

                // Only the value "retry" (in any letter case) gives Retry; any other value gives
                // Cut.
                Model.AdvanceSetting.RetryType = "retry" == AppService.Invoke<string>("HMIWizard.GetHMIWizardSettingsValue",
                   nameof(Model.AdvanceSetting.RetryType)).ToLowerInvariant()
                        ? RetryType.Retry
                        : RetryType.Cut;

                //set word order by PLC
                InitWordOrderByManufacture();

                // Start-address shifting and base address number also come from the PLC's serial
                // setting, after the byte-order values.
                Model.AdvanceSetting.HasShiftStartAddress = SelectedPLC.SerialSetting.HasShiftStartAddress;
                Model.AdvanceSetting.BaseAddressNo = SelectedPLC.SerialSetting.BaseAddressNo;
            }
        }

        private void InitWordOrderByManufacture()
        {
            // Word, double-word and float byte orders come from the PLC's serial setting; without
            // one, the existing orders are kept.
            var serialSetting = SelectedPLC?.SerialSetting;

            if (serialSetting != null)
            {
                Model.AdvanceSetting.WordOrder = serialSetting.WordOrder;
                Model.AdvanceSetting.DWordOrder = serialSetting.DWordOrder;
                Model.AdvanceSetting.FloatOrder = serialSetting.FloatOrder;
            }
        }

        /// <summary>
        /// Localized default alias prefix followed by the alias that DeviceAliasHelper derives from
        /// the project.
        /// </summary>
        public string CurrentDeviceAlias => ICSharpCode.Core.StringParser.Parse("${res:FenviDor.HMIWizard.DefaultDeviceAlias}") + DeviceAliasHelper.GetDeviceAlias(hmiInfo);

        /// <summary>
        /// 同步当前设备的站号。
        /// </summary>
        public void SyncDefaultStationNo()
        {
            // Invalid dialog data stops the sync before any confirmation is asked.
            if (!CanOK)
            {
                MessageService.ShowMessage("${res:HMI_Device_InvalidData}");
                return;
            }
            if (_msg.Show(StringParser.Parse("${res:StationNoSyncingConfirmation}"), StringParser.Parse("${res:StationNoSyncingMsgBoxTitle}"), MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.OK)
            {
                // The dialog's OK runs first and then a CloseDeviceSettingMessage is published. If
                // no handler marks it closed, the user sees the invalid-data message and no
                // station numbers are replaced.
                OK();
                var msg = new CloseDeviceSettingMessage();
                EventAggregator.Publish(msg);
                if (!msg.IsClosed)
                {
                    MessageService.ShowMessage("${res:HMI_Device_InvalidData}");
                    return;
                }
                // With address-based stations, the device's station number is replaced by
                // AddressOfStationNo; otherwise it is replaced by the constant DefaultStation.
                if (Model.UseAddressStation)
                {
                    _stationNoReplaceService.Replace(Model.ProjectContext, Model.DeviceId, Model.AddressOfStationNo);
                }
                else
                {
                    _stationNoReplaceService.Replace(Model.ProjectContext, Model.DeviceId, Model.DefaultStation);
                }
                _msg.Show(StringParser.Parse("${res:SyncStationNoCompleted}"), StringParser.Parse("${res:StationNoSyncingMsgBoxTitle}"));
            }
        }

        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Subscribed only while the view is open and removed in OnViewClosed, so the model's
            // event does not hold this view model after the dialog closes.
            Model.PropertyChanged += Model_PropertyChanged;
        }

        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.PropertyChanged -= Model_PropertyChanged;
        }

        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A PLCID change alters the help key, so bindings to it are refreshed.
            if (e.PropertyName == EthernetPLCInfo.PLCIDProperty.Name)
            {
                NotifyOfPropertyChange(() => DeviceConnectionHelpCommandKey);
            }
        }

        /// <summary>
        /// Built from the selected PLC's ID. For example, ID 12 gives "DeviceConnectionHelp-12",
        /// and no selection gives "DeviceConnectionHelp-".
        /// </summary>
        public string DeviceConnectionHelpCommandKey => "DeviceConnectionHelp-" + SelectedPLC?.ID;

        public void ShowAdvancedSettings()
        {
            // Missing advanced settings are created and filled with the PLC defaults. A
            // PLCResponceTimeout of 0 is also treated as unset and triggers the same reset,
            // without recreating the object.
            if (Model.AdvanceSetting == null)
            {
                Model.AdvanceSetting = PortInfo.CreateAsChild();
                ResetAdvancedDefaultSettings();
            }
            else if (Model.AdvanceSetting.PLCResponceTimeout == 0)
            {
                ResetAdvancedDefaultSettings();
            }
            // Requires a selected PLC with at least one register: the default byte order is the
            // first register's BigEndian value cast to int, and it is passed to the wizard
            // together with the PLC's serial defaults.
            var defaultByteOrder =(int)SelectedPLC.Registers.First().BigEndian;
            AppService.Invoke("HMIWizard.ShowAdvancedComSettings", Model.AdvanceSetting, SelectedPLC.SerialSetting, false, defaultByteOrder);
        }
    }
}
