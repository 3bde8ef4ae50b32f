/*
 * Loads and keeps, for the life of the process, the PLC definitions offered by the wizard. Master
 * PLCs are grouped by manufacturer for serial and Ethernet links, and slave PLCs come as flat
 * lists read from fixed folders. Each property builds its data on first read by parsing every .cfg
 * file in a folder. The master properties also strip blacklisted models and publish an
 * ID-to-config dictionary through CacheManager. The Get…PLCConfig lookups read that dictionary
 * first and fall back to the master properties, so whichever call comes first triggers loading.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Torvoto.Annotations;
using FenviDor.Cache;
using FenviDor.Services;

namespace FenviDor.HMIWizard.Configurations
{
    public static class PLCConfigManager
    {
        #region Properties

        /// <summary>
        /// Each field stays null until its property is first read. The getters test for null, build
        /// once and keep the result; nothing in this class resets them.
        /// </summary>
        private static Dictionary<ManufacturerConfig, Collection<SerialPLCConfig>> _serialMasterInstance = null;
        private static Collection<SerialPLCConfig> _serialSlavePLCInstance = null;
        private static Dictionary<ManufacturerConfig, Collection<EthernetPLCConfig>> _ethernetMasterInstance = null;
        private static Collection<EthernetPLCConfig> _ethernetSlavePLCInstance = null;

        /// <summary>
        /// Slave folders are resolved relative to the application base directory, e.g.
        /// &lt;base&gt;\..\Link\Service\Serial. A missing folder yields an empty list, not an
        /// error.
        /// </summary>
        private static string _slavePLCCFGPath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory,
                                                              "..\\Link\\Service\\Serial");

        private static string _slaveEtherCFGPath = Path.Combine(System.AppDomain.CurrentDomain.BaseDirectory,
                                                                "..\\Link\\Service\\Ethernet");

        public static Dictionary<ManufacturerConfig, Collection<SerialPLCConfig>> SerialMasterPLCConfigs
        {
            get
            {
                if (PLCConfigManager._serialMasterInstance == null)
                {
                    PLCConfigManager._serialMasterInstance =
                        new Dictionary<ManufacturerConfig, Collection<SerialPLCConfig>>();

                    // Each manufacturer's Dir is scanned separately, and GetBlacklistType prunes
                    // that list before it is stored. Blacklisted models therefore never reach the
                    // dictionary or the cache. Dictionary.Add throws if the category yields the
                    // same ManufacturerConfig key twice.
                    foreach (ManufacturerConfig config in ManufacturerCategory.SerialCategory)
                    {
                        Collection<SerialPLCConfig> serialPLCConfig = GetSerialPLCConfigs(config.Dir);
                        GetBlacklistType(config.Id, serialPLCConfig, "Serial");
                        PLCConfigManager._serialMasterInstance.Add(config, serialPLCConfig);

                    }

                    // Empties any dictionary already cached under this key before a fresh one is
                    // registered below.
                    var cacheObject = CacheManager.Instance.GetCache("BuildSerialPLCInfos") as CacheObject<Dictionary<int, SerialPLCConfig>>;
                    if (cacheObject != null)
                    {
                        cacheObject.GetCacheObject().Clear();
                    }

                    // The cache keeps one config per ID: if two manufacturers list a model with
                    // the same ID, only the first one met while enumerating is kept. For example,
                    // ID 12 listed under A and then B maps to A's config.
                    var dictionary = new Dictionary<int, SerialPLCConfig>();
                    foreach (var plcConfig in PLCConfigManager._serialMasterInstance.SelectMany(dic => dic.Value))
                    {
                        if (!dictionary.ContainsKey(plcConfig.ID))
                        {
                            dictionary.Add(plcConfig.ID, plcConfig);
                        }
                    }

                    // GetSerialPLCConfig finds this entry by the same key string, so the two
                    // strings must stay identical.
                    CacheManager.Instance.AddCache("BuildSerialPLCInfos", new CacheObject<Dictionary<int, SerialPLCConfig>>(dictionary, true));
                }

                return PLCConfigManager._serialMasterInstance;
            }
        }

        /// <summary>
        /// Slave PLCs come from a single folder, with no manufacturer grouping, blacklist filtering
        /// or cache entry.
        /// </summary>
        public static Collection<SerialPLCConfig> SerialSlavePLCConfigs
        {
            get
            {
                if (PLCConfigManager._serialSlavePLCInstance == null)
                {
                    PLCConfigManager._serialSlavePLCInstance = PLCConfigManager.GetSerialPLCConfigs(_slavePLCCFGPath);
                }

                return PLCConfigManager._serialSlavePLCInstance;
            }
        }
        /// <summary>
        /// Follows the same steps as SerialMasterPLCConfigs, using the Ethernet category, the
        /// Ethernet parser and the BuildEthernetPLCInfos cache key.
        /// </summary>
        public static Dictionary<ManufacturerConfig, Collection<EthernetPLCConfig>> EthernetMasterPLCConfigs
        {
            get
            {
                if (PLCConfigManager._ethernetMasterInstance == null)
                {
                    PLCConfigManager._ethernetMasterInstance =
                        new Dictionary<ManufacturerConfig, Collection<EthernetPLCConfig>>();

                    foreach (ManufacturerConfig config in ManufacturerCategory.EthernetCategory)
                    {
                        Collection<EthernetPLCConfig> serialPLCConfig = GetEthernetPLCConfigs(config.Dir);
                        GetBlacklistType(config.Id, serialPLCConfig, "Ethernet");
                        PLCConfigManager._ethernetMasterInstance.Add(config, serialPLCConfig);

                    }

                    var cacheObject = CacheManager.Instance.GetCache("BuildEthernetPLCInfos") as CacheObject<Dictionary<int, EthernetPLCConfig>>;
                    if (cacheObject != null)
                    {
                        cacheObject.GetCacheObject().Clear();
                    }

                    var dictionary = new Dictionary<int, EthernetPLCConfig>();
                    foreach (var plcConfig in PLCConfigManager._ethernetMasterInstance.SelectMany(dic => dic.Value))
                    {
                        if (!dictionary.ContainsKey(plcConfig.ID))
                        {
                            dictionary.Add(plcConfig.ID, plcConfig);
                        }
                    }

                    CacheManager.Instance.AddCache("BuildEthernetPLCInfos", new CacheObject<Dictionary<int, EthernetPLCConfig>>(dictionary, true));
                }

                return PLCConfigManager._ethernetMasterInstance;
            }
        }

        /// <summary>
        /// Removes from DataPLCConf the entries blacklisted under the key plcName for the given
        /// Category ("Serial" or "Ethernet"). Both the Ethernet and the Serial blacklists are
        /// checked. An entry matches when the list's Item1 equals Category and either Item2 is null
        /// or a tag's PlcTypeTag equals the entry's Name. Name is read by reflection so one method
        /// serves both config types; T must have a public Name property or GetValue is called on
        /// null.
        /// </summary>
        private  static  void GetBlacklistType<T>(  string plcName, Collection<T> DataPLCConf,string Category)where T:class
        {
            Queue<T> blackPlc = new Queue<T>();
            var ehBlackPlcList = ManufacturerCategory.EthernetBlackPlcList;
            var seBlackPlcList = ManufacturerCategory.SerialBlackPlcList;

            if (ehBlackPlcList.Keys.Contains(plcName))
            {
                for (int j = 0; j < DataPLCConf.Count; j++)
                {

                    var TypeTags = ehBlackPlcList[plcName];

                    if (TypeTags.Item1 == Category)
                    {                     

                        // A null tag list blacklists every model in the list, e.g. five configs
                        // means five entries queued.
                        if (TypeTags.Item2 == null)
                        {
                            blackPlc.Enqueue(DataPLCConf[j]);                         
                        }
                        else
                        {
                            // Matching is exact, case-sensitive string equality with Name. An
                            // entry that matches several tags is queued once per tag.
                            foreach (var Tags in TypeTags.Item2)
                            {
                                var pro = typeof(T).GetProperty("Name");
                                var name = pro.GetValue(DataPLCConf[j], null);
                                if (Tags.PlcTypeTag == pro.GetValue(DataPLCConf[j],null).ToString())
                                {
                                    blackPlc.Enqueue(DataPLCConf[j]);
                                }
                            }
                        }
                    }
                  

                }
            }

            if (seBlackPlcList.Keys.Contains(plcName))
            {
                for (int j = 0; j < DataPLCConf.Count; j++)
                {

                    var TypeTags = seBlackPlcList[plcName];

                    if (TypeTags.Item1 == Category)
                    {                     

                        if (TypeTags.Item2 == null)
                        {
                            blackPlc.Enqueue(DataPLCConf[j]);                         
                        }
                        else
                        {
                            foreach (var Tags in TypeTags.Item2)
                            {
                                var pro = typeof(T).GetProperty("Name");
                                var name = pro.GetValue(DataPLCConf[j], null);
                                if (Tags.PlcTypeTag == pro.GetValue(DataPLCConf[j],null).ToString())
                                {
                                    blackPlc.Enqueue(DataPLCConf[j]);
                                }
                            }
                        }
                    }


                }
            }

            // Removal waits until both scans finish, so the index loops above never see the
            // collection shrink under them. Removing a duplicate queued entry a second time finds
            // nothing and does no harm.
            if (blackPlc.Count > 0)
            {
                foreach (var item in blackPlc)
                {
                    DataPLCConf.Remove(item);
                }
            }
        }

        /// <summary>
        /// Read from _slaveEtherCFGPath on first access and then kept.
        /// </summary>
        public static Collection<EthernetPLCConfig> EthernetSlavePLCConfigs
        {
            get
            {
                if (PLCConfigManager._ethernetSlavePLCInstance == null)
                {
                    _ethernetSlavePLCInstance = GetEthernetPLCConfigs(_slaveEtherCFGPath);
                }

                return _ethernetSlavePLCInstance;
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Parses each top-level .cfg file into a SerialPLCConfig in the order Directory.GetFiles
        /// returns them. An exception from XElement.Load or the constructor propagates, so no
        /// partial list is returned.
        /// </summary>
        private static Collection<SerialPLCConfig> GetSerialPLCConfigs(string dir)
        {
            var configs = new Collection<SerialPLCConfig>();

            if (!Directory.Exists(dir))
            {
                return configs;
            }

            var files = Directory.GetFiles(dir, "*.cfg", SearchOption.TopDirectoryOnly);
            foreach (var f in files)
            {
                // With a three-letter extension, the "*.cfg" pattern also matches longer
                // extensions such as .cfgx. This ordinal check keeps only names ending exactly in
                // .cfg, which also drops upper-case .CFG.
                if (f.Substring(f.LastIndexOf(".")) == ".cfg")
                {
                    var element = XElement.Load(f);
                    var config = new SerialPLCConfig(element);
                    configs.Add(config);
                }
            }
            return configs;
        }

        /// <summary>
        /// Mirrors GetSerialPLCConfigs but builds EthernetPLCConfig objects.
        /// </summary>
        private static Collection<EthernetPLCConfig> GetEthernetPLCConfigs(string dir)
        {
            var configs = new Collection<EthernetPLCConfig>();

            if (!Directory.Exists(dir))
            {
                return configs;
            }

            var files = Directory.GetFiles(dir, "*.cfg", SearchOption.TopDirectoryOnly);
            foreach (var f in files)
            {
                if (f.Substring(f.LastIndexOf(".")) == ".cfg")
                {
                    var element = XElement.Load(f);
                    var config = new EthernetPLCConfig(element);
                    configs.Add(config);
                }
            }
            return configs;
        }

        /// <summary>
        /// A null id becomes -1, so it finds a manufacturer only if some model has ID -1. Reading
        /// SerialMasterPLCConfigs loads the configs if needed. The first manufacturer in
        /// enumeration order that lists the ID is returned, and null means none does.
        /// </summary>
        public static ManufacturerConfig GetManufacturerOfSerialPLC(int? id)
        {
            int idValue = -1;
            if (id.HasValue)
            {
                idValue = id.Value;
            }
            foreach (var dictionary in PLCConfigManager.SerialMasterPLCConfigs)
            {
                int count = dictionary.Value.Count(p => p.ID == idValue);
                if (count > 0)
                {
                    return dictionary.Key;
                }
            }

            return null;
        }

        /// <summary>
        /// Ethernet counterpart of GetManufacturerOfSerialPLC, with the same null handling.
        /// </summary>
        public static ManufacturerConfig GetManufacturerOfEthernetPLC(int? id)
        {
            int idValue = -1;
            if (id.HasValue)
            {
                idValue = id.Value;
            }
            foreach (var dictionary in PLCConfigManager.EthernetMasterPLCConfigs)
            {
                int count = dictionary.Value.Count(p => p.ID == idValue);
                if (count > 0)
                {
                    return dictionary.Key;
                }
            }

            return null;
        }

        /// <summary>
        /// Looks up an ID through the BuildSerialPLCInfos dictionary when that cache entry exists.
        /// A miss scans all manufacturers and records the result, null included. For example,
        /// asking twice for an unknown ID 999 scans once and then returns the cached null.
        /// </summary>
        [CanBeNull]
        public static SerialPLCConfig GetSerialPLCConfig(int id)
        {
            SerialPLCConfig serialPLCConfig;

            var cacheObject = CacheManager.Instance.GetCache("BuildSerialPLCInfos") as CacheObject<Dictionary<int, SerialPLCConfig>>;
            if (cacheObject != null)
            {
                var caches = cacheObject.GetCacheObject();
                if (caches != null && caches.ContainsKey(id))
                {
                    serialPLCConfig = caches[id];
                }
                else
                {
                    serialPLCConfig =
                        PLCConfigManager.SerialMasterPLCConfigs.SelectMany(dic => dic.Value)
                                        .FirstOrDefault(plc => plc.ID == id);

                    // Add cannot collide here because ContainsKey was false for this id just
                    // above.
                    if (caches != null)
                    {
                        caches.Add(id, serialPLCConfig);
                    }
                }
            }
            else
            {
                // With no cache entry yet, this scan reads SerialMasterPLCConfigs. Its first build
                // registers the cache, so later calls take the branch above.
                serialPLCConfig = PLCConfigManager.SerialMasterPLCConfigs.SelectMany(dic => dic.Value)
                                                  .FirstOrDefault(plc => plc.ID == id);
            }
            return serialPLCConfig;
        }

        /// <summary>
        /// Ethernet counterpart of GetSerialPLCConfig, keyed on BuildEthernetPLCInfos.
        /// </summary>
        [CanBeNull]
        public static EthernetPLCConfig GetEthernetPLCConfig(int id)
        {
            EthernetPLCConfig serialPLCConfig;

            var cacheObject = CacheManager.Instance.GetCache("BuildEthernetPLCInfos") as CacheObject<Dictionary<int, EthernetPLCConfig>>;
            if (cacheObject != null)
            {
                var caches = cacheObject.GetCacheObject();
                if (caches != null && caches.ContainsKey(id))
                {
                    serialPLCConfig = caches[id];
                }
                else
                {
                    serialPLCConfig =
                        PLCConfigManager.EthernetMasterPLCConfigs.SelectMany(dic => dic.Value)
                                        .FirstOrDefault(plc => plc.ID == id);

                    if (caches != null)
                    {
                        caches.Add(id, serialPLCConfig);
                    }
                }
            }
            else
            {
                serialPLCConfig = PLCConfigManager.EthernetMasterPLCConfigs.SelectMany(dic => dic.Value)
                                                  .FirstOrDefault(plc => plc.ID == id);
            }
            return serialPLCConfig;
        }

        /// <summary>
        /// Slave lookups scan the lists directly with no cache. They return null when no slave has
        /// the ID, and the first match when several do.
        /// </summary>
        [CanBeNull]
        public static SerialPLCConfig GetSerialSlavePLCConfig(int id)
        {
            return PLCConfigManager.SerialSlavePLCConfigs.FirstOrDefault(plc => plc.ID == id);
        }

        [CanBeNull]
        public static EthernetPLCConfig GetEthernetSlavePLCConfig(int id)
        {
            return PLCConfigManager.EthernetSlavePLCConfigs.FirstOrDefault(plc => plc.ID == id);
        }

        #endregion

    }
}
