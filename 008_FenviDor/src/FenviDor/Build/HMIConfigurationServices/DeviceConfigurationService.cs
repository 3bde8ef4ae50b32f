/*
 * Builds a keyed collection of every device configured in an HMI project model, plus two tables
 * that give device GUIDs numeric port ids and remote ids. The devices are the local device, serial
 * ports, Ethernet HMIs, Ethernet PLCs, Internet PLCs, Ethernet services and a recipe device.
 * LoadModel must run first: it sets Model, then rebuilds the collection and both tables from it.
 * The PLC-id, shift-address and base-address queries first confirm the device is in the collection
 * and has a PLC configuration. They then read settings from whichever of the serial, Internet PLC
 * or Ethernet PLC lists holds that device id. Check hands the model to a DeviceChecker together
 * with a callback that resolves a PLC's serial work mode.
 */
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Device;
using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI;
using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC;
using FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;
using FenviDor.Hmi.Models.Device.EthernetService;
using FenviDor.Hmi.Models.Device.Service;
using FenviDor.Hmi.Rule;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Locating;
using Torvoto.Annotations;
using Torvoto.Collection;
using Torvoto.Services;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FenviDor.Build.HMIConfigurationServices
{
    /// <summary>
    /// Read-only device service whose collection, local device and id tables are all replaced on
    /// each LoadModel call.
    /// </summary>
    internal class DeviceConfigurationService : ModelContainer, IReadonlyDeviceService
    {
        /// <summary>
        /// Held as object and cast back to IDeviceConfigurationService at every use; the
        /// constructor only assigns an IDeviceConfigurationService here, so those casts succeed.
        /// </summary>
        private readonly object deviceConfigurationService;
        /// <summary>
        /// Held as object and cast back to IStringParser when the local and recipe devices are
        /// built.
        /// </summary>
        private readonly object stringParser;
        /// <summary>
        /// Port ids by device: serial ports use their own PortID, while Internet PLC and Ethernet
        /// service devices get sequential numbers starting at 0x1000.
        /// </summary>
        private readonly Dictionary<Guid, ushort> devicePortIdDict;
        /// <summary>
        /// Remote ids by device: the project's own device is 0, followed by Ethernet HMIs and then
        /// Ethernet PLCs in list order.
        /// </summary>
        private readonly Dictionary<Guid, ushort> deviceRemoteIdDict;
        private KeyBasedCollection<Guid, IDevice> deviceCollection;
        /// <summary>
        /// Kept apart from the collection so GetLocalDevice and RefreshReverseColor reach it
        /// without a search; it stays null until LoadModel runs.
        /// </summary>
        private object localDevice;

        #region properties

        /// <summary>
        /// Gets the model.
        /// </summary>
        /// <value>The model.</value>
        public HMIProjectModel Model { get; private set; }

        /// <summary>
        /// Gets the devices.
        /// </summary>
        /// <value>The devices.</value>
        public IKeyBasedReadonlyCollection<Guid, IDevice> Devices { get { return this.deviceCollection; } }

        #region IModelContainer
        /// <summary>
        /// Both dictionaries are created once here and only cleared and refilled later, so the
        /// readonly references stay the same across reloads.
        /// </summary>
        public DeviceConfigurationService([NotNull]IDeviceConfigurationService deviceConfigurationService, [NotNull]IStringParser stringParser)
        {
            if (deviceConfigurationService == null)
            {
                throw new ArgumentNullException("deviceConfigurationService");
            }

            if (stringParser == null)
            {
                throw new ArgumentNullException("stringParser");
            }

            this.deviceConfigurationService = deviceConfigurationService;
            this.stringParser = stringParser;

            devicePortIdDict = new Dictionary<Guid, ushort>();
            deviceRemoteIdDict = new Dictionary<Guid, ushort>();
        }

        #endregion IModelContainer

        #endregion properties

        public ILocalDevice GetLocalDevice()
        {
            // Returns null before LoadModel has been called.
            return (ILocalDevice)localDevice;
        }

        /// <summary>
        /// Gets the port id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns>If the target is a serial port, it returns non-zero value.</returns>
        public ushort GetPortId(Guid id)
        {
            // The dictionary indexer throws KeyNotFoundException for devices that have no port
            // entry, such as the local device, Ethernet HMIs, Ethernet PLCs and the recipe device.
            FenviDor.Hmi.IdentifierConstraint.Device.CheckIdArgument(id, "deviceId");

            return devicePortIdDict[id];
        }

        /// <summary>
        /// Gets the remote id.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public ushort GetRemoteId(Guid id)
        {
            FenviDor.Hmi.IdentifierConstraint.Device.CheckIdArgument(id, "deviceId");

            // Only the project's own device id, Ethernet HMIs and Ethernet PLCs have entries; any
            // other id makes the indexer throw KeyNotFoundException.
            return deviceRemoteIdDict[id];
        }

        /// <summary>
        /// Checks the specified context.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <param name="location">The location.</param>
        public void Check(IRuleContext context, Location location)
        {
            // A new checker is built on the current Model at each call, and GetCommunicationType
            // is passed in as a delegate for resolving serial work modes.
            new DeviceChecker(Model).Check(context, location, GetCommunicationType);
        }

        /// <summary>
        /// Loads the specified device model.
        /// </summary>
        /// <param name="deviceModel">The device model.</param>
        /// <param name="formulaService">The formula service.</param>
        /// <exception cref="System.ArgumentNullException">'deviceModel' or 'formulaService' is null.</exception>
        public void LoadModel([NotNull] HMIProjectModel deviceModel, [NotNull] FenviDor.Hmi.FormulaLibrary.IReadonlyFormulaService formulaService)
        {
            if (deviceModel == null)
            {
                throw new ArgumentNullException("deviceModel");
            }

            if (formulaService == null)
            {
                throw new ArgumentNullException("formulaService");
            }

            // Model must be set before the three refresh steps, because each of them reads from
            // it.
            Model = deviceModel;

            // The dictionaries call Add, which throws ArgumentException on a repeated DeviceId. In
            // that case the collection has already been replaced while a table is left
            // part-filled.
            RefreshDeviceCollection(formulaService);
            RefreshPortIdDict();
            RefreshRemoteIdDict();
        }

        /// <summary>
        /// Refreshes the device collection.
        /// </summary>
        /// <param name="formulaService">The formula service.</param>
        private void RefreshDeviceCollection(IReadonlyFormulaService formulaService)
        {
            // Replaces the old collection, keys it by IDevice.Id, validates ids with
            // CheckIdArgument and supplies the message used when a key is not found.
            this.deviceCollection = new KeyBasedCollection<Guid, IDevice>(x => x.Id, FenviDor.Hmi.IdentifierConstraint.Device.CheckIdArgument, id => "The device:" + id.ToString() + " is not found.");

            // The local device is created and added first, and is also kept in localDevice for
            // direct access.
            localDevice = new LocalDevice(Model, (IDeviceConfigurationService)deviceConfigurationService, (IStringParser)stringParser);
            deviceCollection.Add((IDevice)localDevice);

            // One SerialDevice is added per used port, in the same order RefreshPortIdDict walks
            // them.
            foreach (PortModel port in Model.LocalConnectionInfo.UsedPorts)
            {
                deviceCollection.Add(new SerialDevice(port, (IDeviceConfigurationService)deviceConfigurationService));
            }

            ///Ethernet devices
            foreach (EthernetHMIModel ethernetModel in Model.EthernetConnectionInfo.EthernetHMIInfos)
            {
                deviceCollection.Add(new EthernetHmiDevice(ethernetModel, (IDeviceConfigurationService)deviceConfigurationService));
            }

            foreach (EthernetPLCModel ethernetModel in Model.EthernetConnectionInfo.EthernetPLCInfos)
            {
                deviceCollection.Add(new EthernetPlcDevice(ethernetModel, (IDeviceConfigurationService)deviceConfigurationService));
            }

            foreach (InternetPLCModel model in Model.EthernetConnectionInfo.InternetPLCInfos)
            {
                deviceCollection.Add(new InternetPlcDevice(model, (IDeviceConfigurationService)deviceConfigurationService));
            }

            foreach (EthernetServiceModel model in Model.ServiceInfo.EthernetServiceInfos)
            {
                deviceCollection.Add(new EthernetServiceDevice(model, (IDeviceConfigurationService)deviceConfigurationService));
            }

            // The recipe device is added last and is built from the formula service rather than
            // from Model.
            deviceCollection.Add(new RecipeDevice(formulaService, (IStringParser)stringParser));
        }

        /// <summary>
        /// Refreshes the port id dict.
        /// </summary>
        private void RefreshPortIdDict()
        {
            // Cleared first so that a second LoadModel does not add onto entries from the earlier
            // load.
            devicePortIdDict.Clear();
            foreach (PortModel port in Model.LocalConnectionInfo.UsedPorts)
            {
                devicePortIdDict.Add(port.DeviceId, (ushort)port.PortID);
            }

            // One counter is shared by both loops, so the two groups never clash. For example, two
            // Internet PLCs and one Ethernet service get 0x1000, 0x1001 and 0x1002.
            ushort i = 0x1000;
            foreach (InternetPLCModel model in Model.EthernetConnectionInfo.InternetPLCInfos)
            {
                devicePortIdDict.Add(model.DeviceId, i);
                i++;
            }

            foreach (EthernetServiceModel model in Model.ServiceInfo.EthernetServiceInfos)
            {
                devicePortIdDict.Add(model.DeviceId, i);
                i++;
            }
        }

        /// <summary>
        /// Refreshes the remote id dict.
        /// </summary>
        private void RefreshRemoteIdDict()
        {
            deviceRemoteIdDict.Clear();
            // The project's own device takes 0. For example, one Ethernet HMI and two Ethernet
            // PLCs then get 1, 2 and 3.
            ushort i = 0;
            deviceRemoteIdDict.Add(Model.DeviceId, i);
            i++;

            foreach (EthernetHMIModel ethernetModel in Model.EthernetConnectionInfo.EthernetHMIInfos)
            {
                deviceRemoteIdDict.Add(ethernetModel.DeviceId, i);
                i++;
            }

            foreach (EthernetPLCModel ethernetModel in Model.EthernetConnectionInfo.EthernetPLCInfos)
            {
                deviceRemoteIdDict.Add(ethernetModel.DeviceId, i);
                i++;
            }
        }

        /// <summary>
        /// Gets the id of the plc.
        /// </summary>
        /// <param name="id">The id.</param>
        /// <returns></returns>
        public int? GetPLCIdByDeviceId(Guid id)
        {
            // A linear search of the collection. The result is null when no device matches or when
            // the device's configuration is not an IPlcConfiguration.
            IDevice device = Devices.FirstOrDefault(t => t.Id == id);

            return (device?.GetConfiguration() as IPlcConfiguration)?.Id;
        }

        /// <summary>
        /// Determines whether [has shift address] [the specified identifier].
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public bool HasShiftAddress(Guid id)
        {
            // Unknown ids and devices without a PLC configuration both return false before the
            // connection lists are searched.
            if (Devices.FirstOrDefault(t => t.Id == id) == null)
            {
                return false;
            }

            int? plcId = GetPLCIdByDeviceId(id);
            if (!plcId.HasValue)
            {
                return false;
            }

            #region serial

            // All three lists are searched, and a flag set in any one of them makes the result
            // true.
            PortModel port = Model.LocalConnectionInfo.UsedPorts.FirstOrDefault(t => t.DeviceId == id);
            bool hasPortShift = port == null ? false : port.HasShiftStartAddress;

            #endregion serial

            #region ethernet

            InternetPLCModel internetInfo
                = Model.EthernetConnectionInfo.InternetPLCInfos.FirstOrDefault(t => t.DeviceId == id);
            bool hasInternetShift
                = internetInfo == null ? false : internetInfo.AdvanceSetting.HasShiftStartAddress;

            EthernetPLCModel ethernetInfo
                = Model.EthernetConnectionInfo.EthernetPLCInfos.FirstOrDefault(t => t.DeviceId == id);
            bool hasEthernetShift
                = ethernetInfo == null ? false : ethernetInfo.AdvanceSetting.HasShiftStartAddress;

            return hasPortShift || hasInternetShift || hasEthernetShift;

            #endregion ethernet
        }

        /// <summary>
        /// Gets the start address of the base address area by device id.
        /// </summary>
        /// <param name="id">The identifier.</param>
        /// <returns></returns>
        public int GetBaseAddressByDeviceId(Guid id)
        {
            // Unknown ids and non-PLC devices both yield 0.
            if (Devices.FirstOrDefault(t => t.Id == id) == null)
            {
                return 0;
            }

            int? plcId = GetPLCIdByDeviceId(id);
            if (!plcId.HasValue)
            {
                return 0;
            }

            #region serial

            PortModel port = Model.LocalConnectionInfo.UsedPorts.FirstOrDefault(t => t.DeviceId == id);
            int portBaseAddress = port == null ? 0 : port.BaseAddressNo;

            #endregion serial

            #region ethernet

            InternetPLCModel internetInfo
                = Model.EthernetConnectionInfo.InternetPLCInfos.FirstOrDefault(t => t.DeviceId == id);
            int internetBaseAddress = internetInfo == null ? 0 : internetInfo.AdvanceSetting.BaseAddressNo;

            EthernetPLCModel ethernetInfo
                = Model.EthernetConnectionInfo.EthernetPLCInfos.FirstOrDefault(t => t.DeviceId == id);
            int ethernetBaseAddress = ethernetInfo == null ? 0 : ethernetInfo.AdvanceSetting.BaseAddressNo;

            #endregion ethernet

            // A list that lacks the id adds 0. For example, a serial device with BaseAddressNo 100
            // that is in no Ethernet list gives 100 + 0 + 0 = 100.
            return portBaseAddress + internetBaseAddress + ethernetBaseAddress;
        }

        /// <summary>
        /// Returns false for every id.
        /// </summary>
        public bool IsStructTagDevice(Guid deviceId)
        {
            return false;
        }

        /// <summary>
        /// Refreshes the reverse color.
        /// </summary>
        /// <param name="isReverseColor">if set to <c>true</c> [is reverse color].</param>
        public void RefreshReverseColor(bool isReverseColor)
        {
            ((ILocalDevice)localDevice).RefreshReverseColor(isReverseColor);
        }

        /// <summary>
        /// Master mode flattens the grouped master configs with SelectMany, while slave mode
        /// searches the flat slave list. Both take the first config whose ID equals plcId.
        /// </summary>
        private CommunicationType GetCommunicationType(ModeType mode, int plcId)
        {
            if (mode == ModeType.Master)
            {
                // When no config matches, the null-conditional chain falls back to
                // default(CommunicationType).
                return PLCConfigManager.SerialMasterPLCConfigs.Values.SelectMany(t => t).FirstOrDefault(t => t.ID == plcId)?.SerialSetting.WorkMode ?? default(CommunicationType);
            }
            else
            {
                return PLCConfigManager.SerialSlavePLCConfigs.FirstOrDefault(t => t.ID == plcId)?.SerialSetting.WorkMode ?? default(CommunicationType);
            }
        }
    }
}
