/*
 * Builds the Ethernet and serial manufacturer lists. Each read of a category property reloads its
 * index CFG from the Link folder one level above the application directory and turns every
 * manufacturer element into a ManufacturerConfig with a localized name. It then removes
 * manufacturers reserved for other OEMs and those blacklisted for the current OEM, and moves a
 * configured topmost manufacturer to the front. OemPlcConfigStrategy supplies the reserved and
 * blacklist data by deserializing OemPlc.xml into the DTO classes below. Each read also rebuilds
 * both static PLC-type blacklists, which stay null until either property has been read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;

using Torvoto.Infrastructure;
using FenviDor.Services;
using FenviDor.Services.Fs;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// 品牌分类，含以太网目录及PLC配置，串行口目录及PLC配置
    /// </summary>
    public class ManufacturerCategory : System.Collections.ObjectModel.Collection<ManufacturerConfig>
    {
        /// <summary>
        /// Resolved against the parent of the application base directory, so the index files sit in
        /// a sibling Link folder; TransXElemToMfConfig also uses these paths to locate each
        /// manufacturer's folder.
        /// </summary>
        private static readonly string _etherCFGPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Link\Ethernet\ether_index.CFG");
        private static readonly string _serialCFGPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Link\Serial\serial_index.CFG");
        /// <summary>
        /// These four fields are overwritten on every property read; they cache nothing between
        /// reads.
        /// </summary>
        private static XElement _etherCFGRoot = null;
        private static XElement _serialCFGRoot = null;
        private static ManufacturerCategory _ethernetInstance = null;
        private static ManufacturerCategory _serialInstance = null;

        /// <summary>
        /// Keyed by PLC name; the tuple holds the category text as read and the excluded PLC type
        /// items. LoadBlackPlcLists replaces it on each read of either category property.
        /// </summary>
        public static Dictionary<string, Tuple<string, List<PlcTypeItemDto>>> EthernetBlackPlcList { get; set; }

        public static Dictionary<string, Tuple<string, List<PlcTypeItemDto>>> SerialBlackPlcList { get; set; }
        /// <summary>
        /// 获取以太网所有品牌
        /// </summary>
        public static ManufacturerCategory EthernetCategory
        {
            get
            {
                // A new list is built from disk on every get, so callers see later edits to the
                // CFG file but pay for a reload each time.
                _ethernetInstance = new ManufacturerCategory();
                _etherCFGRoot = XElement.Load(ManufacturerCategory._etherCFGPath);

                // Manufacturers keep the order of their elements in the CFG file until the topmost
                // step below reorders one.
                foreach (XElement e in _etherCFGRoot.Elements("manufacturer"))
                {
                    _ethernetInstance.Add(TransXElemToMfConfig(e, _etherCFGPath));
                }

                var plcConfigStrategy = IoC.Resolve<IOemPlcConfigStrategy>();

                // Compared with OemId.ToString(), so OemName must be the numeric id as text;
                // outside OEM mode the empty string matches no id.
                var current = ProductInformation.IsOem ? ProductInformation.OemName : string.Empty;
                //去除mis过滤掉的厂家的厂家配置
                foreach (var o in plcConfigStrategy.GetOnlyOemPlcs()
                                                .Select(onlyOemPlc =>
                                                            new
                                                            {
                                                                onlyOemPlc,
                                                                OemEthernetItems = onlyOemPlc.OemPlcItems.Where(t => t.Category.Equals("Ethernet")).Select(t => t.Manufacturer)
                                                            })
                                                //剔除私有厂配置的厂家
                                                .Where(a => !a.onlyOemPlc.OemId.ToString().Equals(current))
                                                .SelectMany(a => a.OemEthernetItems.Select(
                                                                oemEthernetItem => _ethernetInstance.FirstOrDefault(t => t.Id == oemEthernetItem)).Where(item => item != null),
                                                            (a, item) => item))
                {
                    _ethernetInstance.Remove(o);
                }


                // Called here so the blacklists match the current OEM whenever the Ethernet list
                // is fetched.
                LoadBlackPlcLists(plcConfigStrategy, current);

                //去除OEM黑名单厂家
                if (ProductInformation.IsOem)
                {
                    // Only the first Ethernet item of the current OEM's blacklist entry is used;
                    // its Manufacturer text is a comma-separated list of manufacturer ids.
                    var manufacturer = plcConfigStrategy.GetBlackListOemPlcs()?.FirstOrDefault(p => p.OemId.ToString() == ProductInformation.OemName)?.OemPlcItems
                        ?.FirstOrDefault(p => p.Category == "Ethernet")?.Manufacturer;
                    if (!string.IsNullOrEmpty(manufacturer))
                    {
                        // The split does no trimming, so "A, B" looks for " B" and does not remove
                        // B. An id with no match gives null, and removing null finds nothing to
                        // remove.
                        var manuArray = manufacturer.Split(new[] { ',' });
                        foreach (var manu in manuArray)
                        {
                            var removeManu = _ethernetInstance.FirstOrDefault(t => t.Id == manu);
                            _ethernetInstance.Remove(removeManu);
                        }
                    }
                }


                IEthernetPlcConfigStratrgy ethernetPlcConfig = IoC.Resolve<IEthernetPlcConfigStratrgy>();
                // The topmost manufacturer is moved to index 0 while all others keep their
                // relative order; an id that is not in the list is ignored.
                if (!string.IsNullOrWhiteSpace(ethernetPlcConfig.TopmostPlc))
                {
                    var topManu = _ethernetInstance.FirstOrDefault(t => t.Id == ethernetPlcConfig.TopmostPlc);
                    if (topManu != null)
                    {
                        _ethernetInstance.Remove(topManu);
                        _ethernetInstance.Insert(0, topManu);
                    }
                }
                return _ethernetInstance;
            }
        }

        /// <summary>
        /// 获取串行口所有品牌
        /// </summary>
        public static ManufacturerCategory SerialCategory
        {
            get
            {
                // Mirrors EthernetCategory for the serial CFG and the "Serial" category; here the
                // blacklists are rebuilt before the reserved-manufacturer filtering, which has no
                // effect on the result.
                _serialInstance = new ManufacturerCategory();
                _serialCFGRoot = XElement.Load(ManufacturerCategory._serialCFGPath);

                foreach (XElement e in _serialCFGRoot.Elements("manufacturer"))
                {
                    _serialInstance.Add(TransXElemToMfConfig(e, _serialCFGPath));
                }

                var plcConfigStrategy = IoC.Resolve<IOemPlcConfigStrategy>();

                var current = ProductInformation.IsOem ? ProductInformation.OemName : string.Empty;
                LoadBlackPlcLists(plcConfigStrategy, current);
                foreach (var onlyOemPlc in plcConfigStrategy.GetOnlyOemPlcs())
                {
                    var items = onlyOemPlc.OemPlcItems.Where(t => t.Category.Equals("Serial")).Select(t => t.Manufacturer);


                    // The current OEM's own reserved manufacturers stay visible; only those of
                    // other OEMs are removed.
                    if (onlyOemPlc.OemId.ToString().Equals(current))
                        continue;

                    foreach (var o in items.Select(oemSerialItem => _serialInstance.FirstOrDefault(t => t.Id == oemSerialItem))
                                        .Where(item => item != null))
                    {
                        _serialInstance.Remove(o);
                    }
                }

                //去除OEM黑名单厂家
                if (ProductInformation.IsOem)
                {
                    var manufacturer = plcConfigStrategy.GetBlackListOemPlcs()?.FirstOrDefault(p => p.OemId.ToString() == ProductInformation.OemName)?.OemPlcItems
                        ?.FirstOrDefault(p => p.Category == "Serial")?.Manufacturer;
                    if (!string.IsNullOrEmpty(manufacturer))
                    {
                        var manuArray = manufacturer.Split(new[] { ',' });
                        foreach (var manu in manuArray)
                        {
                            var removeManu = _serialInstance.FirstOrDefault(t => t.Id == manu);
                            _serialInstance.Remove(removeManu);
                        }
                    }
                }

                ISerialPlcConfigStratrgy serialPlcConfig = IoC.Resolve<ISerialPlcConfigStratrgy>();
                if (!string.IsNullOrWhiteSpace(serialPlcConfig.TopmostPlc))
                {
                    var topManu = _serialInstance.FirstOrDefault(t => t.Id == serialPlcConfig.TopmostPlc);
                    if (topManu != null)
                    {
                        _serialInstance.Remove(topManu);
                        _serialInstance.Insert(0, topManu);
                    }
                }
                return _serialInstance;
            }
        }

        /// <summary>
        /// Private, so lists can only be obtained through the two category properties.
        /// </summary>
        private ManufacturerCategory()
        {
        }

        /// <summary>
        /// Rebuilds both blacklists (the current OEM's new PLC types that are left out); the Ethernet and the serial
        /// lists read them, whichever is read first (PLCConfigManager's model lists filter by them).
        /// </summary>
        private static void LoadBlackPlcLists(IOemPlcConfigStrategy plcConfigStrategy, string current)
        {
            // Both dictionaries are replaced together, so reading either category resets both
            // lists for the current OEM.
            EthernetBlackPlcList = new Dictionary<string, Tuple<string, List<PlcTypeItemDto>>>();
            SerialBlackPlcList = new Dictionary<string, Tuple<string, List<PlcTypeItemDto>>>();
            //去除mis过滤掉的新增plc类型配置
            foreach (var onlyOemPlc in plcConfigStrategy.GetBlackListOemPlcs().Where(x => x.OemId.ToString().Equals(current)))
            {
                if (onlyOemPlc.OemPlcTypeItems == null)
                    continue;
                foreach (var oemItem in onlyOemPlc.OemPlcTypeItems)
                {
                    // Category is matched case-insensitively; when a PLC name repeats, the first
                    // entry wins, and items of other categories are ignored.
                    if (oemItem.Category.ToLower() == "ethernet")
                    {
                        if (!EthernetBlackPlcList.ContainsKey(oemItem.PlcName))
                            EthernetBlackPlcList.Add(oemItem.PlcName, new Tuple<string, List<PlcTypeItemDto>>(oemItem.Category, oemItem.PlcTypeItems));
                        continue;
                    }

                    if (oemItem.Category.ToLower() == "serial")
                    {
                        if (!SerialBlackPlcList.ContainsKey(oemItem.PlcName))
                            SerialBlackPlcList.Add(oemItem.PlcName, new Tuple<string, List<PlcTypeItemDto>>(oemItem.Category, oemItem.PlcTypeItems));
                    }
                }
            }
        }

        /// <summary>
        /// Id is the raw dir attribute, and Dir is that value appended to the CFG file's folder,
        /// giving for example ...\Link\Ethernet\&lt;dir&gt;.
        /// </summary>
        private static ManufacturerConfig TransXElemToMfConfig(XElement elem, string cfgPath)
        {
            var mfConfig = new ManufacturerConfig
            {
                Id = elem.Attribute("dir").Value,
                Name = GetMFConfigName(elem)
            };

            var curDirInfo = new FileInfo(cfgPath);
            if (curDirInfo.Directory != null)
            {
                mfConfig.Dir = curDirInfo.Directory.FullName + "\\" + elem.Attribute("dir").Value;
            }

            return mfConfig;
        }

        /// <summary>
        /// 根据当前语言设置，从CFG文件中获取节点<see cref="manufacturer"/>的name属性
        /// </summary>
        /// <param name="elem"></param>
        /// <returns></returns>
        private static string GetMFConfigName(XElement elem)
        {
            // Uses the lang child whose name equals the current language code, and falls back to
            // the default language's entry when none matches.
            var lan = CultureOptions.CurrentLanguage.Code;
            XElement nameElem = GetNameByLan(elem, lan);
            if (nameElem != null)
                return nameElem.Attribute("value").Value;
            else
                return GetNameByLan(elem, CultureOptions.DefaultLanguage.Code).Attribute("value").Value;
        }

        private static XElement GetNameByLan(XElement elem, string language)
        {

            // If several lang elements share a name, the first one in document order is used.
            return elem.Elements("lang").Where(e => e.Attribute("name").Value == language).FirstOrDefault();
        }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules",
        "SA1402:FileMayOnlyContainASingleClass",
        Justification = "Reviewed. Suppression is OK here.")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "OemPlcConfig", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class OemPlcConfigDto
    {
        [System.Runtime.Serialization.DataMemberAttribute(Name = "OemPlcs", EmitDefaultValue = false)]
        public System.Collections.Generic.List<OemPlcDto> OemPlcs { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "OemBlackListPlcs", EmitDefaultValue = false)]
        public System.Collections.Generic.List<OemPlcDto> OemBlackListPlcs { get; set; }
    }

    /// <summary>
    /// Reads OemPlc.xml from the Link directory once, at construction. When the file is absent, an
    /// empty DTO is kept, whose OemPlcs and OemBlackListPlcs lists are null.
    /// </summary>
    public class OemPlcConfigStrategy : IOemPlcConfigStrategy
    {
        private readonly OemPlcConfigDto _oemPlcConfigDto;


        public OemPlcConfigStrategy([Torvoto.Annotations.NotNull] FenviDor.IProductInformation productInformation,
            [Torvoto.Annotations.NotNull] Torvoto.Services.IFileSystem fileSystem, Torvoto.Services.ILoggingService loggingService)
        {
            if (productInformation == null) throw new ArgumentNullException(nameof(productInformation));
            if (fileSystem == null) throw new ArgumentNullException(nameof(fileSystem));

            var serialOemcfg = PathManager.LinkDirectory.CombineFile("OemPlc.xml");
            if (!fileSystem.FileExists(serialOemcfg))
            {
                loggingService.Debug("The serial oem config file is not exsits.");
                _oemPlcConfigDto = new OemPlcConfigDto();
                return;
            }

            _oemPlcConfigDto = Utility.DataContractSerializerHelper.LoadDto<OemPlcConfigDto>(serialOemcfg);
        }


        public IEnumerable<string> GetOnlyOemSerialManufacturersByOemId(int oemId)
        {
            // Returns null when no entry has this OemId, and SingleOrDefault throws if more than
            // one entry has it.
            var onlyOemItem = _oemPlcConfigDto.OemPlcs.SingleOrDefault(t => t.OemId == oemId);
            return onlyOemItem?.OemPlcItems.Where(t => t.Category.Equals("Serial")).Select(t => t.Manufacturer);
        }

        public IEnumerable<string> GetOnlyOemEthernetManufacturersByOemId(int oemId)
        {
            var onlyOemItem = _oemPlcConfigDto.OemPlcs.SingleOrDefault(t => t.OemId == oemId);
            return onlyOemItem?.OemPlcItems.Where(t => t.Category.Equals("Ethernet")).Select(t => t.Manufacturer);
        }

        public IEnumerable<OemPlcDto> GetOnlyOemSerialManufacturers()
        {
            // Yields only OEMs that have at least one Serial item; entries with no item list are
            // skipped rather than failing.
            return _oemPlcConfigDto.OemPlcs?.Where(t => t.OemPlcItems != null && t.OemPlcItems.Any(i => i.Category.Equals("Serial")));
        }

        public IEnumerable<OemPlcDto> GetOnlyOemEthernetManufacturers()
        {
            return _oemPlcConfigDto.OemPlcs?.Where(t => t.OemPlcItems != null && t.OemPlcItems.Any(i => i.Category.Equals("Ethernet")));
        }

        /// <summary>
        /// The list is returned as deserialized, so it is null when OemPlc.xml is missing or has no
        /// OemPlcs element.
        /// </summary>
        public IEnumerable<OemPlcDto> GetOnlyOemPlcs()
        {
            return _oemPlcConfigDto.OemPlcs;
        }

        public IEnumerable<OemPlcDto> GetBlackListOemPlcs()
        {
            return _oemPlcConfigDto.OemBlackListPlcs;
        }
    }


    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules",
        "SA1402:FileMayOnlyContainASingleClass",
        Justification = "Reviewed. Suppression is OK here.")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "OemPlc", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class OemPlcDto
    {
        /// <summary>
        /// With EmitDefaultValue false, an OemId of 0 is left out when serializing.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "OemId", EmitDefaultValue = false)]
        public int OemId { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "OemPlcItems", EmitDefaultValue = false)]
        public System.Collections.Generic.List<OemPlcItemDto> OemPlcItems { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "OemPlcTypeItems", EmitDefaultValue = false)]
        public System.Collections.Generic.List<OemPlcTypeItemDto> OemPlcTypeItems { get; set; }
    }

    [System.Diagnostics.CodeAnalysis.SuppressMessage("StyleCop.CSharp.MaintainabilityRules",
        "SA1402:FileMayOnlyContainASingleClass",
        Justification = "Reviewed. Suppression is OK here.")]
    [System.Runtime.Serialization.DataContractAttribute(Name = "OemPlcItem", Namespace = "http://schemas.torvoto.com/fs/model/1")]
    public class OemPlcItemDto
    {
        /// <summary>
        /// Compared as "Ethernet" or "Serial" exactly here, unlike the type-item categories, which
        /// are matched case-insensitively.
        /// </summary>
        [System.Runtime.Serialization.DataMemberAttribute(Name = "Category", EmitDefaultValue = false)]
        public string Category { get; set; }

        [System.Runtime.Serialization.DataMemberAttribute(Name = "Manufacturer", EmitDefaultValue = false)]
        public string Manufacturer { get; set; }

    }
}
