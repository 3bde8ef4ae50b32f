/*
 * Builds and serves the device list of an HMI project. Load takes a project model and creates one
 * device object per entry in its serial, Ethernet HMI, Ethernet PLC, Internet PLC and Ethernet
 * service lists, plus a local and a recipe device. It then fills two id maps from the same lists,
 * and GetPortId and GetRemoteId read those maps, so they answer only after Load. The PLC id and
 * address queries combine the built collection with the raw Model lists. PLC id lookups share a
 * static cache held by FsProjectService while its build flag is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeviceHosting;
using Torvoto.Annotations;
using Torvoto.Collection;
using Torvoto.Services;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI;
using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC;
using FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;
using FenviDor.Hmi.Models.Device.EthernetService;
using FenviDor.Hmi.Models.Device.Service;
using FenviDor.Hmi.Rule;
using FenviDor.Locating;
using FenviDor.Project;
using Reversible;
using static FenviDor.Hmi.IdentifierConstraint;

namespace HmiDeviceServices
{
    internal class DeviceRegistry : IDeviceModelService, IReadonlyDeviceService
    {
        private readonly object deviceConfigurationService;
        private readonly object stringParser;
        /// <summary>
        /// Maps a device id to its port id: serial ports keep their own PortID, while Internet PLCs
        /// and Ethernet services get numbers counting up from 4096.
        /// </summary>
        private readonly Dictionary<Guid, ushort> deviceShiftIdDic;
        /// <summary>
        /// Maps a device id to a remote id: 0 for the project's own DeviceId, then consecutive
        /// numbers for Ethernet HMIs followed by Ethernet PLCs.
        /// </summary>
        private readonly Dictionary<Guid, ushort> deviceIdShiftRemoteIdDic;

        /// <summary>
        /// Replaced by a new collection on each Load, so it stays null until the first Load.
        /// </summary>
        private KeyBasedCollection<Guid, IDevice> devices;
        /// <summary>
        /// Set by LoadLocalDevice and also added to devices there; GetLocalDevice returns null
        /// before Load.
        /// </summary>
        private object localDevice;

        public HMIProjectModel Model { get; private set; }

        public IKeyBasedReadonlyCollection<Guid, IDevice> Devices => devices;

        /// <summary>
        /// Both services are required; a null argument throws ArgumentNullException.
        /// </summary>
        public DeviceRegistry([NotNull] IDeviceConfigurationService deviceConfigurationService, [NotNull] IStringParser stringParser)
        {
            if (deviceConfigurationService == null)
            {
                throw new ArgumentNullException(nameof(deviceConfigurationService));
            }

            if (stringParser == null)
            {
                throw new ArgumentNullException(nameof(stringParser));
            }

            this.deviceConfigurationService = deviceConfigurationService;
            this.stringParser = stringParser;
            // Both maps are created once here and only cleared, not replaced, on later Loads.
            deviceShiftIdDic = new Dictionary<Guid, ushort>();
            deviceIdShiftRemoteIdDic = new Dictionary<Guid, ushort>();
        }

        public ILocalDevice GetLocalDevice()
        {
            return (ILocalDevice)localDevice;
        }

        public ushort GetPortId(Guid deviceId)
        {
            Device.CheckIdArgument(deviceId, nameof(deviceId));
            // Throws KeyNotFoundException for ids that InitializeDictionaryObject never added,
            // such as Ethernet HMIs and Ethernet PLCs, and for every id before Load.
            return deviceShiftIdDic[deviceId];
        }

        public ushort GetRemoteId(Guid deviceId)
        {
            Device.CheckIdArgument(deviceId, nameof(deviceId));
            // Only the project's DeviceId, Ethernet HMIs and Ethernet PLCs have entries here;
            // serial, Internet PLC and service ids throw KeyNotFoundException.
            return deviceIdShiftRemoteIdDic[deviceId];
        }

        public void Check(IRuleContext checkContext)
        {
            // Checks the Model from the last Load, rooted at the devices location.
            var location = new Location().AppendNew(RootLocationTable.Devices);
            new DeviceChecker(Model).Check(checkContext, location);
        }

        public void Load([NotNull] HMIProjectModel deviceModel, [NotNull] IReadonlyFormulaService formulaService)
        {
            if (deviceModel == null)
            {
                throw new ArgumentNullException(nameof(deviceModel));
            }

            if (formulaService == null)
            {
                throw new ArgumentNullException(nameof(formulaService));
            }


            // Model is assigned first because every Load step below reads it.
            Model = deviceModel;

            // Devices are keyed by their Id, and the last lambda builds the message used when an
            // id lookup misses.
            devices = new KeyBasedCollection<Guid, IDevice>(device => device.Id, Device.CheckIdArgument, id => $"The device:{id} is not found.");

            LoadLocalDevice();

            LoadSerialDevice();

            LoadEthernetHmiDevice();

            LoadEthernetPLCDevice();

            LoadInternetPLCDevice();

            LoadEthernetServiceDevice();

            LoadRecipeDevice(formulaService);
            
            // This must run after every Load step because it reads the same Model lists. It
            // clears both dictionaries first, so a second Load on the same instance rebuilds
            // them.
            InitializeDictionaryObject();
        }

        private void LoadEthernetPLCDevice()
        {
            foreach (var device in Model.EthernetConnectionInfo.EthernetPLCInfos)
            {
                devices.Add(new EthernetPlcDevice(device, (IDeviceConfigurationService)deviceConfigurationService));
            }
        }

        private void LoadEthernetServiceDevice()
        {
            foreach (var device in Model.ServiceInfo.EthernetServiceInfos)
            {
                devices.Add(new EthernetServiceDevice(device, (IDeviceConfigurationService)deviceConfigurationService));
            }
        }

        private void LoadInternetPLCDevice()
        {
            foreach (var device in Model.EthernetConnectionInfo.InternetPLCInfos)
            {
                devices.Add(new InternetPlcDevice(device, (IDeviceConfigurationService)deviceConfigurationService));
            }
        }

        private void LoadEthernetHmiDevice()
        {
            foreach (var device in Model.EthernetConnectionInfo.EthernetHMIInfos)
            {
                devices.Add(new EthernetHmiDevice(device, (IDeviceConfigurationService)deviceConfigurationService));
            }
        }

        private void LoadRecipeDevice(IReadonlyFormulaService formulaService)
        {
            // One recipe device is added on each Load, whatever the model's lists contain.
            devices.Add(new RecipeDevice(formulaService, (IStringParser)stringParser));
        }

        private void LoadLocalDevice()
        {
            // The local device is built from the whole Model rather than from a single list entry.
            localDevice = new LocalDevice(Model, (IDeviceConfigurationService)deviceConfigurationService, (IStringParser)stringParser);
            devices.Add((IDevice)localDevice);
        }

        private void LoadSerialDevice()
        {
            foreach (var serialPortModel in Model.LocalConnectionInfo.UsedPorts)
            {
                devices.Add(new SerialDevice(serialPortModel, (IDeviceConfigurationService)deviceConfigurationService));
            }
        }

        private void InitializeDictionaryObject()
        {
            deviceShiftIdDic.Clear();
            deviceIdShiftRemoteIdDic.Clear();

            foreach (PortModel serialInfo in Model.LocalConnectionInfo.UsedPorts)
            {
                // A DeviceId repeated anywhere across these loops makes Add throw
                // ArgumentException, which aborts Load.
                deviceShiftIdDic.Add(serialInfo.DeviceId, (ushort)serialInfo.PortID);
            }

            // Internet PLCs and then Ethernet services share one counter: two Internet PLCs and
            // one service get 4096, 4097 and 4098.
            var startAddress = (ushort)4096;

            foreach (var internetPlc in Model.EthernetConnectionInfo.InternetPLCInfos)
            {
                deviceShiftIdDic.Add(internetPlc.DeviceId, startAddress);

                ++startAddress;
            }

            foreach (var service in Model.ServiceInfo.EthernetServiceInfos)
            {
                deviceShiftIdDic.Add(service.DeviceId, startAddress);

                ++startAddress;
            }

            // Remote numbering restarts at 0 and is independent of the port numbering above.
            startAddress = 0;

            // The project's own DeviceId takes 0. With two HMIs and one PLC, the HMIs get 1 and 2
            // and the PLC gets 3.
            deviceIdShiftRemoteIdDic.Add(Model.DeviceId, startAddress);

            ++startAddress;

            foreach (var hmi in Model.EthernetConnectionInfo.EthernetHMIInfos)
            {
                deviceIdShiftRemoteIdDic.Add(hmi.DeviceId, startAddress);

                ++startAddress;
            }

            foreach (var plc in Model.EthernetConnectionInfo.EthernetPLCInfos)
            {
                deviceIdShiftRemoteIdDic.Add(plc.DeviceId, startAddress);

                ++startAddress;
            }
        }


        public int? GetPLCIdByDeviceId(Guid id)
        {
            // The static cache is checked first, so a cached entry, even a null one, is returned
            // without consulting this registry's devices.
            if (FsProjectService.PLCIdDicCache.ContainsKey(id))
            {
                return FsProjectService.PLCIdDicCache[id];
            }
            else
            {
                // Yields null when the id is unknown or when the device's configuration isn't an
                // IPlcConfiguration.
                var value = devices.FirstOrDefault(t => t.Id == id)?.GetConfiguration() as IPlcConfiguration;

                var result = value?.Id;

                // Results, null included, are cached only while IsStartBuildWindows is set. The
                // key is checked again before adding, and if Add still throws, the exception is
                // dropped and the computed value is returned anyway.
                if (FsProjectService.IsStartBuildWindows && !FsProjectService.PLCIdDicCache.ContainsKey(id))
                {
                    try
                    {
                        FsProjectService.PLCIdDicCache.Add(id, result);
                    }
                    catch
                    {
                    }
                }

                return result;
            }
        }

        public bool HasShiftAddress(Guid id)
        {
            // Unknown ids and devices with no PLC id give false. Otherwise the result is true if
            // any of the three lists that holds the id has HasShiftStartAddress set.
            if (this.devices.FirstOrDefault(t => t.Id == id) == null)
            {
                return false;
            }
            var plcId = this.GetPLCIdByDeviceId(id);
            if (!plcId.HasValue )
                return false;

            
            // 串口
            var usedPort = Model.LocalConnectionInfo.UsedPorts.FirstOrDefault(t => t.DeviceId == id);
            var serial = false;
            if (usedPort != null)
            {
                serial = usedPort.HasShiftStartAddress;
            }

            // 网络PLC
            var internetPlc = Model.EthernetConnectionInfo.InternetPLCInfos.FirstOrDefault(t => t.DeviceId == id);
            var internetPlcShitf = false;
            if (internetPlc != null)
            {
                internetPlcShitf = internetPlc.AdvanceSetting.HasShiftStartAddress;
            }

            // 以太网PLC
            var ethernetPlc = Model.EthernetConnectionInfo.EthernetPLCInfos.FirstOrDefault(t => t.DeviceId == id);
            var ethernetPlcShitf = false;
            if (ethernetPlc != null)
            {
                ethernetPlcShitf = ethernetPlc.AdvanceSetting.HasShiftStartAddress;
            }

            return serial || internetPlcShitf || ethernetPlcShitf;
        }

        public int GetBaseAddressByDeviceId(Guid id)
        {
            // Unknown ids and non-PLC devices give 0.
            if(this.devices.FirstOrDefault(t => t.Id == id) == null)
            {
                return 0;
            }
            var plcId = this.GetPLCIdByDeviceId(id);
            if (!plcId.HasValue )
                return 0;
            // 串口
            var usedPort = Model.LocalConnectionInfo.UsedPorts.FirstOrDefault(t => t.DeviceId == id);
            var serial = 0;
            if (usedPort != null)
            {
                serial = usedPort.BaseAddressNo;
            }

            // 网络PLC
            var internetPlc = Model.EthernetConnectionInfo.InternetPLCInfos.FirstOrDefault(t => t.DeviceId == id);
            var internetPlcAddress = 0;
            if (internetPlc != null)
            {
                internetPlcAddress = internetPlc.AdvanceSetting.BaseAddressNo;
            }

            // 以太网PLC
            var ethernetPlc = Model.EthernetConnectionInfo.EthernetPLCInfos.FirstOrDefault(t => t.DeviceId == id);
            var ethernetPlcAddress = 0;
            if (ethernetPlc != null)
            {
                ethernetPlcAddress = ethernetPlc.AdvanceSetting.BaseAddressNo;
            }

            // Each list that holds the id adds its BaseAddressNo, and a list without it adds 0: an
            // id found only in EthernetPLCInfos with BaseAddressNo 10 returns 0 + 0 + 10 = 10.
            return serial + internetPlcAddress + ethernetPlcAddress;
        }

        public bool IsVariableTagDevice(Guid deviceId)
        {
            // Answers false for every id, known or not.
            return false;
        }

        public Dictionary<string,int?> GetAllPLCIdDeviceId()
        {
            // Keys are device ids as strings, and a value is the PLC configuration Id, or null
            // when the configuration isn't an IPlcConfiguration. This method bypasses the static
            // cache that GetPLCIdByDeviceId uses.
            var result = new Dictionary<string, int?>();
            foreach (var item in devices)
            {
                try
                {
                    // An id seen twice keeps its first entry, and a device whose configuration
                    // lookup throws is left out of the result.
                    if (!result.ContainsKey(item.Id.ToString()))
                    {
                        var resultItem = item?.GetConfiguration() as IPlcConfiguration;
                        result.Add(item.Id.ToString(), resultItem?.Id);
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
