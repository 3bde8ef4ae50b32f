/*
 * Looks up PLC, printer, keyboard and HMI configurations held by static configuration managers,
 * and exposes them through the device and manufacturer service interfaces. Master PLC drivers are
 * grouped by manufacturer, so the lookups by manufacturer pick one group and turn it into an
 * ID-to-name map. The lookup by device ID first merges every serial and Ethernet master into one
 * map, and that merge fails if two drivers share an ID. HMI lookups go through
 * HmiConfigurationProvider: its Try methods return null when nothing matches, and its Get methods
 * throw instead.
 */
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using System;
using System.Collections.Generic;
using System.Linq;
using Torvoto.FsDataException;
using FenviDor.HMIWizard.Configurations;

namespace FenviDor.Device.Configuration
{
    public class DeviceConfigurationService : IDeviceConfigurationService, IManufacturerService
    {
        /// <summary>
        /// 以太网Master设备驱动
        /// </summary>
        public IPlcConfiguration GetInternetPlcConfiguration(int plcId)
        {
            // Performs the same lookup as GetEthernetPlcConfiguration.
            return PLCConfigManager.GetEthernetPLCConfig(plcId);
        }

        /// <summary>
        /// 串口Master设备驱动
        /// </summary>
        public IPlcConfiguration GetSerialPlcConfiguration(int plcId)
        {
            return PLCConfigManager.GetSerialPLCConfig(plcId);
        }

        /// <summary>
        /// 以太网Master设备驱动
        /// </summary>
        public IPlcConfiguration GetEthernetPlcConfiguration(int plcId)
        {
            return PLCConfigManager.GetEthernetPLCConfig(plcId);
        }

        /// <summary>
        /// 串口Slave设备驱动
        /// </summary>
        public IPlcConfiguration GetSlaveSerialPlcConfiguration(int plcId)
        {
            // FirstOrDefault returns null when no serial slave has this ID, and takes the first
            // match if several do.
            return PLCConfigManager.SerialSlavePLCConfigs.FirstOrDefault(t => t.ID == plcId);
        }
        public IPlcConfiguration GetEthernetServicePlcConfiguration(int plcId)
        {
            return PLCConfigManager.EthernetSlavePLCConfigs.FirstOrDefault(t => t.ID == plcId);
        }


        public IEnumerable<IPrinterConfiguration> GetPrinterConfiguration()
        {
            return PrinterConfigCollection.Instance;
        }

        /// <summary>
        /// 获取所有键盘
        /// </summary>
        /// <returns>键盘配置</returns>
        public IEnumerable<IKeyboardConfiguration> GetKeyboardConfiguration()
        {
            return KeyboardConfigManager.KeyboardConfigs;
        }

        public IDictionary<int, string> GetHmiDevicesByManufacture(string manufacture, HmiDeviceType deviceType)
        {
            switch (deviceType)
            {
                case HmiDeviceType.Serial:
                    // First throws InvalidOperationException when no manufacturer group has this
                    // Id. ToDictionary throws ArgumentException when two PLCs in the chosen group
                    // share an ID.
                    return PLCConfigManager.SerialMasterPLCConfigs.First(config => config.Key.Id == manufacture).Value.ToDictionary(plc => plc.ID, plc => plc.Name);
                case HmiDeviceType.EtherNet:
                    return PLCConfigManager.EthernetMasterPLCConfigs.First(config => config.Key.Id == manufacture).Value.ToDictionary(plc => plc.ID, plc => plc.Name);
                default:
                    // Any enum value other than Serial and EtherNet ends up here; the message
                    // carries the enum type name and the value.
                    throw new InvalidCastException("unknown type:" + deviceType.GetType() + "." + deviceType);
            }
        }

        public string GetDeviceNameByDeviceId(int deviceId)
        {
            // The full map is rebuilt on every call. This throws FsDuplicateDriverException when
            // IDs collide, even if the requested ID is not one of them.
            var deviceMap = GetAllHmiDevices();

            // An unknown ID gives an empty string rather than an exception.
            if (!deviceMap.Any(t => t.Key == deviceId))
                return string.Empty;

            return deviceMap.First(t => t.Key == deviceId).Value;
        }

        public bool IsDeviceGimped(int hmiId)
        {
            // GetConfig throws HmiNotConfiguratedException when the HMI is not configured, so this
            // never returns false for an unknown ID.
            return this.HmiProvider.GetConfig(hmiId).IsGimped;
        }

