/*
 * Backs the dialog that edits one Ethernet PLC connection (an InternetPLCInfo) of an HMI project,
 * on a dialog screen base that holds the edited Model. The constructor stores the model, picks a
 * manufacturer and PLC, and prepares the address pickers used when IP, port or station number come
 * from variables. From then on, choosing a PLC through SelectedPLC copies that PLC's default IP,
 * port and advanced settings into the model and raises change notices for the guard properties
 * that depend on it. While the view is open, a model PropertyChanged handler keeps the help key,
 * the OPC UA endpoint URL and a warning text current. The remaining public methods open side
 * dialogs for advanced settings, station number syncing, account data, OPC UA credentials and tag
 * import or export, and write their results back to the model or the project.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text;
using System.Windows.Input;

using Torvoto.Obdetor.Commons;
using Torvoto.Obdetor.Commons.Windows.Commands;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using System.Net;
using FenviDor.HMIWizard.Configurations.VariableTag;
using FenviDor.Models.HMI;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.OPCUA;
using ICSharpCode.Core;
using System.IO;
using FenviDor.Hmi.Services;
using System.Windows;
using FenviDor.Hmi.DeviceTag;
using System.Data;
using FenviDor.DAL;
using FenviDor.Asynchronous;
using FenviDor.Model;
using FenviDor.HMI.Controls.ImportAndExport;
using FenviDor.HMI.HMISetting.StationNoSyncing;
using System.ComponentModel;
using FenviDor.Hmi.Components.Parts.StringTypeSelect;
using FenviDor.Hmi.DeviceTag.PrivalixTagImport;
using Microsoft.Win32;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Common;
using Newtonsoft.Json;
using FenviDor.Hmi.DeviceTag.ABCompactImport;
using FenviDor.Hmi.DeviceTag.SuperConImport;
using FenviDor.Hmi.DeviceTag.OmronTagImport;
using FenviDor.Hmi.DeviceTag.KEYENCEImport;
using FenviDor.Hmi.DeviceTag.CodeSysTagImport;
using FenviDor.Hmi.DeviceTag.IconCipImport;
using Caliburn.Micro;
using FenviDor.Hmi.DeviceTag.SiemensTagImport;

namespace FenviDor.HMI.HMISetting
{
    /// <summary>
    /// Edits one InternetPLCInfo. The manufacturer and PLC chosen here decide which defaults are
    /// loaded, which guards are true and which import path ImportVariableTag takes.
    /// </summary>
    public class NetPLCDetailsViewModel : FenviDor.View.DialogScreenBase<InternetPLCInfo>
	{
        /// <summary>
        /// Project the device belongs to; used for the model's device aliases, for the local
        /// address device info and for CurrentDeviceAlias.
        /// </summary>
        readonly HMIProjectInfo hmi = null;
        /// <summary>
        /// Message box service used for confirmations and for import and export results.
        /// </summary>
        private readonly Torvoto.Presentation.Services.IMessageService _msg;
        /// <summary>
        /// Rewrites the station number across the project; used only by SyncDefaultStationNo.
        /// </summary>
        private readonly IStationNoReplaceService _stationNoReplaceService;
		/// <summary>
		/// Resolves the message service and the station number replace service from the IoC
		/// container and hands them to the full constructor.
		/// </summary>
		public NetPLCDetailsViewModel(InternetPLCInfo newnet, HMIProjectInfo hmi)
            : this(newnet, hmi, Torvoto.Infrastructure.IoC.Resolve<Torvoto.Presentation.Services.IMessageService>(),Torvoto.Infrastructure.IoC.Resolve<IStationNoReplaceService>())
		{
		}
        public NetPLCDetailsViewModel(InternetPLCInfo newnet, HMIProjectInfo hmi, Torvoto.Presentation.Services.IMessageService msg, IStationNoReplaceService stationNoReplaceService)
		{
			// The dialog title comes from a resource key, resolved once at construction.
			this.DisplayName = StringParser.Parse("${res:FenviDor.HMIWizard.NetworkPLC}");

            // Model must be set before anything below, since the manufacturer selection, the alias
            // refresh and the address setup all read this.Model.
            this.Model = newnet;
            this.hmi = hmi;
            _msg = msg;
            _stationNoReplaceService = stationNoReplaceService;

            // Goes through the SelectedManufacturer setter: an already chosen manufacturer is
            // matched again by Id in Manufacturers, otherwise the first one is taken. First throws
            // when the list is empty or no Id matches. Because the previous value is either null
            // or has the same Id, the setter does not reset SelectedPLC on this path.
            this.SelectedManufacturer = this.selectedManufacturer != null ? this.Manufacturers.First(t => t.Id == this.selectedManufacturer.Id) : this.Manufacturers.First();

            this.Model.RefreshDeviceAliases(this.hmi);
            // Runs last, after the model and its aliases are in place, so the address pickers are
            // set up on the final model.
            InitAddressProperties();
		}

        /// <summary>
        /// Prepares the address pickers used when the IP address and the port are read from
        /// variables instead of fixed values. Both are bound to the project's local device and to
        /// its register named "RW", as Word addresses of type Int.
        /// </summary>
        private void InitAddressProperties()
        {
            InternetPLCInfo model = this.Model;
            // Local device info for this HMI project; shared by both address pickers below.
            var deviceInfo = Torvoto.Infrastructure.IoC.Resolve<IAddressDeviceManager>().GetLocalDeviceInfoFromHMIProjectInfo(hmi, false);
            // Id of the register named "RW"; FirstOrDefault yields 0 when the device has no
            // register by that name.
            uint id = deviceInfo.NullSafely(n => n.Registers.Where(x => x.Name == "RW").Select(x =>x.Id).FirstOrDefault());
            {
                //设备的IP地址Control部分
                var addressInfo = model.IPAddressInputInfo.Variable;
                addressInfo.AddressType = AddressType.Word;
                addressInfo.LocalDeviceInfo = deviceInfo;
                addressInfo.SpecifiedRegisterId = id;
                // The data type is written while DataTypeIsEnabled is true and the flag is cleared
                // right after, so Int is set and then left not editable by the user; keep the
                // three steps in this order.
                addressInfo.DataTypeIsEnabled = true;
                addressInfo.DataType = DataType.Int;
                addressInfo.DataTypeIsEnabled = false;
                // The IP address variable spans four registers; the port picker below keeps its
                // default register count.
                addressInfo.RegCount = 4;
            }

            {
                //IP端口
                var addressInfo = model.IPPort.Variable;
                addressInfo.AddressType = AddressType.Word;
                addressInfo.LocalDeviceInfo = deviceInfo;
                addressInfo.SpecifiedRegisterId = id;
                addressInfo.DataTypeIsEnabled = true;
                addressInfo.DataType = DataType.Int;
                addressInfo.DataTypeIsEnabled = false;
            }

            //设备连接 站号
            model.AddressOfStationNo.DataTypeCase = DataTypeCase.ShortHex;
        }

        /// <summary>
        /// Each time a model is assigned, the manufacturer and PLC choice is checked against it so
        /// the lists in the view are never left without a selection.
        /// </summary>
        protected override void OnModelChanged(InternetPLCInfo oldValue, InternetPLCInfo newValue)
		{
			base.OnModelChanged (oldValue, newValue);

            EnsureSelection();
        }
        /// <summary>
        /// Fills in a missing manufacturer and PLC without touching the model's saved settings. The
        /// PLC found for Model.PLCID is written to the selectedPLC field directly, so the
        /// SelectedPLC setter, which would reset advanced settings, IP and port, does not run for
        /// an existing device.
        /// </summary>
        protected void EnsureSelection()
		{
			if (this.SelectedManufacturer == null)
			{
                    // The manufacturer is the config group whose PLC list contains Model.PLCID.
                    // Example: a PLCID listed only in the second group selects that group's key; a
                    // null or unknown PLCID falls back to the first key, and only with no groups
                    // at all does the result stay null.
                    this.selectedManufacturer =
                         (from ma in PLCConfigManager.EthernetMasterPLCConfigs
                          where ma.Value.Any(x=>x.ID == this.Model.PLCID)
                          select ma.Key).FirstOrDefault()
                          ?? (from ma in PLCConfigManager.EthernetMasterPLCConfigs
                              select ma.Key).FirstOrDefault();    //从默认的ManufactureConfig中选择第一个
				
				// The PLC list depends on the manufacturer, so both properties are announced
				// together before the PLC is looked up in the new list.
				this.NotifyOfPropertyChange(() => this.SelectedManufacturer);//通知SelectedManufacturer更新
                this.NotifyOfPropertyChange(() => this.SerialMasterPLCConfigs);

                //重新调整option部分的设置信息
                this.Model.CheckRules();

				// The lookup yields null when the group has no entry with this PLCID or when the
				// list itself is null; the block below then handles the missing PLC.
				this.selectedPLC =	this.SerialMasterPLCConfigs?.FirstOrDefault(t => t.ID == Model.PLCID);//若配置中有ID为this.Model中的PLCID,则选中,否则选择列表中的第一个

				this.NotifyOfPropertyChange(() => this.SelectedPLC);//通知SelectedPLC
			}

			// Reached also when a manufacturer was already set but no PLC was. This goes through
			// the setter, so when the first entry's ID differs from Model.PLCID the model's
			// advanced settings, IP and port are replaced by that PLC's defaults.
			if (this.SelectedPLC == null)
			{
				this.SelectedPLC = this.SerialMasterPLCConfigs?.FirstOrDefault();
			}
		}


        /// <summary>
        /// False while no PLC is chosen. Otherwise the address label service decides by DeviceId
        /// whether the device is an FL5 or a SIEMENS one, the same two formats ImportAddressTag
        /// chooses between.
        /// </summary>
        public bool CanImportAddressLabel
        {
            get
            {
                if (this.Model.PLCID == null)
                {
                    return false;
                }
                return HmiServices.ProjectService.CurrentProject.Services.AddressLabelService.IsFL5Device(Model.DeviceId) || HmiServices.ProjectService.CurrentProject.Services.AddressLabelService.IsSIEMENSDevice(Model.DeviceId);
            }
        }

        //设置账户和密码
        public bool CanSetAccountAndPwd
        {
            get
            {
                // True only for the six PLCIDs listed; a null PLCID compares unequal to each of
                // them and gives false. Caliburn.Micro uses this property as the guard of
                // SetAccountAndPwd by its name, and the SelectedPLC setter raises a change notice
                // for it.
                if (Model.PLCID == 8066 || 
                    Model.PLCID == 8076 || 
                    Model.PLCID == 8077 || 
                    Model.PLCID == 8083 ||
                    Model.PLCID == 8088 ||
                    Model.PLCID == 8262)
                {
                    return true;
                }
                return false;

            }

        }

        public HMIConfigCollection HMIConfigs
        {
            get
            {
                // Shared instance, not a copy per dialog.
                return HMIConfigCollection.Instance;
            }
        }

        public IEnumerable<PortConfig> ComPorts
        {
            get
            {
                // Ports of the current project's HMI configuration; SelectedComPort searches this
                // list by Model.COMPortID.
                return FenviDor.Project.FsProjectService.CurrentProject.HMIInfo.HMIConfig.Ports;

            }
        }

        protected override object CreateView()
		{
			// Caliburn.Micro pairs this view with the view model; a new view is created each time
			// one is asked for.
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
                    this.Model.IPAddressInputInfo.Fixed = ip.ToString();
                }

				return ip;
			}
			set
			{
				// The address is stored as its text form in the Fixed field; IP parses it again on
				// each read.
				this.Model.IPAddressInputInfo.Fixed = (value).ToString();
			}
		}

        
        /// <summary>
        /// Created on first read and then cached, so the view always binds the same command
        /// instance.
        /// </summary>
        private ICommand okCommand;
        public ICommand OKCommand
		{
            get
            {
                // The command can only run while Model.IsValid is true; the execute part runs only
                // then.
                return this.okCommand ??
                   (this.okCommand = new DelegateCommand(() =>
                   {
                       // Only for OPC UA client devices with a fixed IP and a constant port is the
                       // endpoint URL rebuilt from them before closing, so an URL built from an
                       // earlier IP or port is not kept. Reading IsNotOpcUaClient first also
                       // ensures Model.UAClientInfo exists for a client device, which the lines
                       // below rely on.
                       if (IsNotOpcUaClient == false && Model.IPAddressInputInfo.Type == IPAddressInputType.Fixed && Model.IPPort.Type == NumberType.Constant)
                       {
                           var url = GetOPCUAServerUrl();
                           // Writes only when the URL actually differs, so an unchanged model is
                           // not touched.
                           if (Model.UAClientInfo.LoginCredentialInfo.EndpointUrl != url)
                           {
                               Model.UAClientInfo.LoginCredentialInfo.EndpointUrl = url;
                           }
                       }
                       // Closes with a true result; the caller reads that as acceptance of the
                       // edited model.
                       this.TryClose(true);

                   }, () => this.Model.IsValid
                   ));
            }
		}

        private ICommand cancelCommand;
        public ICommand CancelCommand
		{
            get
            {
                return this.cancelCommand ??
                   (this.cancelCommand = new DelegateCommand(() => this.TryClose(false)));
            }
		}

		public StationNoType StationNoType
		{
			get
			{
                // Maps the model's flag onto the two-value enum: true reads as Variable, false as
                // Constant.
                if (this.Model.UseAddressStation)
				{
					return StationNoType.Variable;
				}
				else
				{
					return StationNoType.Constant;
				}
			}
			set
			{
				// Any value other than Variable, including Constant, clears UseAddressStation.
				this.Model.UseAddressStation = value == StationNoType.Variable;
			}
		}

        public PortConfig SelectedComPort
        {
            get
            {
                // Besides returning the port whose ID matches Model.COMPortID, the getter passes
                // it back through the setter, so Model.COMPortName is refreshed from the port list
                // on every read. With no match the result is null and the setter leaves the model
                // alone.
                return this.SelectedComPort = this.ComPorts.FirstOrDefault(x => x.ID == this.Model.COMPortID);
            }
            set
            {
                // A null selection from the view is ignored so the stored port is kept.
                if (value == null)
                {
                    return;
                }

                Model.COMPortID = value.ID;
                Model.COMPortName = value.DeviceName;
            }
        }

        public ManufacturerCategory Manufacturers
		{
			get
			{
				// All Ethernet manufacturers; SelectedManufacturer and the constructor resolve
				// choices against this list by Id.
				return ManufacturerCategory.EthernetCategory;
			}
		}

		private ManufacturerConfig selectedManufacturer;
		public ManufacturerConfig SelectedManufacturer
		{
			get
			{
				return this.selectedManufacturer;
			}
			set
			{
                // Reference comparison; assigning the same instance is a no-op and raises no
                // notices.
                if (this.selectedManufacturer == value) return;

				var oldManufacturer = this.selectedManufacturer;
				// The stored value is the instance from Manufacturers with the same Id, not
				// necessarily the one passed in. The value must not be null, and its Id must exist
				// in Manufacturers, or First throws.
				this.selectedManufacturer = this.Manufacturers.First(t => t.Id == value.Id);

				this.NotifyOfPropertyChange(() => this.SelectedManufacturer);
				// The PLC list is derived from the manufacturer, so the view must re-read it after
				// every change.
				this.NotifyOfPropertyChange(() => this.SerialMasterPLCConfigs);

				// SelectedPLC is reset only when the manufacturer actually changes from a previous
				// selection to one with a different Id.
				if (oldManufacturer != null && oldManufacturer.Id != value.Id)
				{
					// Picks the first PLC of the new manufacturer, or null when it has no list;
					// through the SelectedPLC setter this loads that PLC's defaults into the
					// model.
					this.SelectedPLC = this.SerialMasterPLCConfigs?.FirstOrDefault();
				}
			}
		}
		
		private string _netChangeMsg;
		public string NetChangeMsg
		{
			get
			{
				return this._netChangeMsg;
			}
			set
			{
				this._netChangeMsg = value;
				// Raised on every assignment, even when the text is unchanged.
				this.NotifyOfPropertyChange(() => this.NetChangeMsg);
			}
		}



		public IEnumerable<EthernetPLCConfig> SerialMasterPLCConfigs
		{
			get
			{
                // Returns null when no manufacturer is selected or none matches by Id. Callers use
                // ?.FirstOrDefault on the result and then get null.
                Collection<EthernetPLCConfig> validConfigs = null;
                if (null != this.SelectedManufacturer)
                {
                    // Scans the config groups for a key with the same Id as the selected
                    // manufacturer; the first match wins and its PLC list is returned as is.
                    foreach (var group in PLCConfigManager.EthernetMasterPLCConfigs)
                    {
                        if (group.Key.Id == this.SelectedManufacturer.Id)
                        {
                            validConfigs = group.Value;
                            break;
                        }
                    }
                }

                return validConfigs;
			}
		}

       //#####################为了支持PLCID做出此调整#####################
		private EthernetPLCConfig selectedPLC;
		public EthernetPLCConfig SelectedPLC
		{
			get
			{
				return this.selectedPLC;
			}
			set
			{
                // Reference comparison; choosing the current PLC again does nothing and raises no
                // notices.
                if (this.selectedPLC == value)
                {
                    return;
                }

                if (value != null)
                {
                    // The field is stored before ResetAdvancedDefaultSettings runs, because that
                    // method reads SelectedPLC and must see the new PLC, not the previous one.
                    this.selectedPLC = value;

                    // When the model already holds this PLCID, as for an existing device being
                    // reopened, its stored advanced settings, IP and port are kept; only an actual
                    // change of PLC reloads defaults. Example: a device saved with PLC 8066 keeps
                    // its settings when 8066 is selected again, but switching to another ID resets
                    // them.
                    if (this.Model.PLCID != value.ID)
                    {
                        this.ResetAdvancedDefaultSettings();

                        //设备通信参数的配置
                        Model.PLCID = value.ID;
                        Model.PLCName = value.Name;
                        // Variable tag support is looked up by the new PLC ID, while FL5 label
                        // support below is looked up by Model.DeviceId.
                        Model.IsSupportVariableTag = HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService.IsVariableTagDevice(value.ID);
                        //设置标签设置是否支持
                        Model.IsSupportFL5Tag = HmiServices.ProjectService.CurrentProject.Services.AddressLabelService.IsFL5Device(Model.DeviceId);
                        //仅对高级设置做修改
                        {//IP、端口
                         //高级设置同步更新
                            Model.AdvanceSetting.PLCID = Model.PLCID.Value;
                            // The advanced settings keep their own copy of the PLC ID and name,
                            // updated here to match the model.
                            Model.AdvanceSetting.PLCName = Model.PLCName;
                            // IP and port are reset to the PLC's default Ethernet settings. Only
                            // the Fixed and Constant values change; the input types stay as they
                            // are, unlike in SetDefaultComSettings.
                            Model.IPAddressInputInfo.Fixed = this.SelectedPLC.EthernetSetting.IP;
                            Model.IPPort.Constant = this.SelectedPLC.EthernetSetting.Port.ToString();

                        }
                    }
                }
                else
                {
                    // Clearing the selection clears Model.PLCID too; the model's other PLC fields,
                    // such as PLCName, keep their old values.
                    this.selectedPLC = null;
                    this.Model.PLCID = null;
                }

                // Every path that gets past the early return announces the properties that depend
                // on the PLC. When the view re-reads IsNotOpcUaClient, its getter also adds or
                // drops Model.UAClientInfo to fit the new PLC.
                this.NotifyOfPropertyChange(() => this.SelectedPLC);
                this.NotifyOfPropertyChange(() => this.CanShowAdvancedSettings);
                this.NotifyOfPropertyChange(() => this.CanImportAddressLabel);
                this.NotifyOfPropertyChange(() => CanSetAccountAndPwd);
                this.NotifyOfPropertyChange(() => IsNotOpcUaClient);
            }
		}

        public string CurrentDeviceAlias
        {
            get
            {
                // Resource prefix followed by the alias DeviceAliasHelper derives from the
                // project.
                return StringParser.Parse("${res:FenviDor.HMIWizard.DefaultDeviceAlias}")
                    + DeviceAliasHelper.GetDeviceAlias(hmi);
            }
        }


        //#######################高级设置部分哈################################
        
        public bool IsNotOpcUaClient
        {
            get
            {
                // The local variable holds the result of the property, so true means the device is
                // not an OPC UA client. Without a PLCID the result is true and Model.UAClientInfo
                // is left alone.
                bool isOpcUaClient = true;
                if (this.Model.PLCID.HasValue)
                {
                    // The getter has side effects: a device that is not a client loses any
                    // UAClientInfo, and a client device without one gets a new child info whose
                    // endpoint URL is built from the current IP and port.
                    isOpcUaClient = !OPCUATagManager.Instance.IsOpcUaClientDevice(Model.DeviceId, this.Model.PLCID.Value);
                    if (isOpcUaClient && Model.UAClientInfo != null)
                    {
                        Model.UAClientInfo =null;
                    }
                    else if (!isOpcUaClient && Model.UAClientInfo == null)
                    {
                        Model.UAClientInfo = OPCUAClientInfo.CreateAsChild();
                        Model.UAClientInfo.LoginCredentialInfo.EndpointUrl = GetOPCUAServerUrl();
                    }
                }
                return isOpcUaClient;
            }
        }


        /// <summary>
        /// Needs a selected PLC, as every line below reads SelectedPLC; Caliburn.Micro uses
        /// CanShowAdvancedSettings as this method's guard by its name.
        /// </summary>
        public void ShowAdvancedSettings()
        {
            int sp = 0; //初始化
            //仅仅根据PLC的第一个register的字节顺序信息来确定通信端的大小端问题
            if (SelectedPLC.Registers != null && SelectedPLC.Registers.Count > 0)//原始的PLC中有Registers信息
            {
                // The byte order of the first register alone is passed on, cast to int; with no
                // registers it stays 0.
                sp = (int)SelectedPLC.Registers.First().BigEndian;
            }

            // Opens the advanced settings dialog through the app service by command name, passing
            // the model's advanced settings, the PLC's default Ethernet settings, a true flag and
            // the byte order value.
            Torvoto.Core.AppService.Invoke("HMIWizard.ShowAdvancedComSettings", Model.AdvanceSetting, SelectedPLC.EthernetSetting, true,sp);
        }


        public bool CanShowAdvancedSettings
        {
            get
            {
                // The SelectedPLC setter raises a change notice for this property, so the view
                // re-evaluates it whenever the PLC changes.
                return SelectedPLC != null;
            }
        }

        /// <summary>
        /// 重置高级设置的默认值
        /// </summary>
        void ResetAdvancedDefaultSettings()
        {
            // Called from the SelectedPLC setter after the new PLC is stored and before
            // Model.PLCID changes. Copies the PLC's timing, packet limits, word orders, TSAP and
            // CPU values into Model.AdvanceSetting; with no PLC it does nothing.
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
                // These three values come from the wizard settings, not from the PLC. Int32.Parse
                // throws FormatException when a stored value is not an integer, which leaves the
                // settings before it already overwritten and those after it unchanged.
                Model.AdvanceSetting.ErrorMessgeDisplayTime = Int32.Parse(Torvoto.Core.AppService.Invoke<String>("HMIWizard.GetHMIWizardSettingsValue", "ErrorMessgeDisplayTime"));
                Model.AdvanceSetting.RetryTimes = Int32.Parse(Torvoto.Core.AppService.Invoke<String>("HMIWizard.GetHMIWizardSettingsValue", "RetryTimes"));
                // Compared case-insensitively: "Retry" or "RETRY" gives RetryType.Retry, any other
                // text gives Cut. A null setting value throws on ToLowerInvariant.
                Model.AdvanceSetting.RetryType = ("retry" == Torvoto.Core.AppService.Invoke<String>("HMIWizard.GetHMIWizardSettingsValue", "RetryType").ToLowerInvariant()
                    ? FenviDor.Hmi.Device.RetryType.Retry
                    : FenviDor.Hmi.Device.RetryType.Cut);
                //根据厂商类型初始化字节排序
                InitWordOrderByManufacture();
                // The TSAP pair is copied from the PLC's Ethernet settings into the properties as
                // they are named on AdvanceSetting.
                Model.AdvanceSetting.LTSPA = SelectedPLC.EthernetSetting.LTSAP;
                Model.AdvanceSetting.RTSPA = SelectedPLC.EthernetSetting.RTSAP;
                // CPU connection type, base and slot, and whether the start address is shifted,
                // all come from the PLC defaults.
                Model.AdvanceSetting.CpuSettingEnabled = SelectedPLC.EthernetSetting.CpuSettingEnabled;
                Model.AdvanceSetting.CpuConnectionType = SelectedPLC.EthernetSetting.CpuConnectionType;
                Model.AdvanceSetting.CpuBase = SelectedPLC.EthernetSetting.CpuBase;
                Model.AdvanceSetting.CpuSlot = SelectedPLC.EthernetSetting.CpuSlot;
                Model.AdvanceSetting.HasShiftStartAddress = SelectedPLC.EthernetSetting.HasShiftStartAddress;
                Model.AdvanceSetting.BaseAddressNo = SelectedPLC.EthernetSetting.BaseAddressNo;
            }
        }


        /// <summary>
        /// 初始化字节顺序, 根据ManufacturerCategory中的配置信息进行更改API
        /// </summary>
        private void InitWordOrderByManufacture()
        {
            // The word, double word and float orders come from the selected PLC's own
            // EthernetSetting; without a PLC or setting they stay as they were.
            var config = this.selectedPLC?.EthernetSetting;
            if (config != null)
            {
                Model.AdvanceSetting.WordOrder = config.WordOrder;
                Model.AdvanceSetting.DWordOrder = config.DWordOrder;
                Model.AdvanceSetting.FloatOrder = config.FloatOrder;
            }
        }

        /// <summary>
        /// Pushes this device's station number into the rest of the project. The dialog must hold
        /// valid data, the user must confirm, and the device settings window must close before
        /// anything is replaced.
        /// </summary>
        public void SyncDefaultStationNo()
        {
            // CanOK comes from the dialog base; invalid data is reported and nothing else happens.
            if (!this.CanOK)
            {
                FenviDor.Services.Fs.MessageService.ShowMessage("${res:HMI_Device_InvalidData}");
                return;
            }
            // Only an explicit OK in the confirmation box continues; Cancel or closing the box
            // leaves everything unchanged.
            if (_msg.Show(StringParser.Parse("${res:StationNoSyncingConfirmation}"), FenviDor.Services.Fs.StringParser.Parse("${res:StationNoSyncingMsgBoxTitle}"), MessageBoxButton.OKCancel, MessageBoxImage.Asterisk) == MessageBoxResult.OK)
            {
                // Commits this dialog first, then asks the device settings window to close by
                // publishing a message; the handler reports back through IsClosed on the same
                // message object.
                this.OK();
                var args = new CloseDeviceSettingMessage();
                FenviDor.Services.Fs.EventAggregator.Publish(args);
                // If the settings window did not close, the station number is not replaced and the
                // user sees the invalid data message.
                if (!args.IsClosed)
                {
                    FenviDor.Services.Fs.MessageService.ShowMessage("${res:HMI_Device_InvalidData}");
                    return;
                }
                // With a station address the address is written into the project; otherwise the
                // constant DefaultStation is.
                if (Model.UseAddressStation)
                {
                    _stationNoReplaceService.Replace(Model.ProjectContext, Model.DeviceId, Model.AddressOfStationNo);
                }
                else
                {
                    _stationNoReplaceService.Replace(Model.ProjectContext, Model.DeviceId, Model.DefaultStation);
                }

                // Completion notice, shown only after the replace call has returned.
                _msg.Show(FenviDor.Services.Fs.StringParser.Parse("${res:SyncStationNoCompleted}"), FenviDor.Services.Fs.StringParser.Parse("${res:StationNoSyncingMsgBoxTitle}"));
            }
        }

        /// <summary>
        /// Imports variable tags for this device. After optional warnings it routes by driver:
        /// new-style drivers go through a chain of vendor checks with their own import dialogs,
        /// older drivers use a Siemens dialog or the generic VariableTagManager import.
        /// </summary>
        public void ImportVariableTag()
        {
            try
            {
                int maxvarcont = FenviDor.Project.FsProjectService.CurrentProject.HMIInfo.HMIConfig.MaxStructTag;
                // The limit only produces a warning naming the HMI model and the limit; the import
                // continues either way.
                if (maxvarcont > 0)
                {
                    FenviDor.Services.Fs.MessageService.ShowWarning(string.Format(FenviDor.Services.Fs.StringParser.Parse("${res:VariableTagImportWarning}"), FenviDor.Project.FsProjectService.CurrentProject.HMIInfo.HMIConfig.Name, maxvarcont));
                }
                try
                {
                    // If the device already has IoT platform variables, the user must answer Yes
                    // to a warning, which defaults to No; any other answer ends the import.
                    DataTable dt = IotPlatformVariableInfoDAL.GetIotPlatformVariableByDeviceId(Model.DeviceId);
                    if (dt.Rows.Count > 0)
                    {
                        // Any failure while querying the IoT table is swallowed by the empty catch
                        // below, so the import then proceeds without asking.
                        MessageBoxResult result = Torvoto.Presentation.Services.MessageService.Show(StringParser.Parse("${res:FenviDor.IoT.This.operation.may.result.in.mismatched.variable.labels.IoT.platform}"),
                            StringParser.Parse("${res:FenviDor.HMIControls.AddressLabel.Tip}"), MessageBoxButton.YesNo, MessageBoxImage.Exclamation, MessageBoxResult.No);
                        if (result != MessageBoxResult.Yes)
                        {
                            return;
                        }
                    }
                   
                }
                catch (Exception)
                {

                }
               
                // The new-driver check uses the PLCID when one is set and falls back to the
                // DeviceId otherwise.
                if (Model.PLCID.HasValue ? VariableTagManagerV2.Instance.IsNewVariableTagDriver(Model.PLCID.Value) : VariableTagManagerV2.Instance.IsNewVariableTagDriver(Model.DeviceId))
                {
                    //变量标签导入
                    if (VariableTagManager.Instance.IsPrivalixVariableTag(Model.DeviceId))
                    {
                        var createData = new PrivalixImportViewModel(Model.DeviceId,false);
                        bool? dialogResult = IoC.Get<IWindowManager>().ShowDialog(createData);
                        // dialogResult.Value throws if the dialog returns null. The same applies to
                        // every other ".Value" on a dialog result below.
                        if (dialogResult.Value)
                        {
                            // Privalix hands over the tree node and the custom types collected by
                            // its dialog.
                            VariableTagManagerV2.Instance.PrivalixVariableTagInit(Model.DeviceId, Model.PLCID, createData.BackhoffVariableTagTreeNode, createData.CustomTypes);
                        }
                        else
                        {
                            MessageBox.Show("导入失败");
                        }
                    }
                    else if (VariableTagManager.Instance.IsABCompactVariableTag(Model.DeviceId))
                    {
                        ABCompactImportViewModel aBCompactImport = new ABCompactImportViewModel(Model.DeviceId); ;
                        bool? dialogResult = IoC.Get<IWindowManager>().ShowDialog(aBCompactImport);
                        if (dialogResult.Value)
                        {
                            // The dialog's entries are copied field by field into VariableTagNode
                            // objects; all other vendor branches below follow the same pattern
                            // with their own field sets.
                            List<VariableTagNode> abCompactNodes = new List<VariableTagNode>();
                            foreach (var item in aBCompactImport.ABCompactVariableTagTreeNode)
                            {
                                VariableTagNode information = new VariableTagNode();
                                information.Name = item.Name;
                                information.DataType = item.DataType;
                                information.StringLength = item.StringLength;
                                information.ArrayDims = item.ArrayDims;
                                information.SubVariableTags = item.SubVariableTags;
                                information.Comment = item.Comment;
                                abCompactNodes.Add(information);
                            }
                            VariableTagManagerV2.Instance.ABCompactVariableTagInit(Model.DeviceId, Model.PLCID, abCompactNodes);
                        }
                        else
                        {
                            MessageBox.Show("导入失败");
                        }
                    }
                    else if (VariableTagManager.Instance.IsSuperConVariableTag(Model.DeviceId))
                    {
                        //超川需要自己作处理
                        SuperConImportViewModel superconImportViewModel = new SuperConImportViewModel(Model.DeviceId);
                        bool? dialogResult = IoC.Get<IWindowManager>().ShowDialog(superconImportViewModel);
                        if (dialogResult.Value)
                        {
                            // SuperCon carries more fields than the other vendors: config UUID,
                            // the two IP addresses, redundancy flag, index, offsets, safety flag
                            // and access right.
                            List<VariableTagNode> superconNodes = new List<VariableTagNode>();
                            foreach (var item in superconImportViewModel.SuperConVariableTagTreeNode)
                            {
                                VariableTagNode information = new VariableTagNode();
                                information.CfgUUID = item.CfgUUID;
                                information.Name = item.Name;
                                information.DataType = item.DataType;
                                information.StringLength = item.StringLength;
                                information.ArrayDims = item.ArrayDims;
                                information.SubVariableTags = item.SubVariableTags;
                                information.Comment = item.Comment;
                                information.IPAddrA = item.IPAddrA;
                                information.IPAaddrB = item.IPAaddrB;
                                information.ReduFlag = item.ReduFlag;

                                information.Index = item.Index;
                                information.BitOffset = item.BitOffset;
                                information.Offset = item.Offset;
                                information.IsSafety = item.IsSafety;
                                information.AccessRight = item.AccessRight;

                                superconNodes.Add(information);
                            }
                            VariableTagManagerV2.Instance.SuperConVariableTagInit(Model.DeviceId, Model.PLCID, superconNodes);
                        }
                        else
                        {
                            MessageBox.Show("导入失败");
                        }
                    }
                    else if (VariableTagManager.Instance.IsOmronVariableTag(Model.DeviceId))
                    {
                        // The first dialog only chooses the import method; its dialog result is
                        // not read, and a method other than File or Context imports nothing.
                        OmronImportMethodViewModel importMethodResult = new OmronImportMethodViewModel(Model.DeviceId);//选择导入方式Vm
                        IoC.Get<IWindowManager>().ShowDialog(importMethodResult);
                        if (importMethodResult.ImportMethod == ImportMethodType.File)
                        {
                            // File import: the nodes read from a local file are copied,
                            // initialised and then saved.
                            OmronTagImportViewModel omronTagImport = new OmronTagImportViewModel(Model.DeviceId);//本地文件导入变量标签
                            bool? dialogResult = IoC.Get<IWindowManager>().ShowDialog(omronTagImport);
                            if (dialogResult.Value)
                            {
                                List<VariableTagNode> omronTagNodes = new List<VariableTagNode>();
                                foreach (var item in omronTagImport.OmronTagInfoVariableTagTreeNode)
                                {
                                    VariableTagNode information = new VariableTagNode();
                                    information.Name = item.Name;
                                    information.DataType = item.DataType;
                                    information.StringLength = item.StringLength;
                                    information.ArrayDims = item.ArrayDims;
                                    information.SubVariableTags = item.SubVariableTags;
                                    information.Comment = item.Comment;
                                    omronTagNodes.Add(information);
                                }
                                VariableTagManagerV2.Instance.OmronVariableTagInit(Model.DeviceId, Model.PLCID, omronTagNodes);
                                VariableTagManagerV2.Instance.SaveVariableChanges();
                            }
                        }
                        else if (importMethodResult.ImportMethod == ImportMethodType.Context)
                        {
                            //变量标签内容导入
                            OmronContentImportViewModel omronContentImport = new OmronContentImportViewModel(Model.DeviceId);
                            bool? dialogResult = IoC.Get<IWindowManager>().ShowDialog(omronContentImport);
                            // dialogResult from the content dialog is replaced. Only the ImportResType
                            // of that dialog decides which path runs.
                            if (omronContentImport.ImportResType == ContentImportResType.FileOpen)
                            {
                                //本地文件导入变量标签
                                var omronTagImport = new OmronTagImportViewModel(Model.DeviceId);
                                dialogResult = IoC.Get<IWindowManager>().ShowDialog(omronTagImport);
                                if (dialogResult.Value)
                                {
                                    List<VariableTagNode> omronTagNodes = new List<VariableTagNode>();
                                    foreach (var item in omronTagImport.OmronTagInfoVariableTagTreeNode)
                                    {
                                        VariableTagNode information = new VariableTagNode();
                                        information.Name = item.Name;
                                        information.DataType = item.DataType;
                                        information.StringLength = item.StringLength;
                                        information.ArrayDims = item.ArrayDims;
                                        information.SubVariableTags = item.SubVariableTags;
                                        information.Comment = item.Comment;
                                        omronTagNodes.Add(information);
                                    }
                                    VariableTagManagerV2.Instance.OmronVariableTagInit(Model.DeviceId, Model.PLCID, omronTagNodes);
                                    VariableTagManagerV2.Instance.SaveVariableChanges();
                                }
                            }
                            else if (omronContentImport.ImportResType == ContentImportResType.Ok)
                            {
                                // After the content dialog ends with Ok, its finish step decides:
                                // FileOpen opens the local file import, Import uses the nodes the
                                // finish step already collected.
                                if (omronContentImport.FinishImportVm.FinishResType == FinishResType.FileOpen)
                                {
                                    //本地文件导入变量标签
                                    var omronTagImport = new OmronTagImportViewModel(Model.DeviceId);
                                    dialogResult = IoC.Get<IWindowManager>().ShowDialog(omronTagImport);
                                    if (dialogResult.Value)
                                    {
                                        List<VariableTagNode> omronTagNodes = new List<VariableTagNode>();
                                        foreach (var item in omronTagImport.OmronTagInfoVariableTagTreeNode)
                                        {
                                            VariableTagNode information = new VariableTagNode();
                                            information.Name = item.Name;
                                            information.DataType = item.DataType;
                                            information.StringLength = item.StringLength;
                                            information.ArrayDims = item.ArrayDims;
                                            information.SubVariableTags = item.SubVariableTags;
                                            information.Comment = item.Comment;
                                            omronTagNodes.Add(information);
                                        }
                                        VariableTagManagerV2.Instance.OmronVariableTagInit(Model.DeviceId, Model.PLCID, omronTagNodes);
                                        VariableTagManagerV2.Instance.SaveVariableChanges();
                                    }
                                }
                                else if (omronContentImport.FinishImportVm.FinishResType == FinishResType.Import)
                                {
                                    // Same copy, init and save as the file import, but the nodes
                                    // come straight from the finish step without another dialog.
                                    List<VariableTagNode> omronTagNodes = new List<VariableTagNode>();
                                    foreach (var item in omronContentImport.FinishImportVm.OmronTagInfoVariableTagTreeNode)
                                    {
                                        VariableTagNode information = new VariableTagNode();
                                        information.Name = item.Name;
                                        information.DataType = item.DataType;
                                        information.StringLength = item.StringLength;
                                        information.ArrayDims = item.ArrayDims;
                                        information.SubVariableTags = item.SubVariableTags;
                                        information.Comment = item.Comment;
                                        omronTagNodes.Add(information);
                                    }
                                    VariableTagManagerV2.Instance.OmronVariableTagInit(Model.DeviceId, Model.PLCID, omronTagNodes);
                                    VariableTagManagerV2.Instance.SaveVariableChanges();
                                }
                            }
                        }
                    }
                    else if (VariableTagManager.Instance.IsKEYENCEVariableKV8000Tag(Model.DeviceId))
                    {
                        //KEYENCE导入
                        KEYENCEImportViewModel omronTagImport = new KEYENCEImportViewModel(Model.DeviceId);
                        bool? dialogResult = IoC.Get<IWindowManager>().ShowDialog(omronTagImport);
                        // Compared with true, so a null result counts as cancel; a cancel here
                        // shows no message. KEYENCE nodes go through the same OmronVariableTagInit
                        // as Omron, as do the CodeSys, KV X520 and IconCip branches.
                        if (dialogResult == true)
                        {
                            List<VariableTagNode> omronTagNodes = new List<VariableTagNode>();
                            foreach (var item in omronTagImport.OmronTagInfoVariableTagTreeNode)
                            {
                                VariableTagNode information = new VariableTagNode();
                                information.Name = item.Name;
                                information.DataType = item.DataType;
                                information.StringLength = item.StringLength;
                                information.ArrayDims = item.ArrayDims;
                                information.SubVariableTags = item.SubVariableTags;
                                information.Comment = item.Comment;
                                omronTagNodes.Add(information);
                            }
                            VariableTagManagerV2.Instance.OmronVariableTagInit(Model.DeviceId, Model.PLCID, omronTagNodes);
                            VariableTagManagerV2.Instance.SaveVariableChanges();
                        }
                    }
                    else if (VariableTagManager.Instance.IsCodeSysVariableTag(Model.DeviceId))
                    {
                        CodeSysTagImportViewModel CodeSysTagImportView = new CodeSysTagImportViewModel(Model.DeviceId);
                        bool? dialogResult = IoC.Get<IWindowManager>().ShowDialog(CodeSysTagImportView);
                        if (dialogResult == true)
                        {
                            // CodeSys builds a single root node for the application, and each
                            // compact entry from the dialog becomes one of its children.
                            List<VariableTagNode> omronTagNodes = new List<VariableTagNode>();
                            VariableTagNode information = new VariableTagNode();
                            information.Name = CodeSysTagImportView.CodeSysApplicationVariableTagTreeNode.Name;
                            information.DataType = CodeSysTagImportView.CodeSysApplicationVariableTagTreeNode.DataType;
                            information.StringLength = CodeSysTagImportView.CodeSysApplicationVariableTagTreeNode.StringLength;
                            information.ArrayDims = CodeSysTagImportView.CodeSysApplicationVariableTagTreeNode.ArrayDims;
                            information.Comment = CodeSysTagImportView.CodeSysApplicationVariableTagTreeNode.Comment;

                            information.SubVariableTags = new List<VariableTagNode>();
                            foreach (var item in CodeSysTagImportView.CodeSysCompactVariableTagTreeNode)
                            {
                                VariableTagNode child = new VariableTagNode();
                                child.Name = item.Name;
                                child.DataType = item.DataType;
                                child.StringLength = item.StringLength;
                                child.ArrayDims = item.ArrayDims;
                                child.SubVariableTags = item.SubVariableTags;
                                child.Comment = item.Comment;
                                information.SubVariableTags.Add(child);
                            }
                            omronTagNodes.Add(information);

                            VariableTagManagerV2.Instance.OmronVariableTagInit(Model.DeviceId, Model.PLCID, omronTagNodes);
                            VariableTagManagerV2.Instance.SaveVariableChanges();
                        }
                    }
                    else if (VariableTagManager.Instance.IsKEYENCEVariableKVX520Tag(Model.DeviceId))
                    {
                        //KEYENCEX导入
                        KEYENCEImportViewKvX520Model omronTagImport = new KEYENCEImportViewKvX520Model(Model.DeviceId);
                        bool? dialogResult = IoC.Get<IWindowManager>().ShowDialog(omronTagImport);
                        if (dialogResult == true)
                        {
                            List<VariableTagNode> omronTagNodes = new List<VariableTagNode>();
                            foreach (var item in omronTagImport.OmronTagInfoVariableTagTreeNode)
                            {
                                VariableTagNode information = new VariableTagNode();
                                information.Name = item.Name;
                                information.DataType = item.DataType;
                                information.StringLength = item.StringLength;
                                information.ArrayDims = item.ArrayDims;
                                information.SubVariableTags = item.SubVariableTags;
                                information.Comment = item.Comment;
                                omronTagNodes.Add(information);
                            }
                            VariableTagManagerV2.Instance.OmronVariableTagInit(Model.DeviceId, Model.PLCID, omronTagNodes);
                            VariableTagManagerV2.Instance.SaveVariableChanges();
                        }
                    }
                    else if (VariableTagManager.Instance.IsIconCipTag(Model.DeviceId))
                    {
                        IconCipImportViewModel importData = new IconCipImportViewModel(Model.DeviceId);
                        // Opened with the default dialog settings; the copy also carries each
                        // entry's IsSafety flag.
                        bool? dialogResult = IoC.Get<IWindowManager>().ShowDialog(importData, settings: FenviDor.View.WindowManagerSettings.DefaultShowDialogSettings);
                        if (dialogResult == true)
                        {
                            List<VariableTagNode> omronTagNodes = new List<VariableTagNode>();
                            foreach (var item in importData.IconCipCompactInfos)
                            {
                                VariableTagNode information = new VariableTagNode();
                                information.Name = item.Name;
                                information.DataType = item.DataType;
                                information.StringLength = item.StringLength;
                                information.ArrayDims = item.ArrayDims;
                                information.SubVariableTags = item.SubVariableTags;
                                information.Comment = item.Comment;
                                information.IsSafety = item.IsSafety;
                                omronTagNodes.Add(information);
                            }
                            VariableTagManagerV2.Instance.OmronVariableTagInit(Model.DeviceId, Model.PLCID, omronTagNodes);
                            VariableTagManagerV2.Instance.SaveVariableChanges();
                        }
                        else
                        {
                            // Any result other than true shows the failure message and returns,
                            // which skips the comment cleanup after the vendor chain.
                            MessageBox.Show(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.OperationRecord.Log.Import.Failed}"));
                            return;
                        }
                    }
                    else if (VariableTagManager.Instance.IsSiemensVariableTag(Model.DeviceId))
                    {
                        // The dialog result is not read; success is shown only when the dialog
                        // reports that new data was imported.
                        SiemensTiaProjectImportViewModel importData = new SiemensTiaProjectImportViewModel(Model.DeviceId, false);
                        IoC.Get<IWindowManager>().ShowDialog(importData);
                        if (importData.IsNewDataImported)
                        {
                            this._msg.Show(StringParser.Parse("${res:VariableTagImportSuccess}"), StringParser.Parse("${res:VariableTagImportMsgBoxTitle}"));
                        }
                    }
                    else if (VariableTagManagerV2.Instance.Import(Model.DeviceId, Model.PLCID.GetValueOrDefault(), null))
                    {
                        // A null PLCID is passed as 0 through GetValueOrDefault.
                        this._msg.Show(StringParser.Parse("${res:VariableTagImportSuccess}"), StringParser.Parse("${res:VariableTagImportMsgBoxTitle}"));
                    }
                    // Runs after every vendor branch above, whether or not anything was imported,
                    // except after the IconCip failure return or an exception: stored tag comments
                    // for the device are deleted both in the database and in the manager.
                    FenviDor.DAL.VariableTagV2DAL.DeleteCommentsByDeviceId(this.Model.DeviceId.ToString());
                    VariableTagManagerV2.Instance.DeleteVariableTagComments(Model.DeviceId);
                }
                else if (VariableTagManager.Instance.IsSiemensVariableTag(Model.DeviceId))
                {
                    // Devices without a new-style driver: Siemens still uses the project import
                    // dialog, with the same success check as above.
                    SiemensTiaProjectImportViewModel importData = new SiemensTiaProjectImportViewModel(Model.DeviceId, false);
                    IoC.Get<IWindowManager>().ShowDialog(importData);
                    if (importData.IsNewDataImported)
                    {
                        this._msg.Show(StringParser.Parse("${res:VariableTagImportSuccess}"), StringParser.Parse("${res:VariableTagImportMsgBoxTitle}"));
                    }
                }
                else if (VariableTagManager.Instance.Import(Model.DeviceId, false))
                {
                    // Generic import for all other devices; success is announced only when Import
                    // returns true.
                    this._msg.Show(StringParser.Parse("${res:VariableTagImportSuccess}"), StringParser.Parse("${res:VariableTagImportMsgBoxTitle}"));
                }
            }
            catch (Exception ex)
            {
                // Any exception from the steps above, including a null dialog result read through
                // .Value, ends the import and shows only its message.
                FenviDor.Services.Fs.MessageService.ShowMessage(ex.Message);
            }
        }
        /// <summary>
        /// Replaces this device's address labels with labels read by the FL5 or SIEMENS importer,
        /// saves the label library file, reloads it and installs a new address label service built
        /// on the reloaded library.
        /// </summary>
        public void ImportAddressTag()
        {
            var addressLabelLibInfo = FenviDor.Project.FsProjectService.CurrentProject.AddressLabelLib;
            // The library file sits under the Global folder of the project directory.
            var filePath = Path.Combine(HmiServices.ProjectService.CurrentProject.ProjectInformation.ProjectDirectory, "Global\\AddressLabelLibInfo.cfg");
            // FL5 when the model supports FL5 tags, otherwise SIEMENS; the model flag is set by
            // the SelectedPLC setter.
            var importExportType = this.Model.IsSupportFL5Tag ? FenviDor.Hmi.AddressLabel.ImportExportType.FL5 : FenviDor.Hmi.AddressLabel.ImportExportType.SIEMENS;
            var factory = new AddressLibImportExportFactory(importExportType);
            // Snapshot of the device's current labels, taken as a list so that removing them later
            // does not change a sequence still being read; the importer also receives it.
            var deleteInfos = addressLabelLibInfo.AddressLabels.Where(addressLabelItem => addressLabelItem.AddressInfo.DeviceId == Model.DeviceId).ToList();
            // A null or empty result means nothing was imported; the check happens inside the wait
            // dialog below.
            var list = factory.ImportExport.Import(deleteInfos, Model.DeviceId)?.ToList();
            using (var taskMonitor = FenviDor.Services.Fs.AsynchronousWaitDialog.ShowWaitDialog(FenviDor.Services.Fs.StringParser.Parse("${res:FileSaving}"), false, false))
            {
                using (var subProgress = taskMonitor.CreateSubTask(1))
                {
                    // Returning here leaves the library untouched; the using blocks still close
                    // the sub task and the wait dialog.
                    if (list == null || !list.Any())
                    {
                        return;
                    }
                    
                    try
                    {
                        if (deleteInfos.Count > 0)
                        {
                            // Old labels of this device are removed before the new ones are added,
                            // so labels are replaced rather than merged.
                            deleteInfos.ForEach((deleteItem) =>
                            {
                                addressLabelLibInfo.AddressLabels.Remove(deleteItem);
                            });
                        }
                        addressLabelLibInfo.AddressLabels.ClearDelete();
                        int total = list.Count;
                        for (int index = 0; index < total; index++)
                        {
                            addressLabelLibInfo.AddressLabels.Add(AddressLabelInfo.FetchAsChild(list[index]));
                            // Progress is reported before each add, so for 4 labels it reads 0,
                            // 0.25, 0.5 and 0.75.
                            subProgress.Progress = (double)index / total;
                        }
                        // The file is saved, then the library is loaded back from it and the label
                        // service is rebuilt on that instance, so later lookups use the saved
                        // state.
                        addressLabelLibInfo.SaveFile(filePath);
                        FenviDor.Project.FsProjectService.CurrentProject.AddressLabelLib = XmlFileModelBase<AddressLabelLibInfo>.TryLoadAsChild(filePath);
                        HmiServices.ProjectService.CurrentProject.Services.ReplaceService(typeof(FenviDor.Hmi.AddressLabel.IAddressLabelService), new AddressLabelServiceImpl(FenviDor.Project.FsProjectService.CurrentProject.AddressLabelLib, Fs.EventAggregator));
                    }
                    catch (Exception)
                    {
                        // SaveFile swaps in the new file only once it is fully written, so the file holds
                        // the labels as last saved; the library is reloaded from it.
                        FenviDor.Project.FsProjectService.CurrentProject.AddressLabelLib = XmlFileModelBase<AddressLabelLibInfo>.TryLoadAsChild(filePath);
                        // The service is rebuilt on the reloaded library here as well, so it never
                        // points to the library that failed to save.
                        HmiServices.ProjectService.CurrentProject.Services.ReplaceService(typeof(FenviDor.Hmi.AddressLabel.IAddressLabelService), new AddressLabelServiceImpl(FenviDor.Project.FsProjectService.CurrentProject.AddressLabelLib, Fs.EventAggregator));
                        FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:SaveFailed}"));
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Resets IP and port to the selected PLC's defaults and switches both back to fixed and
        /// constant input; with no PLC chosen nothing changes.
        /// </summary>
        public void SetDefaultComSettings()
        {
            if (selectedPLC == null)
            {
                return;
            }
            //重新设置成常量
            Model.IPAddressInputInfo.Type = IPAddressInputType.Fixed;
            Model.IPPort.Type = NumberType.Constant;
            //然后重新设置参数值
            Model.IPAddressInputInfo.Fixed = SelectedPLC.EthernetSetting.IP;
            Model.IPPort.Constant = SelectedPLC.EthernetSetting.Port.ToString();
        }

        public void SetAccountAndPwd()
        {
            // The dialog edits a clone of the stored info, or a new one when none is stored, so a
            // cancelled edit leaves the model as it was.
            var viewModel = new PLCAccountAndPasswordViewModel(this.Model.AccountAndPasswordInfo?.Clone() ?? new AccountAndPasswordInfo());
            bool? result = IoC.Get<IWindowManager>().ShowDialog(viewModel);
            // Only a true result replaces the model's account info with the edited copy; false and
            // null discard it.
            if (result != null && result.Value)
            {
                this.Model.AccountAndPasswordInfo = viewModel.Model;
            }
        }
        
        protected override void OnViewOpened()
        {
            base.OnViewOpened();
            // Reads SelectedPLC.ID, so a PLC must be selected by the time the view opens;
            // EnsureSelection is what normally provides one.
            this.Model.IsSupportVariableTag = HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService.IsVariableTagDevice(this.SelectedPLC.ID);
            // Subscribed when the view opens and removed in OnViewClosed, so the model does not
            // keep this view model alive after the dialog closes.
            Model.PropertyChanged += Model_PropertyChanged;
        }
        protected override void OnViewClosed()
        {
            base.OnViewClosed();
            Model.PropertyChanged -= Model_PropertyChanged;
        }
        private void Model_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // A new PLCID changes the help key, so the view is told to re-read it.
            if (e.PropertyName == InternetPLCInfo.PLCIDProperty.Name)
            {
                this.NotifyOfPropertyChange(() => this.DeviceConnectionHelpCommandKey);
            }
            // Only IP and port related changes are handled; each of them re-evaluates the warning
            // text below.
            if (e.PropertyName == "IPAddressInputInfo" || e.PropertyName == "IPPort" || e.PropertyName == "IPString")
            {
                // Both fixed and constant: the warning is cleared and an existing OPC UA client's
                // endpoint URL is rebuilt from the new IP and port.
                if (Model.IPAddressInputInfo.Type == IPAddressInputType.Fixed && Model.IPPort.Type == NumberType.Constant)
                {
                    NetChangeMsg = "";
                    if (Model.UAClientInfo != null)
                    {
                        Model.UAClientInfo.LoginCredentialInfo.EndpointUrl = GetOPCUAServerUrl();
                    }
                }
                else if (Model.IPAddressInputInfo.Type == IPAddressInputType.Variable && Model.IPPort.Type == NumberType.Variable)
                {
                    // Both variable is also a consistent setup, so the warning is cleared; the
                    // endpoint URL is left as it was.
                    NetChangeMsg = "";
                }
                else
                {
                    // A mix, such as a fixed IP with a variable port, shows the warning text from
                    // resources in NetChangeMsg.
                    string msgFormat = StringParser.Parse("${res:If.you.need.to.modify.the.address.please.enter.secure.login.to.set.it.up}");
                    NetChangeMsg = msgFormat;
                }
            }
        }

        //#################################第二步new添加#####################################
        //添加新的属性
        public string DeviceConnectionHelpCommandKey
        {
            get
            {
                // Example: PLC ID 8066 gives "DeviceConnectionHelp-8066"; with no PLC the null ID
                // adds nothing and the key ends in the dash.
                return "DeviceConnectionHelp-" + SelectedPLC?.ID;
            }
        }

        public void ImportTagOnline()
        {
            // Server parameters are built from the OPC UA login data; see GetServerParaOnline for
            // the format.
            var serverPara = GetServerParaOnline();
            if (!string.IsNullOrEmpty(serverPara))
            {//可能所有IP获取方式都无法获取,则不会进入弹框
                // Needs Model.UAClientInfo, which exists only for OPC UA client devices; the
                // string type is chosen before tags are read.
                StringTypeSelectViewModel stringTypeSelectViewModel = new StringTypeSelectViewModel(Model.UAClientInfo.StringType);
                IWindowManager _windowManager = IoC.Get<IWindowManager>();
                bool? stringTypeResult = _windowManager.ShowDialog(stringTypeSelectViewModel);
                if (stringTypeResult == true)
                {
                    // The model is written only when the chosen string type differs from the
                    // stored one.
                    if (Model.UAClientInfo.StringType != stringTypeSelectViewModel.StringTypeSelect)//text翻译
                    {
                        Model.UAClientInfo.StringType = stringTypeSelectViewModel.StringTypeSelect;
                    }
                    // The online import dialog gets the device, the server parameter string and
                    // the PLCID; its result is not read here.
                    OPCUAImportTagOnlineViewModel opcUAImportTagOnlineViewModel = new OPCUAImportTagOnlineViewModel(Model.DeviceId, serverPara, Model.PLCID);
                    _windowManager.ShowDialog(opcUAImportTagOnlineViewModel);
                }
            }
        }

        public VariableTagTreeNode VariableTagTreeNodes { get; set; }

        public void ImportTag()
        {
            // Needs Model.UAClientInfo, as for online import; a result other than true from the
            // string type dialog ends the import.
            StringTypeSelectViewModel stringTypeSelectViewModel = new StringTypeSelectViewModel(Model.UAClientInfo.StringType);
            bool? stringTypeResult = IoC.Get<IWindowManager>().ShowDialog(stringTypeSelectViewModel);
            if (stringTypeResult == true)
            {
                if (Model.UAClientInfo.StringType != stringTypeSelectViewModel.StringTypeSelect)//text翻译
                {
                    Model.UAClientInfo.StringType = stringTypeSelectViewModel.StringTypeSelect;
                }
                
                // The file dialog is filtered to .json, but the import below also handles .xls and
                // .xml by the extension of the chosen file.
                var excelDialog = FileBrowseHelper.OpenFileDialog("*.json", "files|*.json");
                bool? isNotNull = excelDialog.ShowDialog();
                if (isNotNull == true && !string.IsNullOrEmpty(excelDialog.FileName) && File.Exists(excelDialog.FileName))
                {
                    var file = new FileName(excelDialog.FileName);
                    try
                    {
                        if (".xls".Equals(file.GetExtension(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            OPCUATagManager.Instance.ImportOPCUATagDataFromExcel(Model.DeviceId, file);
                        }
                        else if (".xml".Equals(file.GetExtension(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            // The XML importer gets a parameter string of "1 " followed by the
                            // file path in double quotes.
                            OPCUATagManager.Instance.ImportOPCUATagDataFromXML(Model.DeviceId, "1 \"" + excelDialog.FileName + "\"");
                        }
                        else if (".json".Equals(file.GetExtension(), StringComparison.InvariantCultureIgnoreCase))
                        {
                            // JSON files are read as UTF-8 and deserialized as a list of
                            // VariableTagNode objects.
                            var variableTagNode = JsonConvert.DeserializeObject<List<VariableTagNode>>(File.ReadAllText(file.ToString(), Encoding.UTF8));

                            VariableTagManagerV2.Instance.OpcUaTagInit(Model.DeviceId, variableTagNode);
                        }
                        _msg.Show(FenviDor.Services.Fs.StringParser.Parse("${res:VariableTagImportSuccess}"), FenviDor.Services.Fs.StringParser.Parse("${res:VariableTagImportMsgBoxTitle}"));
                    }
                    catch (FormatException)
                    {
                        // Errors are reported by type: FormatException and IOException get their
                        // own messages and must stay before the general Exception catch, which
                        // shows the raw message.
                        _msg.Show(FenviDor.Services.Fs.StringParser.Parse("${res:VariableTagImport_InvalidFileFormat}"));
                    }
                    catch (IOException)
                    {
                        _msg.Show(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.HMISetting.ImportFileIOException}"));
                    }
                    catch (Exception ex)
                    {
                        _msg.Show(ex.Message);
                    }
                }
            }
        }

        public void ExportTag()
        {
            // The suggested default name is built with ".xls", while the save dialog offers JSON
            // files.
            var filePathSave = FilePathHelper.GetDefaultExportPath("_OPCUATag_", ".xls");
            var saveDialog = FileDialogHelper.SaveFileDialog(filePathSave, "*.json", "json files|*.json", false);
            saveDialog.InitialDirectory = FilePathHelper.GetProjectDirectory();
            bool? result = saveDialog.ShowDialog();
            if (result == true)
            {
                var directiryInfo = new FileInfo(saveDialog.FileName);
                // Lists the JSON files in the chosen folder to detect an existing file with the
                // same name, compared case-insensitively; a null directory skips the check.
                FileInfo[] files = directiryInfo.Directory?.GetFiles("*.json", SearchOption.TopDirectoryOnly);//查找扩展名
                // When the file exists and the user declines to overwrite it, the export is
                // cancelled before anything is written.
                if (files != null && files.Any(t => t.FullName.Equals(saveDialog.FileName, StringComparison.OrdinalIgnoreCase))
                    && !FenviDor.Services.Fs.MessageService.AskQuestion(
                        FenviDor.Services.Fs.StringParser.Parse("${res:FileFolder_FileExsit}"),
                        FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.AudioConfigView_Tip}")))
                {
                    return;
                }

                try
                {
                    // IO errors get their own message; any other exception shows its raw message.
                    OPCUATagManager.Instance.ExportOPCUATagData(Model.DeviceId,saveDialog.FileName);
                    _msg.Show(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMI.HMISetting.VariableTagExportSuccess}"), FenviDor.Services.Fs.StringParser.Parse("${res:VariableTagImportMsgBoxTitle}"));
                }
                catch (IOException)
                {
                    _msg.Show(FenviDor.Services.Fs.StringParser.Parse("${res:FenviDor.HMIConfiguration.AlertAndEvent_ExcelError}"));
                }
                catch (Exception ex)
                {
                    _msg.Show(ex.Message);
                }
            }
        }

        public void LoginCredential()
        {
            // The dialog edits a clone, so the stored credentials change only when the dialog
            // returns true.
            var clone = Model.UAClientInfo.LoginCredentialInfo.Clone();
            if (Model.IPAddressInputInfo.Type == IPAddressInputType.Fixed && Model.IPPort.Type == NumberType.Constant)
            {
                // With a fixed IP and constant port the clone's endpoint URL is rebuilt first, so
                // the dialog opens with the current address.
                clone.EndpointUrl = GetOPCUAServerUrl();
            }

            OPCUALoginCredentialViewModel opcUALoginCredentialViewModel = new OPCUALoginCredentialViewModel(clone);
            bool? result = IoC.Get<IWindowManager>().ShowDialog(opcUALoginCredentialViewModel);
            if (result != null)
            {
                // False and null results both discard the edited clone.
                if (result == true)
                {
                    Model.UAClientInfo.LoginCredentialInfo = opcUALoginCredentialViewModel.Model;
                }
            }
        }

        private string GetOPCUAServerUrl()
        {
            var iP = Model.IPAddressInputInfo.Type == IPAddressInputType.Fixed ? Model.IPAddressInputInfo.Fixed : SelectedPLC.EthernetSetting.IP;
            var port = Model.IPPort.Type == NumberType.Constant ? Model.IPPort.Constant : SelectedPLC.EthernetSetting.Port.ToString();
            return string.Format("opc.tcp://{0}:{1}", iP, port);
        }

        /// <summary>
        /// 获取连线导入需要的参数
        /// </summary>
        /// <returns></returns>
        private string GetServerParaOnline()
        {
            // Starts from the stored endpoint URL; it is replaced by one built from IP and port
            // when both are fixed and constant.
            string endPointUrl = Model.UAClientInfo.LoginCredentialInfo.EndpointUrl; //URL格式如下，opc.tcp://127.0.0.1:.*/
            if (Model.IPAddressInputInfo.Type == IPAddressInputType.Fixed && Model.IPPort.Type == NumberType.Constant)
            {
                endPointUrl = GetOPCUAServerUrl();
            }
            // The string always begins with the token "0 ", followed by space-separated fields:
            // endpoint URL with optional server name, quantity flag, and optionally user name and
            // password in double quotes.
            StringBuilder serverPara = new StringBuilder("0 ");//标志先后顺序
            if (Model.IPAddressInputInfo.Type == IPAddressInputType.Fixed && Model.IPPort.Type == NumberType.Constant)
            {
                serverPara.Append(GetOPCUAServerUrl());
            }
            else
            {
                serverPara.Append(endPointUrl);
            }
            if (!string.IsNullOrEmpty(Model.UAClientInfo.LoginCredentialInfo.ServerName))
            {
                // A slash is inserted only when the server name lacks one. Example: name "srv"
                // appends "/srv", and name "/srv" appends "/srv" unchanged.
                if (!Model.UAClientInfo.LoginCredentialInfo.ServerName.StartsWith("/"))
                {
                    serverPara.Append("/");
                }
                serverPara.Append(Model.UAClientInfo.LoginCredentialInfo.ServerName);
            }
            // The flag is appended as "True" or "False". Example with no server name and no
            // credentials: "0 ", the URL, then " False".
            serverPara.Append(" ").Append(Model.UAClientInfo.LoginCredentialInfo.IsEnableQuantity);

            // User name and password are appended only for account and password authentication,
            // each only when not empty, each quoted.
            if (Model.UAClientInfo.LoginCredentialInfo.Authentication == OPCUAValidationRule.AccountPassword)
            {
                if (!string.IsNullOrEmpty(Model.UAClientInfo.LoginCredentialInfo.UserName))
                {
                    serverPara.Append(" \"").Append(Model.UAClientInfo.LoginCredentialInfo.UserName).Append("\"");
                }
                if (!string.IsNullOrEmpty(Model.UAClientInfo.LoginCredentialInfo.Password))
                {
                    serverPara.Append(" \"").Append(Model.UAClientInfo.LoginCredentialInfo.Password).Append("\"");
                }
            }
            return serverPara.ToString();
        }

    }
}
