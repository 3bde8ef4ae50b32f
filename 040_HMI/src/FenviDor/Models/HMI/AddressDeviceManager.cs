/*
 * Builds the list of addressable devices for the current HMI project: the HMI's own register
 * device, serial port masters, Ethernet HMIs, Ethernet PLCs and Internet PLCs, plus a recipe
 * device built from the project's formulas, each carrying the register ranges from its driver
 * configuration. Once a project's HMI info is available, device entries are kept in a cache keyed
 * by device id and rebuilt per category only when its flag in dirtyBits is set. Weak project load
 * and close events attach and detach a ChildChanged handler that maps each model change to a
 * category by walking up to the nearest stored ancestor object. Register lookups by device,
 * register id and width go through the device list, and non-recipe results are memoized in a
 * static string-keyed table until ClearRegisterCache is called. A static constructor indexes
 * driver configurations and throws on duplicate driver ids before the type can be used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Torvoto;
using Torvoto.FsDataException;
using Torvoto.Obdetor.Commons.Collections;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.HMI.Formula;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Model;
using FenviDor.Project;
using ICSharpCode.Core;

namespace FenviDor.Models.HMI {
    /// <summary>
    /// Address device manager.
    /// </summary>
    public class AddressDeviceManager : IAddressDeviceManager, IWeakEventListener {
        /// <summary>
        /// Store the device ID and cooresponding device object
        /// </summary>
        private readonly Dictionary<Guid, AddressDeviceInfo> deviceCache = new Dictionary<Guid, AddressDeviceInfo>();

        /// <summary>
        /// Store the device type and device ID
        /// </summary>
        private readonly Dictionary<DeviceTypes, List<Guid>> deviceTypeMap = new Dictionary<DeviceTypes, List<Guid>>();

        /// <summary>
        /// Store the ancestors that the dependent member define, if one of the elements be changed,then it makes its cache be in the dirty.
        /// </summary>
        private readonly object[] barrierAncestors = new object[7];

        /// <summary>
        /// Indicates whether the cache should be rebuild
        /// </summary>
        private DeviceTypes dirtyBits = DeviceTypes.Host | DeviceTypes.Local | DeviceTypes.EthernetHmi | DeviceTypes.EthernetPlc | DeviceTypes.InternetPlc;

        /// <summary>
        /// The hmi information the cache is built from
        /// </summary>
        private HMIProjectInfo hmiInfo;

        /// <summary>
        /// Constructor
        /// </summary>
        public AddressDeviceManager() {
            // Initialize must run first: it creates the five id lists in deviceTypeMap, and
            // EnsureCacheConsistency indexes each of those keys directly, so a missing key would
            // throw KeyNotFoundException on the first rebuild.
            this.Initialize();
            // The weak event managers deliver project load and close notifications to
            // ReceiveWeakEvent; weak registration lets the event source hold this listener without
            // keeping it alive.
            ProjectLoadedWeakEventManager.AddListener(this);
            ProjectClosedWeakEventManager.AddListener(this);
        }

        /// <summary>
        /// Explicit interface implementation that forwards to the public GetAddressDeviceInfo, so
        /// both call paths share the recipe and cached lookup logic.
        /// </summary>
        AddressDeviceInfo IAddressDeviceManager.GetAddressDeviceInfo(Guid deviceId) {
            return GetAddressDeviceInfo(deviceId);
        }

        /// <summary>
        /// Receives events
        /// </summary>
        /// <param name="managerType">the manager type</param>
        /// <param name="sender">the sender</param>
        /// <param name="e">the event params</param>
        /// <returns>a bool value indicates the event should be routed to the next listener or not</returns>
        public bool ReceiveWeakEvent(Type managerType, object sender, EventArgs e) {
            // On load, the handler is hooked to the new project's HMIInfo so edits inside it can
            // mark cache categories dirty; the cache itself is not built here but on the next
            // GetAddressDevices call.
            if (managerType == typeof(ProjectLoadedWeakEventManager)) {
                ((FsProjectEventArgs)e).Project.HMIInfo.ChildChanged += this.OnHmiInfoChildChanged;
                return true;
            }

            // Close undoes the load: it detaches the handler from the closing project's HMIInfo
            // and returns the manager to an empty, fully dirty cache for whichever project comes
            // next.
            if (managerType == typeof(ProjectClosedWeakEventManager)) {
                ((FsProjectEventArgs)e).Project.HMIInfo.ChildChanged -= this.OnHmiInfoChildChanged;

                this.deviceCache.Clear();
                // The id lists are cleared in place rather than removed, keeping all five
                // deviceTypeMap keys that EnsureCacheConsistency indexes.
                this.deviceTypeMap.Values.ForEach(delegate(List<Guid> x) {
                    x.Clear();
                    return;
                });
                this.barrierAncestors.Initialize();
                // With hmiInfo null, the next GetAddressDevices call binds to whatever project is
                // then current and refills the ancestor slots.
                this.hmiInfo = null;
                // All five flags are set again so the first EnsureCacheConsistency after rebinding
                // rebuilds every category.
                this.dirtyBits = DeviceTypes.Host | DeviceTypes.Local | DeviceTypes.EthernetHmi | DeviceTypes.EthernetPlc | DeviceTypes.InternetPlc;
                return true;
            }

            // Events from any other manager are reported as not handled.
            return false;
        }

        /// <summary>
        /// Initializes the component
        /// </summary>
        private void Initialize() {
            // One id list per cache category; the keys mirror the five flags that dirtyBits can
            // hold, and each list records which deviceCache keys that category owns.
            deviceTypeMap.Add(DeviceTypes.Host, new List<Guid>());
            deviceTypeMap.Add(DeviceTypes.Local, new List<Guid>());
            deviceTypeMap.Add(DeviceTypes.EthernetHmi, new List<Guid>());
            deviceTypeMap.Add(DeviceTypes.EthernetPlc, new List<Guid>());
            deviceTypeMap.Add(DeviceTypes.InternetPlc, new List<Guid>());
        }

        /// <summary>
        /// Initializes the device's cache
        /// </summary>
        /// <param name="hmiInfo">hmi information</param>
        private void InitializeCache(HMIProjectInfo hmiInfo)
        {
            // The method only records references; the device entries themselves are filled later
            // by EnsureCacheConsistency.
            lock (this.deviceCache)
            {
                // The slots hold the exact object references that OnHmiInfoChildChanged compares
                // against: slots 0 to 3 are the four device collections, 4 and 5 their parent
                // connection objects, and 6 the HMI info root, so a change is attributed to the
                // closest one on its parent chain.
                this.barrierAncestors[0] = hmiInfo.LocalConnectionInfo.MasterPortInfos;
                this.barrierAncestors[1] = hmiInfo.EthernetConnectionInfo.EthernetHMIInfos;
                this.barrierAncestors[2] = hmiInfo.EthernetConnectionInfo.EthernetPLCInfos;
                this.barrierAncestors[3] = hmiInfo.EthernetConnectionInfo.InternetPLCInfos;
                // Slots 4 and 5 match no branch in OnHmiInfoChildChanged; they stop the upward
                // walk in MatchAncestor, so a change on a connection object itself, not inside one
                // of its device collections, is not attributed to slot 6 and does not mark the
                // host device dirty.
                this.barrierAncestors[4] = hmiInfo.LocalConnectionInfo;
                this.barrierAncestors[5] = hmiInfo.EthernetConnectionInfo;
                this.barrierAncestors[6] = hmiInfo;
            }
        }

        /// <summary>
        /// Invokes while the childs be changed
        /// </summary>
        /// <param name="sender">Event sender</param>
        /// <param name="e">event params</param>
        private void OnHmiInfoChildChanged(object sender, Csla.Core.ChildChangedEventArgs e)
        {
            // MatchAncestor tests the changed object and then each parent in turn against the
            // slots. Example: a property edit on one entry of EthernetPLCInfos climbs from the
            // entry to the collection, which is slot 2, so only the Ethernet PLC category is
            // rebuilt later. Once the slots are filled, a null result leaves dirtyBits unchanged;
            // before InitializeCache they are all null, so a null result equals slot 0 and marks
            // Local, which is already dirty at that point.
            var actor = MatchAncestor(e.ChildObject, barrierAncestors);
            // Both sides are typed object, so these comparisons are by reference.
            if (actor == this.barrierAncestors[0])
            {
                MarkCacheDirty(DeviceTypes.Local);
            }
            else if (actor == this.barrierAncestors[1])
            {
                MarkCacheDirty(DeviceTypes.EthernetHmi);
            }
            else if (actor == this.barrierAncestors[2])
            {
                MarkCacheDirty(DeviceTypes.EthernetPlc);
            }
            else if (actor == this.barrierAncestors[3])
            {
                MarkCacheDirty(DeviceTypes.InternetPlc);
            }
            else if (actor == this.barrierAncestors[6])
            {
                // Slot 6 is reached only when no closer slot matches, so edits elsewhere on the
                // HMI info, such as its own properties, rebuild just the host device.
                MarkCacheDirty(DeviceTypes.Host);
            } 
        }

        /// <summary>
        /// Marks the device's cache as dirty by the device type
        /// </summary>
        /// <param name="dtype">device type</param>
        private void MarkCacheDirty(DeviceTypes dtype)
        {
            // Flags are single bits, so OR-ing only adds the category; e.g. with dirtyBits 0,
            // marking Local (2) and then EthernetPlc (8) gives 10.
            this.dirtyBits |= dtype;            
        }

        /// <summary>
        /// Marks the device's cache as clean by the device type
        /// </summary>
        /// <param name="dtype">device type</param>
        private void MarkCacheClean(DeviceTypes dtype)
        {
            // AND with the complement removes one bit and keeps the rest; e.g. all five set (31)
            // minus Local (2) leaves 29.
            this.dirtyBits &= ~dtype;
        }

        /// <summary>
        /// Gets if hmi information is ready by now then returns the cache, else get the device information on the fly.
        /// </summary>
        /// <returns>the address devices</returns>
        private IList<AddressDeviceInfo> GetAddressDevices() {
            // The cache is only adopted once the current project has loaded its HMI info; until
            // then every call rebuilds the list through GetAddressDevicesPlain. Once hmiInfo is
            // set it stays bound to that project until the closed event clears it.
            if (this.hmiInfo == null && FsProjectService.CurrentProject != null && FsProjectService.CurrentProject.HMIInfo != null) {
                // InitializeCache follows immediately so the ancestor slots refer to this same
                // HMIInfo before any rebuild reads it.
                this.hmiInfo = FsProjectService.CurrentProject.HMIInfo;
                this.InitializeCache(this.hmiInfo);
            }

            if (this.hmiInfo == null) {
                // Reached when no project or no HMI info was current at binding time.
                return GetAddressDevicesPlain();
            }

            // Rebuilds any dirty categories before the cache is read, so the result reflects edits
            // reported since the last call.
            this.EnsureCacheConsistency();
            // ToArray hands out a new array, so callers holding the result are not affected by
            // later rebuilds that add or remove cache entries.
            return this.deviceCache.Values.ToArray();
        }

        /// <summary>
        /// Ensure all related data are updated
        /// </summary>
        private void EnsureCacheConsistency()
        {
            IList<Guid> l;
            // Each of the five blocks follows the same steps: drop the category's old ids from
            // deviceCache, empty its id list, rebuild from hmiInfo, record the new ids in both
            // maps, then clear the flag. The flag is cleared last, so if a builder throws, the
            // category stays dirty and is retried on the next call.
            if ((this.dirtyBits & DeviceTypes.Host) == DeviceTypes.Host)
            {
                l = deviceTypeMap[DeviceTypes.Host];
                foreach (var item in l)
                {
                    this.deviceCache.Remove(item);
                }

                l.Clear();

                // GetHostDevice throws DeviceConfigurationMissingException when no HMI config
                // matches hmiInfo.ID.
                var hostDevice = GetHostDevice(hmiInfo);
                l.Add(hostDevice.DeviceId);
                // Dictionary.Add throws ArgumentException if another category already cached the
                // same DeviceId; the host entry is keyed by hmiInfo.DeviceId.
                this.deviceCache.Add(hostDevice.DeviceId, hostDevice);

                this.MarkCacheClean(DeviceTypes.Host);
            }

            if ((this.dirtyBits & DeviceTypes.Local) == DeviceTypes.Local)
            {
                l = deviceTypeMap[DeviceTypes.Local];
                foreach (var item in l)
                {
                    this.deviceCache.Remove(item);
                }

                l.Clear();

                // Ids are added to the list before the cache, so if the cache Add throws on a
                // duplicate DeviceId the id is still listed and the next rebuild of this category
                // removes that key from deviceCache.
                foreach (var item in GetLocalDevices(hmiInfo))
                {
                    l.Add(item.DeviceId);
                    this.deviceCache.Add(item.DeviceId, item);
                }

                MarkCacheClean(DeviceTypes.Local);
            }

            if ((this.dirtyBits & DeviceTypes.EthernetHmi) == DeviceTypes.EthernetHmi)
            {
                l = deviceTypeMap[DeviceTypes.EthernetHmi];
                foreach (var item in l)
                {
                    this.deviceCache.Remove(item);
                }

                l.Clear();

                // An HMIID missing from hmiIdNameDictionary or HMIConfigCollection makes
                // GetEthernetHmiDevices throw, which ends this rebuild with the Ethernet HMI flag
                // still set.
                foreach (var item in GetEthernetHmiDevices(hmiInfo))
                {
                    l.Add(item.DeviceId);
                    this.deviceCache.Add(item.DeviceId, item);
                }

                MarkCacheClean(DeviceTypes.EthernetHmi);
            }

            if ((this.dirtyBits & DeviceTypes.EthernetPlc) == DeviceTypes.EthernetPlc)
            {
                l = deviceTypeMap[DeviceTypes.EthernetPlc];
                foreach (var item in l)
                {
                    this.deviceCache.Remove(item);
                }

                l.Clear();

                foreach (var item in GetEthernetPlcDevices(hmiInfo))
                {
                    l.Add(item.DeviceId);
                    this.deviceCache.Add(item.DeviceId, item);
                }

                MarkCacheClean(DeviceTypes.EthernetPlc);
            }

            if ((this.dirtyBits & DeviceTypes.InternetPlc) == DeviceTypes.InternetPlc)
            {
                l = deviceTypeMap[DeviceTypes.InternetPlc];
                foreach (var item in l)
                {
                    this.deviceCache.Remove(item);
                }

                l.Clear();

                // An Internet PLC whose non-null PLCID has no entry in
                // EthernetPLCConfigsDictionary makes the indexer in GetInternetPlcDevices throw
                // KeyNotFoundException.
                foreach (var item in GetInternetPlcDevices(hmiInfo))
                {
                    l.Add(item.DeviceId);
                    this.deviceCache.Add(item.DeviceId, item);
                }

                MarkCacheClean(DeviceTypes.InternetPlc);
            }
        }

        /// <summary>
        /// Gets the device that the host device occupied.
        /// </summary>
        /// <param name="hmiInfo">hmi information</param>
        /// <returns>a device the host</returns>
        private AddressDeviceInfo GetHostDevice(HMIProjectInfo hmiInfo)
        {
            // The host entry reuses the HMI's own DeviceId as its key and is flagged
            // IsLocalDevice, which is what GetLocalDeviceInfo searches for.
            AddressDeviceInfo rtn = new AddressDeviceInfo();
            rtn.DeviceId = hmiInfo.DeviceId;
            rtn.Name = StringParser.Parse("${res:LOCAL:[本地寄存器]}");
            rtn.DeviceType = DeviceType.Local;
            rtn.IsLocalDevice = true;

            foreach (var item in GetHmiConfigOrThrow(hmiInfo.ID).Registers)
            {
                rtn.Registers.Add(item);
            }

            return rtn;
        }

        /// <summary>
        /// Gets the HMI config with the given ID. The standard config collection is tried first;
        /// the vendor list is consulted only when it is non-empty and the first lookup found
        /// nothing. Throws DeviceConfigurationMissingException when neither has it.
        /// </summary>
        private static HMIConfig GetHmiConfigOrThrow(int id)
        {
            var hmiConfig = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == id);
            if (hmiConfig == null && HMIConfigCollection.TorvotoHMIConfigs != null && HMIConfigCollection.TorvotoHMIConfigs.Count > 0)
            {
                hmiConfig = HMIConfigCollection.TorvotoHMIConfigs.FirstOrDefault(t => t.ID == id);
            }

            if (hmiConfig == null)
            {
                throw new DeviceConfigurationMissingException(StringParser.Parse("${res:SoftwareUnsupportHmiException}"));
            }

            return hmiConfig;
        }

        /// <summary>
        /// Gets the devices that the local devices occupied.
        /// </summary>
        /// <param name="hmiInfo">hmi information</param>
        /// <returns>a list of local device</returns>
        private IList<AddressDeviceInfo> GetLocalDevices(HMIProjectInfo hmiInfo)
        {
            IList<AddressDeviceInfo> rtn = new List<AddressDeviceInfo>();
            // Each serial port master becomes one COM device. The name joins alias, the localized
            // local label, port and PLC name; e.g. alias A, port COM1 and PLC name X give "A:[" +
            // label + "COM1:X]", with no separator between the label and the port name.
            foreach (var item in hmiInfo.LocalConnectionInfo.MasterPortInfos)
            {
                AddressDeviceInfo dev = new AddressDeviceInfo();
                dev.DeviceId = item.DeviceId;
                dev.Name = item.DeviceAlias + ":[" + StringParser.Parse("${res:本地}")
                            + item.PortName + ":" + item.PLCName
                            + "]";
                dev.DeviceType = DeviceType.COM;
                dev.DefaultStation = item.DefaultStation;
                dev.UseAddressStation = item.UseAddressStation;
                dev.AddressStation = item.AddressStation;
                // A null PLCID is looked up as -1. When no serial config is found the device is
                // still added, but with no registers and with MinStation and MaxStation not set
                // here.
                var plc = GetSerialPLCConfig(item.PLCID);
                if (plc != null)
                {
                    dev.MinStation = plc.MinStation;
                    dev.MaxStation = plc.MaxStation;
                    foreach (var register in plc.Registers)
                    {
                        dev.Registers.Add(register);
                    }
                }

                rtn.Add(dev);
            }

            return rtn;
        }

        /// <summary>
        /// Gets the local ethernet devices
        /// </summary>
        /// <param name="hmiInfo">hmi information</param>
        /// <returns>a list of local ethernet devices</returns>
        private IList<AddressDeviceInfo> GetEthernetHmiDevices(HMIProjectInfo hmiInfo)
        {
            IList<AddressDeviceInfo> rtn = new List<AddressDeviceInfo>();
            foreach (var item in hmiInfo.EthernetConnectionInfo.EthernetHMIInfos)
            {
                AddressDeviceInfo dev = new AddressDeviceInfo();
                dev.DeviceId = item.DeviceId;
                // hmiIdNameDictionary is filled once from HMIConfigCollection.Instance when the
                // type initializes, so an HMIID absent from it throws KeyNotFoundException here.
                dev.Name = item.DeviceAlias + ":[" + StringParser.Parse("${res:远程HMI}") + ":" + hmiIdNameDictionary[item.HMIID]
                            + "]";
                dev.DeviceType = DeviceType.EthernetHMI;
                // FirstOrDefault returns null for an unknown HMIID, and reading Registers on that
                // null throws NullReferenceException.
                foreach (var register in HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == item.HMIID)
                        .Registers)
                {
                    dev.Registers.Add(register);
                }

                rtn.Add(dev);
            }

            return rtn;
        }

        /// <summary>
        /// Gets the ethernet PLC device.
        /// </summary>
        /// <param name="hmiInfo">hmi information</param>
        /// <returns>a list of ethernet plc device</returns>
        private IList<AddressDeviceInfo> GetEthernetPlcDevices(HMIProjectInfo hmiInfo)
        {
            IList<AddressDeviceInfo> rtn = new List<AddressDeviceInfo>();

            foreach (var item in hmiInfo.EthernetConnectionInfo.EthernetPLCInfos)
            {
                AddressDeviceInfo dev = new AddressDeviceInfo();
                dev.DeviceId = item.DeviceId;
                // Ethernet PLC entries take their name from the entry's COM port and PLC name, and
                // their station address from AddressOfStationNo rather than AddressStation.
                dev.Name = item.DeviceAlias + ":[" + StringParser.Parse("${res:远程PLC}") + ":" + item.COMPortName + ":"
                            + item.PLCName + "]";
                dev.DeviceType = DeviceType.EthernetPLC;
                dev.DefaultStation = item.DefaultStation;
                dev.UseAddressStation = item.UseAddressStation;
                dev.AddressStation = item.AddressOfStationNo;
                // The driver is looked up through GetSerialPLCConfig, the same serial
                // configuration source used for local port masters.
                var plc = GetSerialPLCConfig(item.PLCID);
                if (plc != null)
                {
                    dev.MinStation = plc.MinStation;
                    dev.MaxStation = plc.MaxStation;
                    foreach (var register in plc.Registers)
                    {
                        dev.Registers.Add(register);
                    }
                }

                rtn.Add(dev);
            }

            return rtn;
        }

        /// <summary>
        /// Gets the internet PLC device.
        /// </summary>
        /// <param name="hmiInfo">hmi information</param>
        /// <returns>a list of internet plc device</returns>
        private IList<AddressDeviceInfo> GetInternetPlcDevices(HMIProjectInfo hmiInfo)
        {
            IList<AddressDeviceInfo> rtn = new List<AddressDeviceInfo>();

            foreach (var item in hmiInfo.EthernetConnectionInfo.InternetPLCInfos)
            {
                AddressDeviceInfo dev = new AddressDeviceInfo();
                dev.DeviceId = item.DeviceId;
                // A null PLCID maps to key -1, which the static constructor adds last as an empty
                // EthernetPLCConfig, so such an entry gets that config's Name; a non-null id
                // missing from the dictionary throws KeyNotFoundException.
                dev.Name = item.DeviceAlias + ":[" + StringParser.Parse("${res:网络PLC}") + ":" + EthernetPLCConfigsDictionary[item.PLCID ?? -1].Name
                            + "]";
                dev.DeviceType = DeviceType.InternetPLC;
                dev.DefaultStation = item.DefaultStation;
                dev.UseAddressStation = item.UseAddressStation;
                dev.AddressStation = item.AddressOfStationNo;
                // Station limits and registers come from PLCConfigManager via
                // GetEthernetPLCConfig, not from the dictionary used for the name.
                var plc = GetEthernetPLCConfig(item.PLCID);
                if (plc != null)
                {
                    dev.MinStation = plc.MinStation;
                    dev.MaxStation = plc.MaxStation;
                    foreach (var register in plc.Registers)
                    {
                        dev.Registers.Add(register);
                    }
                }

                rtn.Add(dev);
            }

            return rtn;
        }

        /// <summary>
        /// Matches an ancestor
        /// </summary>
        /// <param name="obj">the child</param>
        /// <param name="ancestors">the ancestors</param>
        /// <returns>the ancestor</returns>
        public static object MatchAncestor(object obj, IList<object> ancestors)
        {
            // The walk starts with obj itself, so a changed object that is itself one of the slots
            // matches immediately.
            object rtn = obj;
            do
            {
                // x is typed object, so == compares references; an equal but distinct instance
                // does not match.
                var actor = ancestors.FirstOrDefault(x => rtn == x);
                if (actor != null)
                {
                    return actor;
                }

                // ModelHelper.GetParent supplies each next ancestor; the loop ends when it returns
                // null, and the method then returns null.
                rtn = ModelHelper.GetParent(rtn);
            } while (rtn != null);

            return null;
        }

        /// <summary>HMI ids and names.</summary>
        private static readonly Dictionary<int, string> hmiIdNameDictionary = HMIConfigCollection.Instance.ToDictionary(o => o.ID, o => o.Name);

        /// <summary>The Ethernet PLC config dictionary.</summary>
        private static readonly Dictionary<int, EthernetPLCConfig> EthernetPLCConfigsDictionary;

        /// <summary>
        /// Initializes static members of the <see cref="AddressDeviceManager" /> class.
        /// </summary>
        static AddressDeviceManager() {
            // The hmiIdNameDictionary field initializer has already run before this body, and its
            // ToDictionary throws on duplicate HMI ids. Serial masters go into a local dictionary
            // that serves only the duplicate check and is discarded.
            EthernetPLCConfigsDictionary = new Dictionary<int, EthernetPLCConfig>();
            Dictionary<int, SerialPLCConfig> SerialPLCConfigsDictionary = new Dictionary<int, SerialPLCConfig>();
            // EthernetMasterPLCConfigs is enumerated as key/value groups, and configs from all
            // groups share one id space, so the same ID in two groups counts as a duplicate.
            foreach (var kv in PLCConfigManager.EthernetMasterPLCConfigs) {
                foreach (var plcConfig in kv.Value) {
                    try {
                        EthernetPLCConfigsDictionary.Add(plcConfig.ID, plcConfig);
                    }
                    catch (Exception ex) {
                        // Add throws on a repeated ID; the catch reports the already-registered
                        // driver and the newcomer by name. Because this runs in a static
                        // constructor, the exception reaches callers wrapped in
                        // TypeInitializationException and the type stays unusable afterwards.
                        throw new FsDuplicateDriverException() {OriginalDriver = EthernetPLCConfigsDictionary[plcConfig.ID].Name, DuplicateDriver = plcConfig.Name};
                    }
                }
            }

            foreach (var kv in PLCConfigManager.SerialMasterPLCConfigs) {
                foreach (var plcConfig in kv.Value) {
                    try {
                        SerialPLCConfigsDictionary.Add(plcConfig.ID, plcConfig);
                    }
                    catch (Exception ex) {
                        throw new FsDuplicateDriverException() {OriginalDriver = SerialPLCConfigsDictionary[plcConfig.ID].Name, DuplicateDriver = plcConfig.Name};
                    }
                }
            }

            // Slave drivers, keyboards and printers are checked the same way, each kind in its own
            // id space, and nothing is kept from those checks.
            CheckDuplicateSlaveDriver(PLCConfigManager.SerialSlavePLCConfigs);
            CheckDuplicateSlaveDriver(PLCConfigManager.EthernetSlavePLCConfigs);
            CheckDuplicateKeyboardDriver(KeyboardConfigManager.KeyboardConfigs);
            CheckDuplicatePrinterDriver(PrinterConfigCollection.Instance);

            // Key -1 is added after the checks as the fallback for Internet PLC entries with a
            // null PLCID; an Ethernet master config with ID -1 would make this Add throw
            // ArgumentException.
            EthernetPLCConfigsDictionary.Add(-1, new EthernetPLCConfig());
        }

        /// <summary>
        /// Checks the duplicate printer driver.
        /// </summary>
        /// <param name="printerConfigs">The printer configs.</param>
        private static void CheckDuplicatePrinterDriver(IEnumerable<PrinterConfig> printerConfigs) {
            // The dictionary exists only to detect a repeated ID; the first config with an ID is
            // kept so its name can be reported alongside the duplicate.
            var dic = new Dictionary<int, PrinterConfig>();
            foreach (var plcConfig in printerConfigs) {
                try {
                    dic.Add(plcConfig.ID, plcConfig);
                }
                catch (Exception ex) {
                    throw new FsDuplicateDriverException() {OriginalDriver = dic[plcConfig.ID].Name, DuplicateDriver = plcConfig.Name};
                }
            }
        }

        /// <summary>
        /// Checks the duplicate keyboard driver.
        /// </summary>
        /// <param name="keyboardConfigs">The keyboard configs.</param>
        private static void CheckDuplicateKeyboardDriver(IEnumerable<KeyboardConfig> keyboardConfigs) {
            // Same duplicate check as for printers, applied to keyboard configurations.
            var dic = new Dictionary<int, KeyboardConfig>();
            foreach (var plcConfig in keyboardConfigs) {
                try {
                    dic.Add(plcConfig.ID, plcConfig);
                }
                catch (Exception ex) {
                    throw new FsDuplicateDriverException() {OriginalDriver = dic[plcConfig.ID].Name, DuplicateDriver = plcConfig.Name};
                }
            }
        }

        /// <summary>
        /// Checks the duplicate slave driver.
        /// </summary>
        /// <param name="plcConfigs">The PLC configs.</param>
        private static void CheckDuplicateSlaveDriver(IEnumerable<PLCConfig> plcConfigs) {
            // Serial and Ethernet slave lists are each checked separately, so the same ID in both
            // lists is accepted.
            var dic = new Dictionary<int, PLCConfig>();
            foreach (var plcConfig in plcConfigs) {
                try {
                    dic.Add(plcConfig.ID, plcConfig);
                }
                catch (Exception ex) {
                    throw new FsDuplicateDriverException() {OriginalDriver = dic[plcConfig.ID].Name, DuplicateDriver = plcConfig.Name};
                }
            }
        }

        /// <summary>
        /// Gets the address devices.
        /// </summary>
        /// <value>The address devices.</value>
        public IList<AddressDeviceInfo> AddressDevices {
            get {
                // A new list is built on every read, so the recipe device reflects the formula
                // library at that moment and is never stored in deviceCache.
                List<AddressDeviceInfo> rtn = new List<AddressDeviceInfo>();

                rtn.AddRange(this.GetAddressDevices());

                /* formulaRegisters */
                if (FsProjectService.CurrentProject != null) {
                    // The recipe device is added only when the current project has a formula
                    // library with at least one formula; otherwise the list holds the same devices
                    // as AddressDevicesWithoutRecipe.
                    if (FsProjectService.CurrentProject.FormulaLib != null && FsProjectService.CurrentProject.FormulaLib.Formulas.Count > 0) {
                        AddressDeviceInfo formulaDevice = new AddressDeviceInfo();
                        // All recipe registers hang off the fixed AddressModel.RecipeDeviceId,
                        // which GetAddressDeviceInfo and GetRegisterInfo treat specially.
                        formulaDevice.DeviceId = AddressModel.RecipeDeviceId;

                        formulaDevice.Name = StringParser.Parse("${res:RECIPE:[配方寄存器]}");
                        formulaDevice.DeviceType = DeviceType.Recipe;
                        // Each formula contributes three registers whose ids come from its
                        // NormalInfo: a word range, a bit range and a single index register; e.g.
                        // a formula named F with FormulaLength 10 yields RPW_F and RPB_F over
                        // addresses 0 to 9 and RPI_F at address 0 only.
                        foreach (FormulaInfo formInfo in FsProjectService.CurrentProject.FormulaLib.Formulas) {
                            /* word reg */
                            RegisterInfo regWord = new RegisterInfo() {
                                                                          AddressWidth = AddressWidthType.Word,
                                                                          HasSubAddr = false,
                                                                          HasSubIndex = false,
                                                                          Id = formInfo.NormalInfo.WordAddressRangeId,
                                                                          MainAddressingMode = AddressingModeType.Word,
                                                                          MainType = HexType.Dec,
                                                                          MaxAddress = (uint)(formInfo.NormalInfo.FormulaLength - 1),
                                                                          MinAddress = 0,
                                                                          Name = "RPW_" + formInfo.NormalInfo.Name,
                                                                          SubAddrLen = 0,
                                                                          SubIndexMax = 0,
                                                                          SubIndexMin = 0,
                                                                          SubIndexType = HexType.Dec,
                                                                          SubType = HexType.Dec
                                                                      };
                            /* bit reg */
                            RegisterInfo regBit = new RegisterInfo() {
                                                                         AddressWidth = AddressWidthType.Bit,
                                                                         HasSubAddr = true,
                                                                         HasSubIndex = false,
                                                                         Id = formInfo.NormalInfo.BitAddressRangeId,
                                                                         MainAddressingMode = AddressingModeType.Bit,
                                                                         MainType = HexType.Dec,
                                                                         MaxAddress = (uint)(formInfo.NormalInfo.FormulaLength - 1),
                                                                         MinAddress = 0,
                                                                         Name = "RPB_" + formInfo.NormalInfo.Name,
                                                                         SubAddrLen = 4,
                                                                         SubIndexMax = 0,
                                                                         SubIndexMin = 0,
                                                                         SubIndexType = HexType.Dec,
                                                                         SubType = HexType.Dec
                                                                     };
                            /* index reg */
                            RegisterInfo regIndex = new RegisterInfo() {
                                                                           AddressWidth = AddressWidthType.Word,
                                                                           HasSubAddr = false,
                                                                           HasSubIndex = false,
                                                                           Id = formInfo.NormalInfo.CurrentFormulaRegId,
                                                                           MainAddressingMode = AddressingModeType.Word,
                                                                           MainType = HexType.Dec,
                                                                           MaxAddress = 0,
                                                                           MinAddress = 0,
                                                                           Name = "RPI_" + formInfo.NormalInfo.Name,
                                                                           SubAddrLen = 0,
                                                                           SubIndexMax = 0,
                                                                           SubIndexMin = 0,
                                                                           SubIndexType = HexType.Dec,
                                                                           SubType = HexType.Dec
                                                                       };

                            formulaDevice.Registers.Add(regWord);
                            // The bit register has sub-addresses of length 4, while the word and
                            // index registers address whole words without sub-addresses.
                            formulaDevice.Registers.Add(regBit);
                            formulaDevice.Registers.Add(regIndex);
                        }

                        rtn.Add(formulaDevice);
                    }
                }

                return rtn;
            }
        }

        /// <summary>Gets all of address devices without formula.</summary>
        /// <value>The address devices without formula.</value>
        public IList<AddressDeviceInfo> AddressDevicesWithoutRecipe {
            get {
                // Returns the cached device set directly, skipping the per-call recipe
                // construction.
                return this.GetAddressDevices();
            }
        }

        /// <summary>Gets the address devices.</summary>
        /// <returns>The address devices.</returns>
        private static IList<AddressDeviceInfo> GetAddressDevicesPlain() {
            // Builds the same five kinds of device as the cached path in one pass over the current
            // project's HMI info, returning an empty list when there is no project or HMI info.
            IList<AddressDeviceInfo> rtn = new List<AddressDeviceInfo>();
            if (FsProjectService.CurrentProject == null || FsProjectService.CurrentProject.HMIInfo == null) {
                return rtn;
            }

            /* local device */
            var nowHmi = FsProjectService.CurrentProject.HMIInfo;
            AddressDeviceInfo localDevice = new AddressDeviceInfo();
            localDevice.DeviceId = nowHmi.DeviceId;
            localDevice.Name = StringParser.Parse("${res:LOCAL:[本地寄存器]}");
            localDevice.DeviceType = DeviceType.Local;
            localDevice.IsLocalDevice = true;

            // As in GetHostDevice, this throws DeviceConfigurationMissingException when no HMI
            // config has the project's HMI ID.
            foreach (var item in GetHmiConfigOrThrow(nowHmi.ID).Registers) {
                localDevice.Registers.Add(item);
            }

            rtn.Add(localDevice);

            /* local port masters */
            foreach (var item in nowHmi.LocalConnectionInfo.MasterPortInfos) {
                AddressDeviceInfo dev = new AddressDeviceInfo();
                dev.DeviceId = item.DeviceId;
                dev.Name = item.DeviceAlias + ":[" + StringParser.Parse("${res:本地}")
                            + item.PortName + ":" + item.PLCName
                            + "]";
                dev.DeviceType = DeviceType.COM;
                dev.DefaultStation = item.DefaultStation;
                dev.UseAddressStation = item.UseAddressStation;
                dev.AddressStation = item.AddressStation;
                var plc = GetSerialPLCConfig(item.PLCID);
                if (plc != null) {
                    dev.MinStation = plc.MinStation;
                    dev.MaxStation = plc.MaxStation;
                    foreach (var register in plc.Registers) {
                        dev.Registers.Add(register);
                    }
                }

                rtn.Add(dev);
            }

            /* local ethernet hmi devices */
            foreach (var item in nowHmi.EthernetConnectionInfo.EthernetHMIInfos) {
                // The first Ethernet HMI whose HMIID is unknown ends this loop with break, so it
                // and every later Ethernet HMI entry are left out, while the following device
                // kinds are still added.
                if ((!hmiIdNameDictionary.ContainsKey(item.HMIID))) {
                    break;
                }

                AddressDeviceInfo dev = new AddressDeviceInfo();
                dev.DeviceId = item.DeviceId;
                dev.Name = item.DeviceAlias + ":[" + StringParser.Parse("${res:远程HMI}") + ":" + hmiIdNameDictionary[item.HMIID]
                            + "]";
                dev.DeviceType = DeviceType.EthernetHMI;
                // The null-conditional read keeps an HMI with no matching config in
                // HMIConfigCollection.Instance in the list, without registers.
                var registers = HMIConfigCollection.Instance.FirstOrDefault(t => t.ID == item.HMIID)?.Registers;
                if (registers != null) {
                    foreach (var register in registers) {
                        dev.Registers.Add(register);
                    }
                }

                rtn.Add(dev);
            }

            /* ethernet plc devices */
            foreach (var item in nowHmi.EthernetConnectionInfo.EthernetPLCInfos) {
                AddressDeviceInfo dev = new AddressDeviceInfo();
                dev.DeviceId = item.DeviceId;
                dev.Name = item.DeviceAlias + ":[" + StringParser.Parse("${res:远程PLC}") + ":" + item.COMPortName + ":"
                            + item.PLCName + "]";
                dev.DeviceType = DeviceType.EthernetPLC;
                dev.DefaultStation = item.DefaultStation;
                dev.UseAddressStation = item.UseAddressStation;
                dev.AddressStation = item.AddressOfStationNo;
                var plc = GetSerialPLCConfig(item.PLCID);
                if (plc != null) {
                    dev.MinStation = plc.MinStation;
                    dev.MaxStation = plc.MaxStation;
                    foreach (var register in plc.Registers) {
                        dev.Registers.Add(register);
                    }
                }

                rtn.Add(dev);
            }

            /* internet plc devices */
            foreach (var item in nowHmi.EthernetConnectionInfo.InternetPLCInfos) {
                var dev = new AddressDeviceInfo() {DeviceId = item.DeviceId, DeviceType = DeviceType.InternetPLC, DefaultStation = item.DefaultStation, UseAddressStation = item.UseAddressStation, AddressStation = item.AddressOfStationNo};

                // The driver id is checked before use and a missing one is reported as
                // DeviceConfigurationMissingException whose message is formatted with the entry's
                // PLCName; a null PLCID uses the -1 fallback key, which is always present once the
                // static constructor has completed.
                if (!EthernetPLCConfigsDictionary.ContainsKey(item.PLCID ?? -1)) {
                    throw new DeviceConfigurationMissingException(StringParser.Parse("${res:DriverLostException}").FormatWith(item.PLCName));
                }

                dev.Name = item.DeviceAlias + ":[" + StringParser.Parse("${res:网络PLC}") + ":" + EthernetPLCConfigsDictionary[item.PLCID ?? -1].Name + "]";
                var plc = GetEthernetPLCConfig(item.PLCID);
                if (plc != null) {
                    dev.MinStation = plc.MinStation;
                    dev.MaxStation = plc.MaxStation;
                    foreach (var register in plc.Registers) {
                        dev.Registers.Add(register);
                    }
                }

                rtn.Add(dev);
            }

            return rtn;
        }

        /// <summary>Gets the address device.</summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <returns>The address device.</returns>
        public AddressDeviceInfo GetAddressDeviceInfo(Guid deviceId) {
            AddressDeviceInfo rtn = null;
            // The recipe device exists only in AddressDevices, so its id is searched there, which
            // rebuilds the recipe registers from the current formulas; every other id is looked up
            // in the cached set. Both are linear searches returning null when nothing matches.
            if (deviceId == AddressModel.RecipeDeviceId) {
                rtn = this.AddressDevices.FirstOrDefault(t => t.DeviceId == deviceId);
            }
            else {
                rtn = this.AddressDevicesWithoutRecipe.FirstOrDefault(t => t.DeviceId == deviceId);
            }

            return rtn;
        }

        /// <summary>
        /// Memo of register lookups keyed by device, register id and width flag. It is static, so
        /// every AddressDeviceManager instance shares it, and only ClearRegisterCache empties it;
        /// project close handling in ReceiveWeakEvent leaves it as it is.
        /// </summary>
        private static readonly Dictionary<string, RegisterInfo> _regInfoHash = new Dictionary<string, RegisterInfo>();

        /// <summary>Gets the register information.</summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="registerId">The register identifier.</param>
        /// <param name="bitORword">if set to <c>true</c> [bit OR word].</param>
        /// <returns>The register information.</returns>
        public RegisterInfo GetRegisterInfo(Guid deviceId, uint registerId, bool bitORword) {
            RegisterInfo rtn = null;

            // Guid.Empty is rejected before any lookup and is never cached.
            if (deviceId == Guid.Empty) {
                return rtn;
            }

            /* 对配方地址不做Cache,以避免在变更了配方长度而未更新Cache的情况下无法获取正确数据 */
            if (deviceId == AddressModel.RecipeDeviceId) {
                rtn = GetRegInfo(deviceId, registerId, bitORword);
            }
            else {
                // The key uses the Guid's string form and the bool's True or False, e.g. register
                // 5 as a bit on device g gives "g-5-True"; a word lookup of the same register is a
                // separate entry.
                var key = string.Format("{0}-{1}-{2}", deviceId, registerId, bitORword);
                if (!_regInfoHash.TryGetValue(key, out rtn)) {
                    rtn = GetRegInfo(deviceId, registerId, bitORword);
                    // A null result is not stored, so lookups that find nothing are repeated in
                    // full on every call.
                    if (rtn != null) {
                        _regInfoHash.Add(key, rtn);
                    }
                }
            }

            return rtn;
        }

        /// <summary>Clears the register cache.</summary>
        public void ClearRegisterCache() {
            // Entries otherwise outlive deviceCache rebuilds, because a hit in _regInfoHash is
            // returned without consulting the devices again.
            _regInfoHash.Clear();
        }

        /// <summary>Gets the register information inner.</summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <param name="registerId">The register identifier.</param>
        /// <param name="bitORword">if set to <c>true</c> [bit OR word].</param>
        /// <returns>The register information.</returns>
        private RegisterInfo GetRegInfo(Guid deviceId, uint registerId, bool bitORword) {
            RegisterInfo rtn = null;
            // Goes through GetAddressDeviceInfo, so a recipe device id resolves against freshly
            // built formula registers and other ids against the cached device set.
            AddressDeviceInfo rtnDevice = this.GetAddressDeviceInfo(deviceId);
            if (rtnDevice != null) {
                // True accepts only Bit-width registers; false accepts Byte, Word or DWord. The
                // first register in the device's list with the id and an accepted width wins.
                if (bitORword) {
                    rtn = rtnDevice.Registers.FirstOrDefault(t => t.Id == registerId && t.AddressWidth == AddressWidthType.Bit);
                }
                else {
                    rtn = rtnDevice.Registers.FirstOrDefault(t => t.Id == registerId && (t.AddressWidth == AddressWidthType.Byte || t.AddressWidth == AddressWidthType.Word || t.AddressWidth == AddressWidthType.DWord));
                }
            }

            return rtn;
        }

        /// <summary>
        /// Gets the local device info.
        /// </summary>
        /// <returns>the local device information.</returns>
        public AddressDeviceInfo GetLocalDeviceInfo() {
            // The host entry is the one built with IsLocalDevice true; reading AddressDevices also
            // builds the recipe device, which is not flagged.
            return this.AddressDevices.FirstOrDefault(t => t.IsLocalDevice);
        }

        /// <summary>
        /// Gets the local device information from hmi project information.
        /// </summary>
        /// <param name="hmiInfoParam">the hmi information param.</param>
        /// <param name="isNewProject">The is new project</param>
        /// <returns>the local device information.</returns>
        public AddressDeviceInfo GetLocalDeviceInfoFromHMIProjectInfo(object hmiInfoParam, bool isNewProject = false) {
            // The argument is cast with as, so anything other than an HMIProjectInfo gives null,
            // and when no local device is found, reading nowHmi.DeviceId then throws
            // NullReferenceException.
            var nowHmi = hmiInfoParam as HMIProjectInfo;
            AddressDeviceInfo localDevice = null;

            // For a new project the current project's local device is skipped, so the entry is
            // built from the passed HMI info instead.
            if (!isNewProject) {
                localDevice = this.GetLocalDeviceInfo();
            }

            if (localDevice == null) {
                localDevice = new AddressDeviceInfo();
                localDevice.DeviceId = nowHmi.DeviceId;
                localDevice.Name = StringParser.Parse("${res:LOCAL:[本地寄存器]}");
                localDevice.DeviceType = DeviceType.Local;
                localDevice.IsLocalDevice = true;

                // Registers come from nowHmi.HMIConfig rather than GetHmiConfigOrThrow, so this
                // path does not consult HMIConfigCollection.
                foreach (var item in nowHmi.HMIConfig.Registers) {
                    localDevice.Registers.Add(item);
                }
            }
            return localDevice;
        }

        /// <summary>
        /// Gets the serial plc config.
        /// </summary>
        /// <param name="id">the plc id.</param>
        /// <returns>the plc configuration.</returns>
        private static SerialPLCConfig GetSerialPLCConfig(int? id) {
            // A null id is passed to PLCConfigManager as -1; callers treat a null result as a
            // device with no station limits or registers.
            int plcID = -1;
            if (id.HasValue) {
                plcID = id.Value;
            }

            return PLCConfigManager.GetSerialPLCConfig(plcID);
        }

        /// <summary>
        /// Gets the ethernet plc config.
        /// </summary>
        /// <param name="id">the plc id.</param>
        /// <returns>the plc configuration.</returns>
        private static EthernetPLCConfig GetEthernetPLCConfig(int? id) {
            // Same null-to--1 mapping as GetSerialPLCConfig, applied to the Ethernet
            // configurations.
            int plcID = -1;
            if (id.HasValue) {
                plcID = id.Value;
            }

            return PLCConfigManager.GetEthernetPLCConfig(plcID);
        }

        /// <summary>
        /// Device types.
        /// </summary>
        [Flags]
        private enum DeviceTypes {
            /// <summary>
            /// The host
            /// </summary>
            Host = 1,

            /// <summary>
            /// The local
            /// </summary>
            Local = 2,

            /// <summary>
            /// The ethernet HMI
            /// </summary>
            EthernetHmi = 4,

            /// <summary>
            /// The ethernet PLC
            /// </summary>
            EthernetPlc = 8,

            /// <summary>
            /// The internet PLC
            /// </summary>
            InternetPlc = 16
        }
    }
}