        /// <summary>
        /// Merges serial masters first, then Ethernet masters, across all manufacturers into one
        /// ID-to-name map. An ID must therefore be unique across both kinds.
        /// </summary>
        private IDictionary<int, string> GetAllHmiDevices()
        {
            string driverNameOrigin, driverNameDuplicate;
            var allHmiDeviceDict = new Dictionary<int, string>();
            foreach (var configCollection in PLCConfigManager.SerialMasterPLCConfigs.Values)
            {
                foreach (var config in configCollection)
                {
                    // The name is taken before the check so that the exception can report both
                    // drivers.
                    driverNameDuplicate = config.Name;
                    //找到Key重复的
                    if (allHmiDeviceDict.ContainsKey(config.ID))
                    {
                        //驱动名
                        allHmiDeviceDict.TryGetValue(config.ID, out driverNameOrigin);

                        // Example: a serial driver "A" with ID 5, then another with ID 5 named
                        // "B", gives OriginalDriver "A" and DuplicateDriver "B", and no map is
                        // returned.
                        throw new Torvoto.FsDataException.FsDuplicateDriverException()
                        {
                            OriginalDriver = driverNameOrigin,
                            DuplicateDriver = driverNameDuplicate
                        };
                    }

                    allHmiDeviceDict.Add(config.ID, config.Name);
                }
            }

            // The map already holds the serial IDs here, so an Ethernet driver that reuses a
            // serial ID also throws, and the serial name is reported as the original.
            foreach (var configCollection in PLCConfigManager.EthernetMasterPLCConfigs.Values)
            {
                foreach (var config in configCollection)
                {
                    driverNameDuplicate = config.Name;
                    //找到Key重复的
                    if (allHmiDeviceDict.ContainsKey(config.ID))
                    {
                        //驱动名
                        allHmiDeviceDict.TryGetValue(config.ID, out driverNameOrigin);

                        throw new Torvoto.FsDataException.FsDuplicateDriverException()
                        {
                            OriginalDriver = driverNameOrigin,
                            DuplicateDriver = driverNameDuplicate
                        };
                    }

                    allHmiDeviceDict.Add(config.ID, config.Name);
                }
            }
            return allHmiDeviceDict;
        }

        /// <summary>
        /// 根据设备的种类返回所有的设备制造商id和名字的字典。
        /// </summary>
        /// <param name="deviceType">设备的种类.</param>
        /// <returns>包含设备制造商id和名字的字典.</returns>
        public IDictionary<string, string> GetManufacturers(HmiDeviceType deviceType)
        {
            switch (deviceType)
            {
                case HmiDeviceType.Serial:
                    // ToDictionary throws ArgumentException if two manufacturers in the category
                    // share an Id.
                    return ManufacturerCategory.SerialCategory.ToDictionary(serial => serial.Id, serial => serial.Name);
                case HmiDeviceType.EtherNet:
                    return ManufacturerCategory.EthernetCategory.ToDictionary(serial => serial.Id, serial => serial.Name);
                default:
                    throw new InvalidCastException("unknown type:" + deviceType.GetType() + "." + deviceType);
            }
        }

        /// <summary>
        /// Each service instance creates its own provider when it is constructed. The provider
        /// holds no state of its own; it reads the shared HMIConfigCollection.
        /// </summary>
        public IHmiConfigurationProvider HmiProvider { get; } = new HmiConfigurationProvider();
    }

    /// <summary>
    /// Reads HMI configurations from HMIConfigCollection.Instance, and lets callers choose between
    /// a null result and an exception when a lookup misses.
    /// </summary>
    internal class HmiConfigurationProvider : IHmiConfigurationProvider
    {

        public IEnumerable<IHmiConfiguration> GetConfigs()
        {
            return HMIConfigCollection.Instance;
        }

        public IHmiConfiguration TryGetConfig(int hmiId)
        {
            var config = HMIConfigCollection.Instance.GetHmiConfig(hmiId);

            // If the configured collection has no entry, this falls back to
            // HMIConfigCollection.TorvotoHMIConfigs. It returns null only when neither source has
            // the ID.
            return config ?? HMIConfigCollection.TorvotoHMIConfigs.FirstOrDefault(p => p.ID == hmiId);
        }

        public IHmiConfiguration GetConfig(int hmiId)
        {
            // Unlike TryGetConfig, this does not consult TorvotoHMIConfigs.
            var config = HMIConfigCollection.Instance.GetHmiConfig(hmiId);
            if (config == null)
            {
                throw new HmiNotConfiguratedException("The hmi is not configurated. The id is " + hmiId + ".");
            }

            return config;
        }

        public IHmiConfiguration TryGetConfig(string hmiName, StringComparison stringComparison = StringComparison.Ordinal)
        {
            // The name lookup has no TorvotoHMIConfigs fallback. The comparison defaults to
            // Ordinal, so names are matched case-sensitively unless the caller passes another
            // mode.
            return HMIConfigCollection.Instance.GetHmiConfig(hmiName,stringComparison);
        }

        public IHmiConfiguration GetConfig(string hmiName, StringComparison stringComparison = StringComparison.Ordinal)
        {
            var config = HMIConfigCollection.Instance.GetHmiConfig(hmiName,stringComparison);
            if (config == null)
            {
                throw new HmiNotConfiguratedException("The hmi is not configurated. The name is " + hmiName + ".");
            }

            return config;
        }
    }
}
