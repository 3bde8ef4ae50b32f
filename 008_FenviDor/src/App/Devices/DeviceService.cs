/*
 * Builds the project's device list from an HMIProjectModel and answers lookups about those
 * devices: numeric port and remote ids, PLC ids, shift-address flags and base addresses.
 * Initialize must run before any lookup. It stores the model, creates the device collection and
 * fills two id dictionaries. A PLC id comes from a device's configuration when that configuration
 * is an IPlcConfiguration, and GetPLCIdByDeviceId reads and fills a static cache on
 * FsProjectService. The address queries combine the serial port, Internet PLC and Ethernet PLC
 * entries that match a device id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.Annotations;
using Torvoto.Collection;
using Torvoto.Services;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI;
using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC;
using FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;
using FenviDor.Hmi.Models.Device.EthernetService;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Project;

namespace App.Devices
{
    internal class DeviceService : IModelHolder, IReadonlyDeviceService
    {
        private readonly IDeviceConfigurationService _deviceConfigurationService;
        private readonly IStringParser _stringParser;
        /// <summary>
        /// Port ids keyed by device id. Serial ports keep their own PortID; Internet PLCs and then
        /// Ethernet services are numbered upward from 4096.
        /// </summary>
        private readonly Dictionary<Guid, ushort> _portIds = new Dictionary<Guid, ushort>();
        /// <summary>
        /// Remote ids keyed by device id: 0 for the project's own device, then Ethernet HMIs, then
        /// Ethernet PLCs, in consecutive order.
        /// </summary>
        private readonly Dictionary<Guid, ushort> _remoteIds = new Dictionary<Guid, ushort>();
        /// <summary>
        /// Stays null until Initialize runs, so Devices also returns null before then.
        /// </summary>
        private KeyBasedCollection<Guid, IDevice> _devices;
        private LocalDevice _localDevice;

        public HMIProjectModel Model { get; private set; }

        public IKeyBasedReadonlyCollection<Guid, IDevice> Devices
        {
            get { return _devices; }
        }

        public DeviceService([NotNull] IDeviceConfigurationService deviceConfigurationService,
            [NotNull] IStringParser stringParser)
        {
            if (deviceConfigurationService == null)
                throw new ArgumentNullException("deviceConfigurationService");
            if (stringParser == null)
                throw new ArgumentNullException("stringParser");

            _deviceConfigurationService = deviceConfigurationService;
            _stringParser = stringParser;
        }

        /// <summary>
        /// Returns null before Initialize has run.
        /// </summary>
        public ILocalDevice GetLocalDevice()
        {
            return _localDevice;
        }

        public ushort GetPortId(Guid deviceId)
        {
            IdentifierConstraint.Device.CheckIdArgument(deviceId, "deviceId");
            // After the id check passes, the Dictionary indexer throws KeyNotFoundException for
            // any id without a port id, such as the local device, Ethernet HMIs, Ethernet PLCs or
            // the recipe device.
            return _portIds[deviceId];
        }

        public ushort GetRemoteId(Guid deviceId)
        {
            IdentifierConstraint.Device.CheckIdArgument(deviceId, "deviceId");
            // Only the project's own device id, Ethernet HMIs and Ethernet PLCs have entries; any
            // other id makes the indexer throw KeyNotFoundException.
            return _remoteIds[deviceId];
        }

        public void Check(IRuleContext context)
        {
            Location location = new Location().AppendNew(RootLocationTable.Devices);
            new DeviceChecker(Model).Check(context, location);
        }

        public void Initialize([NotNull] HMIProjectModel deviceModel,
            [NotNull] IReadonlyFormulaService formulaService)
        {
            if (deviceModel == null)
                throw new ArgumentNullException("deviceModel");
            if (formulaService == null)
                throw new ArgumentNullException("formulaService");

            // The id dictionaries are cleared before they are filled, so a second call rebuilds
            // them.
            Model = deviceModel;
            // Replaces the whole device collection, so devices from an earlier call are dropped.
            CreateDevices(formulaService);
            _portIds.Clear();
            _remoteIds.Clear();
            // Dictionary.Add throws ArgumentException if the same device id appears twice across
            // the listed sources, and the dictionaries are then left partly filled.
            AssignPortIds();
            AssignRemoteIds();
        }

        private void CreateDevices(IReadonlyFormulaService formulaService)
        {
            // The collection takes three things: a key selector, the device id check, and a
            // builder for the message used when an id is missing.
            _devices = new KeyBasedCollection<Guid, IDevice>(
                device => device.Id,
                IdentifierConstraint.Device.CheckIdArgument,
                id => "The device:" + id + " is not found.");

            _localDevice = new LocalDevice(Model, _deviceConfigurationService, _stringParser);
            // The local device goes in first and the recipe device last. The devices in between
            // follow the order of the model's lists.
            _devices.Add(_localDevice);

            foreach (PortModel port in Model.LocalConnectionInfo.UsedPorts)
                _devices.Add(new SerialDevice(port, _deviceConfigurationService));

            foreach (EthernetHMIModel ethernetHmi in Model.EthernetConnectionInfo.EthernetHMIInfos)
                _devices.Add(new EthernetHmiDevice(ethernetHmi, _deviceConfigurationService));

            foreach (EthernetPLCModel ethernetPlc in Model.EthernetConnectionInfo.EthernetPLCInfos)
                _devices.Add(new EthernetPlcDevice(ethernetPlc, _deviceConfigurationService));

            foreach (InternetPLCModel internetPlc in Model.EthernetConnectionInfo.InternetPLCInfos)
                _devices.Add(new InternetPlcDevice(internetPlc, _deviceConfigurationService));

            foreach (EthernetServiceModel ethernetService in Model.ServiceInfo.EthernetServiceInfos)
                _devices.Add(new EthernetServiceDevice(ethernetService, _deviceConfigurationService));

            _devices.Add(new RecipeDevice(formulaService, _stringParser));
        }

        private void AssignPortIds()
        {
            foreach (PortModel port in Model.LocalConnectionInfo.UsedPorts)
                _portIds.Add(port.DeviceId, (ushort)port.PortID);

            // Example: with two Internet PLCs and one Ethernet service, they get 4096, 4097 and
            // 4098 in that order.
            ushort portId = 4096;

            foreach (InternetPLCModel internetPlc in Model.EthernetConnectionInfo.InternetPLCInfos)
            {
                _portIds.Add(internetPlc.DeviceId, portId);
                portId++;
            }

            foreach (EthernetServiceModel ethernetService in Model.ServiceInfo.EthernetServiceInfos)
            {
                _portIds.Add(ethernetService.DeviceId, portId);
                portId++;
            }
        }

        private void AssignRemoteIds()
        {
            // Example: with one Ethernet HMI and two Ethernet PLCs, Model.DeviceId gets 0, the HMI
            // gets 1, and the PLCs get 2 and 3.
            ushort remoteId = 0;

            _remoteIds.Add(Model.DeviceId, remoteId);
            remoteId++;

            foreach (EthernetHMIModel ethernetHmi in Model.EthernetConnectionInfo.EthernetHMIInfos)
            {
                _remoteIds.Add(ethernetHmi.DeviceId, remoteId);
                remoteId++;
            }

            foreach (EthernetPLCModel ethernetPlc in Model.EthernetConnectionInfo.EthernetPLCInfos)
            {
                _remoteIds.Add(ethernetPlc.DeviceId, remoteId);
                remoteId++;
            }
        }

        public int? GetPLCIdByDeviceId(Guid deviceId)
        {
            int? plcId;
            // The cache also stores null results, so once a device without a PLC configuration is
            // cached, it is not searched for again.
            if (FsProjectService.PLCIdDicCache.ContainsKey(deviceId))
            {
                plcId = FsProjectService.PLCIdDicCache[deviceId];
            }
            else
            {
                // The result is null when no device has this id or when its configuration is not
                // an IPlcConfiguration.
                IDevice device = Devices.FirstOrDefault(d => d.Id == deviceId);
                IPlcConfiguration configuration = device == null ? null : device.GetConfiguration() as IPlcConfiguration;
                plcId = configuration == null ? (int?)null : configuration.Id;

                // Results are cached only while FsProjectService.IsStartBuildWindows is true;
                // otherwise every call scans Devices. If Add throws, the exception is swallowed
                // and the value is still returned, just not cached.
                if (FsProjectService.IsStartBuildWindows && !FsProjectService.PLCIdDicCache.ContainsKey(deviceId))
                {
                    try
                    {
                        FsProjectService.PLCIdDicCache.Add(deviceId, plcId);
                    }
                    catch
                    {
                    }
                }
            }
            return plcId;
        }

        /// <summary>
        /// Returns false for unknown ids and for devices without a PLC id. Otherwise it returns
        /// true when any matching serial port, Internet PLC or Ethernet PLC entry has its
        /// shift-start-address flag set.
        /// </summary>
        public bool HasShiftAddress(Guid deviceId)
        {
            if (Devices.FirstOrDefault(d => d.Id == deviceId) == null)
                return false;

            int? plcId = GetPLCIdByDeviceId(deviceId);
            if (!plcId.HasValue)
                return false;

            PortModel port = Model.LocalConnectionInfo.UsedPorts.FirstOrDefault(p => p.DeviceId == deviceId);
            bool portShift = port != null && port.HasShiftStartAddress;

            InternetPLCModel internetPlc = Model.EthernetConnectionInfo.InternetPLCInfos
                .FirstOrDefault(p => p.DeviceId == deviceId);
            bool internetPlcShift = internetPlc != null && internetPlc.AdvanceSetting.HasShiftStartAddress;

            EthernetPLCModel ethernetPlc = Model.EthernetConnectionInfo.EthernetPLCInfos
                .FirstOrDefault(p => p.DeviceId == deviceId);
            bool ethernetPlcShift = ethernetPlc != null && ethernetPlc.AdvanceSetting.HasShiftStartAddress;

            // The non-short-circuit | combines the three flags after all three lookups have
            // already run.
            return portShift | internetPlcShift | ethernetPlcShift;
        }

        /// <summary>
        /// Returns 0 for unknown ids and for devices without a PLC id.
        /// </summary>
        public int GetBaseAddressByDeviceId(Guid deviceId)
        {
            if (Devices.FirstOrDefault(d => d.Id == deviceId) == null)
                return 0;

            int? plcId = GetPLCIdByDeviceId(deviceId);
            if (!plcId.HasValue)
                return 0;

            PortModel port = Model.LocalConnectionInfo.UsedPorts.FirstOrDefault(p => p.DeviceId == deviceId);
            int portBase = port == null ? 0 : port.BaseAddressNo;

            InternetPLCModel internetPlc = Model.EthernetConnectionInfo.InternetPLCInfos
                .FirstOrDefault(p => p.DeviceId == deviceId);
            int internetPlcBase = internetPlc == null ? 0 : internetPlc.AdvanceSetting.BaseAddressNo;

            EthernetPLCModel ethernetPlc = Model.EthernetConnectionInfo.EthernetPLCInfos
                .FirstOrDefault(p => p.DeviceId == deviceId);
            int ethernetPlcBase = ethernetPlc == null ? 0 : ethernetPlc.AdvanceSetting.BaseAddressNo;

            // Entries that do not match count as 0. Example: a device found only among Ethernet
            // PLCs, with BaseAddressNo 100, gives 0 + 0 + 100 = 100.
            return portBase + internetPlcBase + ethernetPlcBase;
        }

        public bool IsVariableTagDevice(Guid deviceId)
        {
            // Gives false for every id.
            return false;
        }

        /// <summary>
        /// Maps each device id, as a string, to its PLC id, or to null when its configuration is
        /// not an IPlcConfiguration. It does not read or fill the FsProjectService cache.
        /// </summary>
        public Dictionary<string, int?> GetAllPLCIdDeviceId()
        {
            Dictionary<string, int?> result = new Dictionary<string, int?>();
            foreach (IDevice device in Devices)
            {
                try
                {
                    // A repeated id string keeps its first entry.
                    if (!result.ContainsKey(device.Id.ToString()))
                    {
                        IPlcConfiguration configuration =
                            (device != null ? device.GetConfiguration() : null) as IPlcConfiguration;
                        result.Add(device.Id.ToString(),
                            configuration == null ? (int?)null : configuration.Id);
                    }
                }
                catch
                {
                }
            }
            return result;
        }
    }
}
