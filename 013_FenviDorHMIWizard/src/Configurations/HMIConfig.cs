/*
 * Builds a read-only description of one HMI model from an XML element and serves it through the
 * device-configuration interfaces. The public Load or Load2 method checks the strategy, then the
 * private Load fills every property through Read and the typed readers, which fall back to null, 0
 * or false when a value is missing or does not parse. Load also turns each Port, Reg and SubCPU
 * child into an entry of the matching collection. Afterwards the strategy may replace Name and
 * Description for the model's ID. The private setters mean values change only during loading.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Models.HMI;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// 一个 HMI 型号的配置：HMI_index.cfg 中 HMITypes/HMIType 的一个节点。
    /// 每个值取自同名属性，没有属性时取同名子节点（ID、OEMID 为属性，DisplaySizeX、IsSupportCloud 等为子节点）。
    /// 布尔值以 "1" 或 "true" 为真。
    /// </summary>
    public class HMIConfig : IHmiConfiguration
    {
        /// <summary>
        /// The collections are created here so Load can add to them straight away, and a model with
        /// no Ports, Regs or SubCPUs list ends up with empty collections rather than null ones.
        /// </summary>
        private HMIConfig()
        {
            Ports = new Collection<PortConfig>();
            Registers = new Collection<RegisterInfo>();
            SubCPUs = new Collection<ISubCPUConfiguration>();
            SubRuntimes = new List<string>();
        }

        #region Properties

        public int ID { get; private set; }

        int IHmiConfiguration.Id
        {
            get { return ID; }
        }

        /// <summary>
        /// 显示名（OEM 可映射为其他名称）。
        /// </summary>
        public string Name { get; private set; }

        /// <summary>
        /// 配置文件中的原名。
        /// </summary>
        public string RawName { get; private set; }

        public string Description { get; private set; }

        public string SeriesName { get; private set; }

        public string SubType { get; private set; }

        /// <summary>
        /// 名称与子类型，设备型号下拉框按它筛选。
        /// </summary>
        public string NameSubType
        {
            // With Name "A" and SubType "B" this returns "A B". With an empty or missing SubType
            // it returns only Name, or an empty string when Name is null.
            get { return string.IsNullOrEmpty(SubType) ? (Name ?? string.Empty) : Name + " " + SubType; }
        }

        /// <summary>
        /// 配置中 SupportHmi 的值（没有时为空串），设备型号下拉框也按它筛选。
        /// </summary>
        public string SupportHmi { get; private set; }

        public string AppType { get; private set; }

        public string CpuType { get; private set; }

        public string MainBoxPID { get; private set; }

        public string OEMID { get; private set; }

        public double LCDSize { get; private set; }

        public DisplaySize DisplaySize { get; private set; }

        /// <summary>
        /// Logo 图片的默认尺寸；配置里没有 LogoDefaultX/LogoDefaultY 时为 null。
        /// </summary>
        public DisplaySize LogoDefault { get; private set; }

        public int PixelWidth
        {
            // Comes straight from DisplaySize, so it is 0 when DisplaySizeX is missing or not an
            // integer.
            get { return DisplaySize.X; }
        }

        public int PixelHeight
        {
            get { return DisplaySize.Y; }
        }

        public int ColorBits { get; private set; }

        public bool ColorAdjustable { get; private set; }

        public int DefaultColor { get; private set; }

        public bool UseBgrFor16 { get; private set; }

        public TPType TpType { get; private set; }

        public bool Gprs { get; private set; }

        public bool Lan { get; private set; }

        public bool HasEthernet { get; private set; }

        public string EthernetCount { get; private set; }

        public int USBHostCount { get; private set; }

        public bool HasSDCard { get; private set; }

        public int ExtendPortCount { get; private set; }

        public int KeyCount { get; private set; }

        public int Video { get; private set; }

        public bool IsSupportFlink { get; private set; }

        public bool IsSupportFlink2 { get; private set; }

        public bool IsSupportVariableTag { get; private set; }

        public bool IsSupportCloud { get; private set; }

        public int MaxStructTag { get; private set; }

        public bool Limfun { get; private set; }

        public bool IsGimped { get; private set; }

        public int SimulateRam { get; private set; }

        public string Runtime { get; private set; }

        public List<string> SubRuntimes { get; private set; }

        public string WindowTitle { get; private set; }

        public Collection<PortConfig> Ports { get; private set; }

        IEnumerable<IPortConfig> IPortConfigAbles.IPortConfigs
        {
            // Returns the Ports collection itself, typed as the interface.
            get { return Ports; }
        }

        public Collection<RegisterInfo> Registers { get; private set; }

        IEnumerable<IRegister> IHasRegisters.Registers
        {
            get { return Registers; }
        }

        public Collection<ISubCPUConfiguration> SubCPUs { get; private set; }

        #endregion

        #region Methods

        public IRegister GetRegister(uint registerId, AddressWidthType addressWidthType)
        {
            // Returns the first register whose RealId and address width both match, or null when
            // none does.
            return Registers.FirstOrDefault(t => (t.RealId == registerId) && (t.AddressWidth == addressWidthType));
        }

        public bool RegisterExists(uint registerId, AddressWidthType addressWidthType)
        {
            // True when any register's Id and address width both match.
            return Registers.Any(t => (t.Id == registerId) && (t.AddressWidth == addressWidthType));
        }

        public override string ToString()
        {
            // Returns Name, which holds the mapped name once a strategy has renamed the model.
            return Name;
        }

        /// <summary>
        /// Throws if the element has no ID or the ID is not an integer.
        /// </summary>
        public static int GetId([NotNull] XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            // Read looks at the ID attribute first and then a child element. Convert.ToInt32
            // throws FormatException for non-numeric text and OverflowException for values outside
            // the Int32 range.
            return Convert.ToInt32(Read(element, "ID"));
        }

        public static HMIConfig Load([NotNull] XElement element, [NotNull] IHmiConfigStrategy strategy)
        {
            if (strategy == null)
            {
                throw new ArgumentNullException("strategy");
            }
            // Strategy is checked before this call, and a null element then raises
            // ArgumentNullException from GetId. Mapping runs only after parsing because it needs
            // the parsed ID.
            var config = Load(element);
            if (strategy.IsNeedsMapName(config.ID))
            {
                // Only Name is replaced. RawName keeps the text from the file.
                config.Name = strategy.MapName(config.ID);
            }
            if (strategy.IsNeedsMapDescription(config.ID))
            {
                config.Description = strategy.MapDescription(config.ID);
            }
            return config;
        }

        public static HMIConfig Load2([NotNull] XElement element, [NotNull] IHmiConfigStrategy2 strategy)
        {
            if (strategy == null)
            {
                throw new ArgumentNullException("strategy");
            }
            // Follows the same steps as Load, but takes the second strategy interface.
            var config = Load(element);
            if (strategy.IsNeedsMapName(config.ID))
            {
                config.Name = strategy.MapName(config.ID);
            }
            if (strategy.IsNeedsMapDescription(config.ID))
            {
                config.Description = strategy.MapDescription(config.ID);
            }
            return config;
        }

        private static HMIConfig Load(XElement element)
        {
            var config = new HMIConfig();
            config.ID = GetId(element);
            config.RawName = Read(element, "Name");
            // Name starts equal to RawName, and a strategy may overwrite it later.
            config.Name = config.RawName;
            config.Description = Read(element, "Description");
            config.SeriesName = Read(element, "SeriesName");
            config.SubType = Read(element, "SubType");
            // A missing SupportHmi becomes an empty string here, so filtering on it never meets
            // null.
            config.SupportHmi = Read(element, "SupportHmi") ?? string.Empty;
            config.AppType = Read(element, "AppType");
            config.CpuType = Read(element, "CpuType");
            config.MainBoxPID = Read(element, "MainBoxPID");
            config.OEMID = Read(element, "OEMID");
            config.LCDSize = ReadDouble(element, "LCDSize");
            config.DisplaySize = new DisplaySize(ReadInt(element, "DisplaySizeX"), ReadInt(element, "DisplaySizeY"));
            // LogoDefault is created only when LogoDefaultX exists as an attribute or child. If
            // LogoDefaultY is then missing, its size is (X, 0).
            if (Read(element, "LogoDefaultX") != null)
            {
                config.LogoDefault = new DisplaySize(ReadInt(element, "LogoDefaultX"), ReadInt(element, "LogoDefaultY"));
            }
            config.ColorBits = ReadInt(element, "ColorBits");
            config.ColorAdjustable = ReadBool(element, "ColorAdjustable");
            config.DefaultColor = ReadInt(element, "DefaultColor");
            config.UseBgrFor16 = ReadBool(element, "UseBgrFor16");
            TPType tpType;
            // Parsing ignores case, and missing or unrecognised text gives TPType.NA.
            config.TpType = Enum.TryParse(Read(element, "TpType"), true, out tpType) ? tpType : TPType.NA;
            config.Gprs = ReadBool(element, "Gprs");
            config.Lan = ReadBool(element, "Lan");
            // The raw text is kept as a string. It is parsed separately on the next line.
            config.EthernetCount = Read(element, "EthernetCount");
            // Either source sets the flag. For example, EthernetCount "2" with no HasEthernet
            // gives true, while a missing, "0" or non-integer count with no flag gives false.
            config.HasEthernet = ReadBool(element, "HasEthernet") || ReadInt(element, "EthernetCount") > 0;
            config.USBHostCount = ReadInt(element, "USBHostCount");
            config.HasSDCard = ReadBool(element, "HasSDCard");
            config.ExtendPortCount = ReadInt(element, "ExtendPortCount");
            config.KeyCount = ReadInt(element, "KeyCount");
            config.Video = ReadInt(element, "Video");
            config.IsSupportFlink = ReadBool(element, "IsSupportFlink");
            config.IsSupportFlink2 = ReadBool(element, "IsSupportFlink2");
            config.IsSupportVariableTag = ReadBool(element, "IsSupportVariableTag");
            config.IsSupportCloud = ReadBool(element, "IsSupportCloud");
            config.MaxStructTag = ReadInt(element, "MaxStructTag");
            config.Limfun = ReadBool(element, "Limfun");
            config.IsGimped = ReadBool(element, "IsGimped");
            config.SimulateRam = ReadInt(element, "SimulateRam");
            config.Runtime = Read(element, "Runtime");
            config.WindowTitle = Read(element, "WindowTitle");

            foreach (XElement port in Children(element, "Ports", "Port"))
            {
                config.Ports.Add(new PortConfig(port));
            }
            foreach (XElement reg in Children(element, "Regs", "Reg"))
            {
                config.Registers.Add(new RegisterInfo(reg));
            }
            foreach (XElement subCpu in Children(element, "SubCPUs", "SubCPU"))
            {
                config.SubCPUs.Add(new SubCPU(subCpu));
                // Unlike Read, only the Runtime attribute is checked here, not a child element.
                // SubCPUs without that attribute add nothing, so SubRuntimes can be shorter than
                // SubCPUs and the positions in the two lists need not match.
                if (subCpu.Attribute("Runtime") != null)
                {
                    config.SubRuntimes.Add(subCpu.Attribute("Runtime").Value);
                }
            }
            return config;
        }

        private static IEnumerable<XElement> Children(XElement element, string listName, string itemName)
        {
            XElement list = element.Element(listName);
            // A missing list element yields an empty sequence. Only direct children with the item
            // name are returned, and any other child is ignored.
            return list == null ? Enumerable.Empty<XElement>() : list.Elements(itemName);
        }

        /// <summary>
        /// The attribute of that name, else the child element of that name; null when neither is there.
        /// </summary>
        [CanBeNull]
        internal static string Read([NotNull] XElement element, string name)
        {
            // If both an attribute and a child element share the name, the attribute wins. An
            // empty attribute returns an empty string, not null.
            XAttribute attribute = element.Attribute(name);
            if (attribute != null)
            {
                return attribute.Value;
            }
            XElement child = element.Element(name);
            return child == null ? null : child.Value;
        }

        private static int ReadInt(XElement element, string name)
        {
            int value;
            // Uses invariant culture and integer style, so surrounding whitespace and a leading
            // sign are accepted. Missing text, "12.5" or "0x10" all give 0.
            return int.TryParse(Read(element, name), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private static double ReadDouble(XElement element, string name)
        {
            double value;
            // Uses invariant culture with float style, so "7.0" and "1e2" parse. "7,0" or missing
            // text gives 0.
            return double.TryParse(Read(element, name), NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        private static bool ReadBool(XElement element, string name)
        {
            string value = Read(element, name);
            // Compares after trimming, so " 1 " and "TRUE" count as true. "0", "yes" and missing
            // values are false.
            return value != null && (value.Trim() == "1" || value.Trim().Equals("true", StringComparison.OrdinalIgnoreCase));
        }

        #endregion
    }
}
