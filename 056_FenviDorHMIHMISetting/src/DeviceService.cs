/*
 * Exposes the devices configured in an HMI project as live collections and answers lookups on
 * them: ids, port numbers, PLC ids, register lists, base addresses and keyboard settings. The
 * constructor chains continuous queries over the project's port, Ethernet, recipe, printer and
 * keyboard settings, so ObservableDevices and the Devices shadow collection keyed by Id follow
 * later edits to those settings. Port numbers come from a lazily built dictionary guarded by a
 * static lock and rebuilt whenever a lookup misses. Address search and replace are delegated to a
 * DeviceAddressProvider, and each replace or remove call saves the project afterwards.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using ContinuousLinq;
using Csla;
using Torvoto.Annotations;
using Torvoto.Collection;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.SearchAndReplace;
using FenviDor.Hmi.SearchAndReplace.Address;
using FenviDor.HMIWizard;
using FenviDor.Locating;
using FenviDor.Models.HMI;
using FenviDor.Project;
using static Torvoto.GuidExtension;

namespace FenviDor.HMI.HMISetting
{
	public class DeviceService : IDeviceService, IReadonlyDeviceService
	{
		/// <summary>
		/// Supplies every device source: serial ports, Ethernet and Internet PLC lists, keyboard
		/// and printer settings, and the save target.
		/// </summary>
		[NotNull]
		private readonly HMIProjectInfo _hmiProjectInfo;
		[NotNull]
		private readonly IDeviceConfigurationService _deviceConfigurationService;
		private readonly IFormulaService _formulaService;
		[NotNull]
		private readonly IStringParser _stringParser;
		/// <summary>
		/// Created in the constructor over the same project info; answers address search, listing
		/// and replacement.
		/// </summary>
		private readonly DeviceAddressProvider _deviceAddressProvider;
		private readonly DeviceLocationManager _deviceLocationManager;

		/// <summary>
		/// Live union of all device kinds in the order local, serial, Ethernet HMI, Ethernet PLC,
		/// Internet PLC, recipe, printer, keyboard.
		/// </summary>
		public ReadOnlyContinuousCollection<IObservableDevice> ObservableDevices { get; }
		/// <summary>
		/// Master-mode serial ports and Internet PLCs whose settings mark variable-tag support.
		/// </summary>
		public ReadOnlyContinuousCollection<IObservableDevice> ObservableVariableTagDevices { get; set; }
		public IKeyBasedReadonlyCollection<Guid, IDevice> Devices { get; }

		public IKeyBasedReadonlyCollection<Guid, IDevice> VariableTagDevices { get; set; }

		/// <summary>
		/// Raised only through OnLocalDeviceChanged.
		/// </summary>
		public event  EventHandler<LocalDeviceChangedEventArgs> LocalDeviceChanged;

		/// <summary>
		/// Subscribers are attached directly to ObservableDevices, so they see every add or remove
		/// in any of the concatenated sources.
		/// </summary>
		public event  NotifyCollectionChangedEventHandler  DevicesChanged
		{
			add { ObservableDevices.CollectionChanged += value; }
			remove { ObservableDevices.CollectionChanged -= value; }
		}

		public void OnLocalDeviceChanged(LocalDeviceChangedEventArgs e)
		{
			LocalDeviceChanged?.Invoke(this, e);
		}

		public DeviceService([NotNull] HMIProjectInfo hmiProjectInfo, [NotNull] IDeviceConfigurationService deviceConfigurationService, IFormulaService formulaService, [NotNull] IStringParser stringParser)
		{
			if (hmiProjectInfo == null)
			{
				throw new ArgumentNullException("hmiProjectInfo");
			}
			if (deviceConfigurationService == null)
			{
				throw new ArgumentNullException("deviceConfigurationService");
			}
			if (stringParser == null)
			{
				throw new ArgumentNullException("stringParser");
			}
			this._hmiProjectInfo = hmiProjectInfo;
			this._deviceConfigurationService = deviceConfigurationService;
			_formulaService = formulaService;
			_stringParser = stringParser;
			// Each Get*Devices call builds a new continuous query over the project settings.
			// Concatenating them keeps the union live rather than taking a snapshot.
			this.ObservableDevices = this.GetLocalDevices().Concat(this.GetSerialDevices()).Concat(this.GetEthernetHmiDevices()).Concat(this.GetEthernetPlcDevices()).Concat(this.GetInternetPlcDevices())
				.Concat(this.GetRecipeDevices())
				.Concat(this.GetPrinterDevice())
				.Concat(this.GetKeyboardDevice());
			ObservableVariableTagDevices = GetSupportVariableTagDevices();
			// Lookups by id validate the key with CheckIdArgument, and a missing key yields the
			// "not found" message built here.
			this.Devices = new KeyBasedShadowCollection<Guid, IDevice>(this.ObservableDevices, (IDevice t) => t.Id, IdentifierConstraint.Device.CheckIdArgument, (Guid id) => "The device:" + id.ToString() + " is not found.");
			VariableTagDevices = new KeyBasedShadowCollection<Guid, IDevice>(ObservableVariableTagDevices, (IDevice t) => t.Id, IdentifierConstraint.Device.CheckIdArgument, (Guid id) => "The device:" + id.ToString() + " is not found.");
			this._deviceAddressProvider = new DeviceAddressProvider(this._hmiProjectInfo);
			this._deviceLocationManager = new DeviceLocationManager(this._hmiProjectInfo);
		}

		/// <summary>
		/// Cache from device id to port number, filled by InitPortIds. Serial devices keep their
		/// own PortID, while Internet PLCs and Ethernet services get numbers from 4096 upward.
		/// </summary>
		private readonly Dictionary<Guid, ushort> _portIds = new Dictionary<Guid, ushort>();

		/// <summary>
		/// Returns -1 when the device has no port even after a rebuild. A miss forces a full
		/// rebuild, so a device added since the last build is found on its first request.
		/// </summary>
		public int GetPortId(Guid deviceId)
		{
			IdentifierConstraint.Device.CheckIdArgument(deviceId, "deviceId");
			// lockObj is static, so calls on every DeviceService instance are serialized through
			// this one lock.
			lock (lockObj)
			{
				if (this._portIds.ContainsKey(deviceId))
				{
					return this._portIds[deviceId];
				}
				this.InitPortIds();
				if (this._portIds.ContainsKey(deviceId))
				{
					return this._portIds[deviceId];
				}
				return -1;
			}
		}

		/// <summary>
		/// Reverse of GetPortId, returning Guid.Empty when nothing matches. The int is truncated to
		/// ushort first, so 65537 is looked up as 1.
		/// </summary>
		public Guid GetDeviceIdByPort(int port)
		{
			lock (lockObj)
			{
				ushort sPort = (ushort)port;
				KeyValuePair<Guid, ushort> m;
				if (this._portIds.ContainsValue(sPort))
				{
					// If two devices share a port number, the first pair in dictionary enumeration
					// order is returned.
					m = this._portIds.FirstOrDefault(x => x.Value == sPort);
					return m.Key;
				}
				this.InitPortIds();
				if (this._portIds.ContainsValue(sPort))
				{
                    m = this._portIds.FirstOrDefault(x => x.Value == sPort);
					return m.Key;
				}
				return Guid.Empty;
			}
		}

		/// <summary>
		/// CheckIdArgument runs before the search, so an id it rejects fails here instead of
		/// returning false.
		/// </summary>
		public bool Exists(Guid id)
		{
			IdentifierConstraint.Device.CheckIdArgument(id, "id");
			return this.Devices.Any((IDevice t) => t.Id == id);
		}

		/// <summary>
		/// Lazily lists local, serial, Ethernet HMI, Ethernet PLC, Internet PLC and recipe devices,
		/// in that order. Printer and keyboard devices are not included. Local and recipe entries
		/// carry -1 as their configuration id.
		/// </summary>
		public IEnumerable<IDeviceCoreInfo> GetDeviceCoreInfos()
		{
			foreach (IObservableDevice observable in this.GetLocalDevices())
			{
				yield return new DeviceCoreInfo(observable.Id, observable.Name, -1, DeviceType.Local);
			}
			foreach (IObservableDevice serialDevice in this.GetSerialDevices())
			{
				// A serial device whose configuration is missing or is not a PLC configuration is
				// skipped without error.
				IPlcConfiguration configuration = serialDevice.TryGetConfiguration() as IPlcConfiguration;
				if (configuration == null)
				{
					continue;
				}
				yield return new DeviceCoreInfo(serialDevice.Id, serialDevice.Name, configuration.Id, DeviceType.COM, serialDevice.Name);
			}
			foreach (IObservableDevice ethernetHmiDevice in this.GetEthernetHmiDevices())
			{
				// Ethernet HMI devices are read through IHmiConfiguration, not IPlcConfiguration.
				IHmiConfiguration hmiConfiguration = ethernetHmiDevice.TryGetConfiguration() as IHmiConfiguration;
				if (hmiConfiguration == null)
				{
					continue;
				}
				yield return new DeviceCoreInfo(ethernetHmiDevice.Id, ethernetHmiDevice.Name, hmiConfiguration.Id, DeviceType.EthernetHMI, ethernetHmiDevice.Name);
			}
			foreach (IObservableDevice ethernetPlcDevice in this.GetEthernetPlcDevices())
			{
				IPlcConfiguration ethernetPlcConfiguration = ethernetPlcDevice.TryGetConfiguration() as IPlcConfiguration;
				if (ethernetPlcConfiguration == null)
				{
					continue;
				}
				yield return new DeviceCoreInfo(ethernetPlcDevice.Id, ethernetPlcDevice.Name, ethernetPlcConfiguration.Id, DeviceType.EthernetPLC, ethernetPlcDevice.Name);
			}
			foreach (IObservableDevice internetPlcDevice in this.GetInternetPlcDevices())
			{
				IPlcConfiguration internetPlcConfiguration = internetPlcDevice.TryGetConfiguration() as IPlcConfiguration;
				if (internetPlcConfiguration == null)
				{
					continue;
				}
				yield return new DeviceCoreInfo(internetPlcDevice.Id, internetPlcDevice.Name, internetPlcConfiguration.Id, DeviceType.InternetPLC, internetPlcDevice.Name);
			}
			foreach (IObservableDevice recipeDevice in this.GetRecipeDevices())
			{
				yield return new DeviceCoreInfo(recipeDevice.Id, recipeDevice.Name, -1, DeviceType.Recipe);
			}
		}

		/// <summary>
		/// Both serial and Ethernet configurations are looked up. The serial registers win if
		/// present, otherwise the Ethernet ones, and the result is null when neither exists.
		/// </summary>
		public IEnumerable<IRegisterInfo> GetRegInfosByDeviceId(int deviceId)
		{
			var serialRegisters = HMIWizard.Configurations.PLCConfigManager.GetSerialPLCConfig(deviceId)?.Registers;
			var ethernetRegisters = HMIWizard.Configurations.PLCConfigManager.GetEthernetPLCConfig(deviceId)?.Registers;
			return serialRegisters ?? ethernetRegisters;
		}

		/// <summary>
		/// Same serial-first fallback as GetRegInfosByDeviceId, but over the slave PLC
		/// configurations.
		/// </summary>
		public IEnumerable<IRegisterInfo> GetSlaveRegInfosByDeviceId(int deviceId)
		{
			var serialRegisters = HMIWizard.Configurations.PLCConfigManager.GetSerialSlavePLCConfig(deviceId)?.Registers;
			var ethernetRegisters = HMIWizard.Configurations.PLCConfigManager.GetEthernetSlavePLCConfig(deviceId)?.Registers;
			return serialRegisters ?? ethernetRegisters;
		}

		/// <summary>
		/// Returns null for an unknown id. The Exists check keeps First from throwing.
		/// </summary>
		public IDevice GetDeviceByDeviceId(Guid deviceId)
		{
			if (!Exists(deviceId))
			{
				return null;
			}
			return this.Devices.First((IDevice t) => t.Id == deviceId);
		}

		/// <summary>
		/// Returns an empty string for an unknown id, otherwise the observable device's Name.
		/// </summary>
		public string GetDeviceAliasByDeviceId(Guid deviceId)
		{
			if (!Exists(deviceId))
			{
				return string.Empty;
			}
			return this.ObservableDevices.First((IObservableDevice t) => t.Id == deviceId).Name;
		}

		/// <summary>
		/// Returns the first match, searching serial, Internet PLC, Ethernet PLC and then Ethernet
		/// HMI devices. It returns Guid.Empty if no device has a PLC configuration with this id. An
		/// Ethernet HMI device matches only if its configuration is also an IPlcConfiguration.
		/// </summary>
		public Guid GetDeviceIdByPlcId(int plcId)
		{
			foreach (IObservableDevice device in this.GetSerialDevices().Concat(this.GetInternetPlcDevices()).Concat(this.GetEthernetPlcDevices()).Concat(this.GetEthernetHmiDevices()))
			{
				IDeviceConfiguration conf = device.TryGetConfiguration();
                if (conf is IPlcConfiguration)
                {
                    if((conf as IPlcConfiguration)?.Id==plcId)
                    {
                        return device.Id;
                    }
                }
			}
			return Guid.Empty;
		}

		/// <summary>
		/// Lazy form of GetDeviceIdByPlcId that yields every matching device in the same search
		/// order, not just the first.
		/// </summary>
		public IEnumerable<Guid> GetDeviceIdsByPlcId(int plcId)
		{
			foreach (IObservableDevice device in this.GetSerialDevices().Concat(this.GetInternetPlcDevices()).Concat(this.GetEthernetPlcDevices()).Concat(this.GetEthernetHmiDevices()))
			{
				IDeviceConfiguration conf = device.TryGetConfiguration();
				if (conf != null)
				{
					IPlcConfiguration piPlcConfiguration = conf as IPlcConfiguration;
					if (conf is IPlcConfiguration && piPlcConfiguration.Id == plcId)
					{
						yield return device.Id;
					}
				}
			}
			yield break;
		}

		/// <summary>
		/// Static lock shared by all instances, guarding _portIds in GetPortId and
		/// GetDeviceIdByPort.
		/// </summary>
		private static object lockObj = new object();

		/// <summary>
		/// Reads the current project from FsProjectService, not the injected project info. It
		/// yields the keyboard COM port first, then the printer's Tongxun value, each only when
		/// that output is enabled.
		/// </summary>
		public IEnumerable<String> GetOutputDeviceCOMs()
		{
			HMIWizard.KeyboardInfo info = Project.FsProjectService.CurrentProject.HMIInfo.KeyboardInfo;
			if (info.IsUseKeyBoard)
			{
				string com = info.ComPort;
				yield return com;
			}
			HMIWizard.PrinterInfo printinfo = Project.FsProjectService.CurrentProject.HMIInfo.PrinterInfo;
			if (printinfo.IsUsePrint)
			{
				yield return printinfo.Tongxun;
			}
			yield break;
		}

		/// <summary>
		/// Checks the key only against the keyboard configuration whose ID equals the selected
		/// KeyboardID. It is false if that configuration is absent or has no key with this id.
		/// </summary>
		public bool IsExistKeyboardId(int keyboardId)
		{
			HMIWizard.KeyboardInfo keyboardInfo = this._hmiProjectInfo.KeyboardInfo;
			var keyboardConfigId = keyboardInfo.KeyboardID;
			HMIWizard.Configurations.KeyboardConfig keyboardConfig = keyboardInfo.KeyboardConfigs.FirstOrDefault((HMIWizard.Configurations.KeyboardConfig t) => t.ID == keyboardConfigId);
			return keyboardConfig != null && keyboardConfig.GetKeyConfigSettings().Any((HMIWizard.Configurations.KeyInfo p) => p.Id == keyboardId);
		}

		/// <summary>
		/// Returns the ID of the first USB keyboard configuration, or -1 if none exists.
		/// </summary>
		public int GetDefaultUSBKeyboardConfigId()
		{
            var kb = this._hmiProjectInfo.KeyboardInfo.KeyboardConfigs.FirstOrDefault((HMIWizard.Configurations.KeyboardConfig p) => p.PortType == Hmi.Device.KeyboardPortType.USB);
            if (kb != null)
            {
                return kb.ID;
            }
            return -1;
        }

		/// <summary>
		/// A serial device is removed by marking its port unused, which drops it from
		/// GetSerialDevices because that query filters on IsUsed. First throws if no port has this
		/// device id.
		/// </summary>
		public void RemoveComDevice(Guid deviceId)
		{
			PortInfo serialPortInfo = this._hmiProjectInfo.LocalConnectionInfo.Ports.First((PortInfo t) => t.DeviceId == deviceId);
			serialPortInfo.IsUsed = false;
            this._hmiProjectInfo.Save();
        }

		/// <summary>
		/// Clearing the port cache makes the next lookup rebuild it, renumbering the remaining
		/// Internet PLCs from 4096.
		/// </summary>
		public void RemoveInternetPlcDevice(Guid deviceId)
		{
			HMIWizard.InternetPLCInfo internetPLCInfo = this._hmiProjectInfo.EthernetConnectionInfo.InternetPLCInfos.First((HMIWizard.InternetPLCInfo t) => t.DeviceId == deviceId);
			this._hmiProjectInfo.EthernetConnectionInfo.InternetPLCInfos.Remove(internetPLCInfo);
            this._hmiProjectInfo.Save();
            this._portIds.Clear();
        }

		/// <summary>
		/// Deletes the entry and saves. First throws when the id is not in the list.
		/// </summary>
		public void RemoveEthernetPlcDevice(Guid deviceId)
		{
			HMIWizard.EthernetPLCInfo ethernetPLCInfo = this._hmiProjectInfo.EthernetConnectionInfo.EthernetPLCInfos.First((HMIWizard.EthernetPLCInfo t) => t.DeviceId == deviceId);
			this._hmiProjectInfo.EthernetConnectionInfo.EthernetPLCInfos.Remove(ethernetPLCInfo);
            this._hmiProjectInfo.Save();
        }

		/// <summary>
		/// Serial name first, Ethernet name as fallback, and null if neither configuration exists.
		/// </summary>
		public string GetPLCNameByPlcId(int plcId)
		{
            var name = HMIWizard.Configurations.PLCConfigManager.GetSerialPLCConfig(plcId)?.Name;
            var ethName = HMIWizard.Configurations.PLCConfigManager.GetEthernetPLCConfig(plcId)?.Name;
			return name ?? ethName;
		}

		/// <summary>
		/// Returns null for an unknown device or for one whose configuration is not a PLC
		/// configuration.
		/// </summary>
		public int? GetPLCIdByDeviceId(Guid id)
		{
			IDeviceConfiguration configuration = this.Devices.FirstOrDefault((IDevice t) => t.Id == id)?.GetConfiguration();
			return (configuration as IPlcConfiguration)?.Id;
		}

        /// <summary>
        /// False for unknown or non-PLC devices. Otherwise it is true if the serial port, Internet
        /// PLC or Ethernet PLC entry for this id enables a shifted start address. Sources that lack
        /// the id count as false.
        /// </summary>
        public bool HasShiftAddress(Guid id)
		{
			if (this.Devices.FirstOrDefault((IDevice t) => t.Id == id) == null)
			{
				return false;
			}
			int? plcId = this.GetPLCIdByDeviceId(id);
			if (plcId == null)
			{
				return false;
			}
			bool flag = this._hmiProjectInfo.LocalConnectionInfo.Ports.FirstOrDefault((PortInfo t) => t.DeviceId == id)?.HasShiftStartAddress ?? false;
			bool hasService = this._hmiProjectInfo.EthernetConnectionInfo.InternetPLCInfos.FirstOrDefault((HMIWizard.InternetPLCInfo t) => t.DeviceId == id)?.AdvanceSetting.HasShiftStartAddress ?? false;
			bool ethernetPlcHasShift = this._hmiProjectInfo.EthernetConnectionInfo.EthernetPLCInfos.FirstOrDefault((HMIWizard.EthernetPLCInfo t) => t.DeviceId == id)?.AdvanceSetting.HasShiftStartAddress ?? false;
			return flag || hasService || ethernetPlcHasShift;
		}

		/// <summary>
		/// Adds the base address numbers from the serial port, Internet PLC and Ethernet PLC
		/// entries, each 0 when absent. A serial device with base 100 and no other entries gives
		/// 100 + 0 + 0 = 100. Unknown or non-PLC devices give 0.
		/// </summary>
		public int GetBaseAddressByDeviceId(Guid id)
		{
			if (this.Devices.FirstOrDefault((IDevice t) => t.Id == id) == null)
			{
				return 0;
			}
			int? plcId = this.GetPLCIdByDeviceId(id);
			if (plcId == null)
			{
				return 0;
			}
			int baseAddressNo = this._hmiProjectInfo.LocalConnectionInfo.Ports.FirstOrDefault((PortInfo t) => t.DeviceId == id)?.BaseAddressNo ?? 0;
			int internetBaseAddressNo = this._hmiProjectInfo.EthernetConnectionInfo.InternetPLCInfos.FirstOrDefault((HMIWizard.InternetPLCInfo t) => t.DeviceId == id)?.AdvanceSetting.BaseAddressNo ?? 0;
			int ethernetBaseAddressNo = this._hmiProjectInfo.EthernetConnectionInfo.EthernetPLCInfos.FirstOrDefault((HMIWizard.EthernetPLCInfo t) => t.DeviceId == id)?.AdvanceSetting.BaseAddressNo ?? 0;
			return baseAddressNo + internetBaseAddressNo + ethernetBaseAddressNo;
		}

		public IDevice GetDevice(Guid id)
		{
			IdentifierConstraint.Device.CheckIdArgument(id, "id");
			return this.Devices.FirstOrDefault((IDevice t) => t.Id == id);
		}

        public Guid GetLocalDeviceId()
        {
            return _hmiProjectInfo.DeviceId;
        }

		/// <summary>
		/// GetLocalDevices always supplies one local device, so First finds it. The cast assumes
		/// that device implements ILocalDevice.
		/// </summary>
		public ILocalDevice GetLocalDevice()
		{
			return (ILocalDevice)this.ObservableDevices.First((IObservableDevice x) => x.DeviceType == DeviceType.Local);
		}

		public Guid GetRecipeDeviceId()
		{
			return AddressModel.RecipeDeviceId;
		}

		/// <summary>
		/// Recipe devices are left out. ToDictionary throws if two devices share an id.
		/// </summary>
		public IDictionary<Guid, DeviceType> GetDeviceTypes()
		{
			return this.ObservableDevices.Where((IObservableDevice t) => t.DeviceType != DeviceType.Recipe).ToDictionary((IObservableDevice device) => device.Id, (IObservableDevice device) => device.DeviceType);
		}

		/// <summary>
		/// Rebuilds from scratch in a fixed order: used serial ports, then Internet PLCs, then
		/// Ethernet services. The numbering of the last two depends on list order. Two Internet
		/// PLCs get 4096 and 4097, and the first service then gets 4098. Dictionary.Add throws if a
		/// device id appears in more than one source.
		/// </summary>
		private void InitPortIds()
		{
			this._portIds.Clear();
			foreach (PortInfo portInfo in this._hmiProjectInfo.LocalConnectionInfo.UsedPortInfos)
			{
				// Serial port ids are truncated to ushort like the lookup in GetDeviceIdByPort.
				this._portIds.Add(portInfo.DeviceId, (ushort)portInfo.PortID);
			}
			ushort num = 4096;
			foreach (HMIWizard.InternetPLCInfo internetPLCInfo in this._hmiProjectInfo.EthernetConnectionInfo.InternetPLCInfos)
			{
				this._portIds.Add(internetPLCInfo.DeviceId, num);
				num += 1;
			}
			foreach (HMIWizard.EthernetServiceInfo ethernetServiceInfo in this._hmiProjectInfo.ServiceInfo.EthernetServiceInfos)
			{
				this._portIds.Add(ethernetServiceInfo.DeviceId, num);
				num += 1;
			}
		}

		/// <summary>
		/// Wraps a device for address selection. Item is null when the name is null or empty, and
		/// GetDeviceItemsForAddress uses that to drop the device.
		/// </summary>
		private class InnerDeviceItem : INotifyPropertyChanged, IComparable
		{
			public InnerDeviceItem(Guid id, string name, DeviceType deviceType)
			{
				this.Item = name.IsNullOrEmpty() ? null : new DeviceItem(id, name);
				this.DeviceType = deviceType;
			}

			public DeviceItem Item { get; }

			public DeviceType DeviceType { get; }

			public event PropertyChangedEventHandler PropertyChanged;

			[NotifyPropertyChangedInvocator]
			private void OnPropertyChanged([CallerMemberName] string propertyName = null)
			{
				PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}

			/// <summary>
			/// Orders by DeviceType enum value. Comparing against anything other than an
			/// InnerDeviceItem returns -9999, so this item sorts first.
			/// </summary>
			public int CompareTo(object obj)
			{
				InnerDeviceItem innerDeviceItem = obj as InnerDeviceItem;
				if (innerDeviceItem == null)
				{
					return -9999;
				}
				return this.DeviceType - innerDeviceItem.DeviceType;
			}
		}

		/// <summary>
		/// Wraps the single local device in an ObservableCollection so it can be concatenated with
		/// the other continuous queries.
		/// </summary>
		private ReadOnlyContinuousCollection<IObservableDevice> GetLocalDevices()
		{
			ObservableCollection<IObservableDevice> observableCollection = new ObservableCollection<IObservableDevice>();
			observableCollection.Add(new ObservableLocalDevice(this._hmiProjectInfo, this._deviceConfigurationService, this._stringParser));
			return observableCollection.AsReadOnly();
		}

		/// <summary>
		/// Only ports that are in use and carry a non-empty device id produce a serial device.
		/// </summary>
		private ReadOnlyContinuousCollection<IObservableDevice> GetSerialDevices()
		{
			return this._hmiProjectInfo.LocalConnectionInfo.Ports.Where((PortInfo p) => p.IsUsed && !p.DeviceId.IsEmpty()).Select(p => new ObservableSerialDevice(p, p.DeviceId, this._deviceConfigurationService, this._stringParser) as IObservableDevice);
		}

		/// <summary>
		/// Same as GetSerialDevices but restricted to ports in Master mode.
		/// </summary>
		private ReadOnlyContinuousCollection<IObservableDevice> GetMasterSerialDevices()
		{
			return (from p in this._hmiProjectInfo.LocalConnectionInfo.Ports
				where p.IsUsed && !p.DeviceId.IsEmpty() && p.Mode == ModeType.Master
				select p).Select((PortInfo p) => new ObservableSerialDevice(p, p.DeviceId, this._deviceConfigurationService, this._stringParser) as IObservableDevice);
		}

		/// <summary>
		/// Master-mode serial ports with variable-tag support, followed by Internet PLCs with
		/// variable-tag support.
		/// </summary>
		private ReadOnlyContinuousCollection<IObservableDevice> GetSupportVariableTagDevices()
		{
			var variableTagDevices =
				(from p in this._hmiProjectInfo.LocalConnectionInfo.Ports
				 where p.IsUsed && !p.DeviceId.IsEmpty() && p.Mode == ModeType.Master && p.IsSupportVariableTag
				 select p).Select((PortInfo p) => new ObservableSerialDevice(p, p.DeviceId, this._deviceConfigurationService, this._stringParser) as IObservableDevice);

			var ethDevices = this._hmiProjectInfo.EthernetConnectionInfo.InternetPLCInfos.Where((p => p.IsSupportVariableTag))
				.Select(p => new ObservableInternetPlcDevice(p, this._deviceConfigurationService, this._stringParser) as IObservableDevice);
			return variableTagDevices.Concat(ethDevices);
		}

		private ReadOnlyContinuousCollection<IObservableDevice> GetEthernetHmiDevices()
		{
			EthernetHMICollection ethernetHMIInfos = this._hmiProjectInfo.EthernetConnectionInfo.EthernetHMIInfos;
			return (from info in ethernetHMIInfos
				select new ObservableEthernetHmiDevice(info, this._deviceConfigurationService, this._stringParser) as IObservableDevice);
		}

		private ReadOnlyContinuousCollection<IObservableDevice> GetEthernetPlcDevices()
		{
			EthernetPLCCollection ethernetPLCInfos = this._hmiProjectInfo.EthernetConnectionInfo.EthernetPLCInfos;
			return (from info in ethernetPLCInfos
					select new ObservableEthernetPlcDevice(info, this._deviceConfigurationService, this._stringParser) as IObservableDevice);
		}

		private ReadOnlyContinuousCollection<IObservableDevice> GetInternetPlcDevices()
		{
			InternetPLCCollection internetPLCInfos = this._hmiProjectInfo.EthernetConnectionInfo.InternetPLCInfos;
			return (from info in internetPLCInfos
					select new ObservableInternetPlcDevice(info, this._deviceConfigurationService, this._stringParser) as IObservableDevice);
		}

		/// <summary>
		/// The recipe device is built from the formula service, not from project settings.
		/// </summary>
		private ReadOnlyContinuousCollection<IObservableDevice> GetRecipeDevices()
		{
			ObservableCollection<IObservableDevice> observableCollection = new ObservableCollection<IObservableDevice>();
			observableCollection.Add(new ObservableRecipeDevice(this._formulaService, this._stringParser));
			return observableCollection.AsReadOnly();
		}

		private ReadOnlyContinuousCollection<IObservableDevice> GetPrinterDevice()
		{
			ObservableCollection<IObservableDevice> observableCollection = new ObservableCollection<IObservableDevice>();
			observableCollection.Add(new ObservablePrinterDevice(_hmiProjectInfo.PrinterInfo, _deviceConfigurationService));
			return observableCollection.AsReadOnly();
		}

		private ReadOnlyContinuousCollection<IObservableDevice> GetKeyboardDevice()
		{
			ObservableCollection<IObservableDevice> observableCollection = new ObservableCollection<IObservableDevice>();
			observableCollection.Add(new ObservableKeyboardDevice(_hmiProjectInfo.KeyboardInfo, _deviceConfigurationService));
			return observableCollection.AsReadOnly();
		}

		/// <summary>
		/// With NoClickEvent an already completed task is returned and nothing is navigated. Every
		/// other option goes to HMISettingService.
		/// </summary>
		public Task Locate(LocatingContext locatingContext, CancellationToken token, Action<Error> errorCallback, LocatingOption option)
		{
			if (option == LocatingOption.NoClickEvent)
			{
				return TaskExtensions.FromResult();
			}
			return HMISettingService.Locate(locatingContext, token, errorCallback);
		}

		/// <summary>
		/// Returns true if any frame's text matches the open-settings marker, and as a side effect
		/// opens the HMI setting. Otherwise validity is decided by the location manager.
		/// </summary>
		public bool CanLocate(LocatingContext locatingContext)
		{
			foreach (LocationFrame frame in locatingContext.Location.Frames)
			{
				if (frame.ToString() == "IdentityLocationFrame:OpenHMISetting")
				{
					HMISettingService.OpenHMISetting();
					return true;
				}
			}
			return this._deviceLocationManager.IsLoactionValid(locatingContext);
		}

		public IEnumerable<IWritableAddress> GetAddresses()
		{
			return this._deviceAddressProvider.GetAddresses();
		}

		/// <summary>
		/// Results are passed to the callback one at a time as the provider yields them. The
		/// progress monitor is not consulted.
		/// </summary>
		public void FindAddress(AddressSearchOptions option, IProgressMonitor progressMonitor, Action<AddressSearchResult> callback, Location parentLocation)
		{
			foreach (AddressSearchResult result in this._deviceAddressProvider.FindAddresses(option, parentLocation))
			{
				callback(result);
			}
		}

		/// <summary>
		/// Saves after every single replacement.
		/// </summary>
		public IAddress ReplaceAddress(LocatingContext locatingContext, AddressReplaceOptions options)
		{
			IAddress result = this._deviceAddressProvider.ReplaceAddress(locatingContext, options);
			this._hmiProjectInfo.Save();
			return result;
		}

		public void ReplaceAddresses(IEnumerable<LocationParameter> locations, AddressReplaceOptions options, IHmiProject project, Action<LocationParameter, IAddress> replacedAction)
		{
			foreach (LocationParameter location in locations)
			{
				// Each location gets a fresh context that is dequeued once before the provider
				// resolves it. The project is saved once after all replacements rather than per
				// location.
				LocatingContext locatingContext = new LocatingContext(location.Location, project);
				locatingContext.Dequeue();
				replacedAction(location, this._deviceAddressProvider.ReplaceAddress(locatingContext, options));
			}
			this._hmiProjectInfo.Save();
		}

		public void Save()
		{
			this._hmiProjectInfo.Save();
		}

		/// <summary>
		/// Only master-mode serial ports are offered, and the recipe device is included only when
		/// at least one formula exists. Devices with an empty name or a type rejected by
		/// IsDeviceForAddress are filtered out.
		/// </summary>
		public ReadOnlyContinuousCollection<DeviceItem> GetDeviceItemsForAddress()
		{
            ReadOnlyContinuousCollection<IObservableDevice> selector;
			if (this._formulaService.Formulas.Count > 0)
			{
				selector = this.GetLocalDevices().Concat(this.GetMasterSerialDevices()).Concat(this.GetEthernetHmiDevices()).Concat(this.GetEthernetPlcDevices())
                    .Concat(this.GetInternetPlcDevices())
                    .Concat(this.GetRecipeDevices());
            }
            else
			{
                selector = this.GetLocalDevices().Concat(this.GetMasterSerialDevices()).Concat(this.GetEthernetHmiDevices()).Concat(this.GetEthernetPlcDevices())
                    .Concat(this.GetInternetPlcDevices());
            }
            return selector.Select(t => new InnerDeviceItem(t.Id, t.Name, t.DeviceType)).Where(t => t.Item != null && IsDeviceForAddress(t.DeviceType)).Select(t => t.Item);
		}

		/// <summary>
		/// Printer and keyboard types are not in this list.
		/// </summary>
		private static bool IsDeviceForAddress(DeviceType deviceType)
		{
			return deviceType.Equals(DeviceType.COM) || deviceType.Equals(DeviceType.EthernetHMI) || deviceType.Equals(DeviceType.EthernetPLC) || deviceType.Equals(DeviceType.InternetPLC) || deviceType.Equals(DeviceType.Recipe) || deviceType.Equals(DeviceType.OPC) || deviceType.Equals(DeviceType.Local);
		}

		/// <summary>
		/// Devices without a PLC id are not variable-tag devices. Otherwise the variable-tag
		/// library decides by PLC id.
		/// </summary>
		public bool IsVariableTagDevice(Guid id)
		{
			int? plcId = this.GetPLCIdByDeviceId(id);
            if (!plcId.HasValue)return false;
			return this._hmiProjectInfo.ProjectContext.Services.VariableTagLibraryService.IsVariableTagDevice(plcId.Value);
		}

		/// <summary>
		/// Keys are device ids as strings, and values are PLC configuration ids, or null for
		/// devices without a PLC configuration. A device whose configuration lookup throws is left
		/// out, because the exception is swallowed.
		/// </summary>
		public Dictionary<string, int?> GetAllPLCIdDeviceId()
		{
            Dictionary<string, int?> dic = new Dictionary<string, int?>();
            foreach (var device in Devices)
            {
                try
                {
                    if (!dic.ContainsKey(device.Id.ToString()))
                    {
                        var c = device?.GetConfiguration() as IPlcConfiguration;
                        dic.Add(device.Id.ToString(), c?.Id);
                    }
                }
                catch { }
            }
            return dic;
		}
    }
}
