/*
 * Turns one settings XElement into typed communication options for a PLC connection. These are the
 * required timeouts and packet sizes, optional session and CPU addressing values, an optional
 * start-address shift and per-width byte orders. Attributes read through Attribute(...).Value must
 * exist, while the others fall back to defaults when absent. EthernetSetting reuses the same
 * element and adds its address, port and list-read values after the base constructor has parsed
 * it.
 */
using System;
using System.Linq;
using System.Xml.Linq;
using FenviDor.Hmi.Device;

namespace FenviDor.HMIWizard.Configurations
{
    public class CommonAdvanceSetting
    {
        /// <summary>
        /// Required attributes are read first. A missing one makes Attribute return null, so .Value
        /// throws NullReferenceException. A non-numeric value makes Convert.ToInt32 throw
        /// FormatException, so a partly valid element yields no object at all.
        /// </summary>
        public CommonAdvanceSetting(XElement elem)
        {
            this.PLCResponceTimeout = Convert.ToInt32(elem.Attribute("PLCResponceTimeout").Value);
            this.ProtocolTimeout1 = Convert.ToInt32(elem.Attribute("ProtocolTimeout1").Value);
            this.ProtocolTimeout2 = Convert.ToInt32(elem.Attribute("ProtocolTimeout2").Value);
            this.PacketMaxBit = Convert.ToInt32(elem.Attribute("PacketMaxBit").Value);
            this.PacketMaxWord = Convert.ToInt32(elem.Attribute("PacketMaxWord").Value);
            this.WordsBrokeInterval = Convert.ToInt32(elem.Attribute("WordsBrokeInterval").Value);
            this.BitsBrokeInterval = Convert.ToInt32(elem.Attribute("BitsBrokeInterval").Value);

            // The XML name ProtocolInterval feeds CommunicationInterval; when the attribute is
            // absent the property stays 0.
            XAttribute protocolIntervalAttr = elem.Attributes().FirstOrDefault(t => t.Name == "ProtocolInterval");
            if (protocolIntervalAttr != null)
                this.CommunicationInterval = Convert.ToInt32(protocolIntervalAttr.Value);

            // LTSAP and RTSAP are nullable, so an absent attribute stays null instead of reading
            // as 0.
            XAttribute ltsapAttr = elem.Attributes().FirstOrDefault(t => t.Name == "LTSAP");
            if (ltsapAttr != null)
                this.LTSAP = Convert.ToInt32(ltsapAttr.Value);

            XAttribute rtsapAttr = elem.Attributes().FirstOrDefault(t => t.Name == "RTSAP");
            if (rtsapAttr != null)
                this.RTSAP = Convert.ToInt32(rtsapAttr.Value);

            // Only the exact text "1" enables CPU settings; "true", "True" or a missing attribute
            // all give false.
            var cpuSettingEnabledAttr = elem.Attributes().FirstOrDefault(t => t.Name == "CPUSettingEnabled");
            this.CpuSettingEnabled = cpuSettingEnabledAttr != null && cpuSettingEnabledAttr.Value == "1";

            // CPU values are read only when enabled, so with CPUSettingEnabled="0" any CPUBase or
            // CPUSlot attribute is ignored and the properties keep 0.
            if (this.CpuSettingEnabled)
            {
                // Enum.Parse here is case-sensitive and throws ArgumentException on an unknown
                // name; a numeric string is accepted as the underlying value.
                XAttribute cpuConnectinTypeAttr = elem.Attributes().FirstOrDefault(t => t.Name == "CpuConnectionType");
                if (cpuConnectinTypeAttr != null)
                    this.CpuConnectionType = (CpuConnectionType)Enum.Parse(typeof(CpuConnectionType), cpuConnectinTypeAttr.Value);

                XAttribute cpuBaseAttr = elem.Attributes().FirstOrDefault(t => t.Name == "CPUBase");
                if (cpuBaseAttr != null)
                    this.CpuBase = Convert.ToInt32(cpuBaseAttr.Value);

                XAttribute cpuSlotAttr = elem.Attributes().FirstOrDefault(t => t.Name == "CPUSlot");
                if (cpuSlotAttr != null)
                    this.CpuSlot = Convert.ToInt32(cpuSlotAttr.Value);
            }
            // Unlike CPUSettingEnabled, this flag goes through Convert.ToBoolean, which takes
            // "true" or "False" in any case but throws FormatException on "1".
            this.HasShiftStartAddress = elem.Attribute("HasShiftStartAddress") != null && Convert.ToBoolean(elem.Attribute("HasShiftStartAddress").Value);
            if (this.HasShiftStartAddress)
            {
                // BaseAddressNo is read only when the shift is on, and an absent attribute gives
                // 0.
                var baseAddressNoAttr = elem.Attributes().FirstOrDefault(t => t.Name == "BaseAddressNo");
                this.BaseAddressNo = baseAddressNoAttr == null ? 0 : Convert.ToInt32(baseAddressNoAttr.Value);
            }
            // The five byte-order attributes map by width (U16 to WordOrder, U32 to DWordOrder,
            // float, U64 to QWordOrder, double), and each defaults to 0 when absent.
            var u16ByteOrder = elem.Attributes().FirstOrDefault(t => t.Name == "U16ByteOrder");
            this.WordOrder = u16ByteOrder != null ? Convert.ToInt32(u16ByteOrder.Value) : 0;

            var u32ByteOrder = elem.Attributes().FirstOrDefault(t => t.Name == "U32ByteOrder");
            this.DWordOrder = u32ByteOrder != null ? Convert.ToInt32(u32ByteOrder.Value) : 0;

            var uFloatByteOrder = elem.Attributes().FirstOrDefault(t => t.Name == "UFloatByteOrder");
            this.FloatOrder = uFloatByteOrder != null ? Convert.ToInt32(uFloatByteOrder.Value) : 0;

            var u64ByteOrder = elem.Attributes().FirstOrDefault(t => t.Name == "U64ByteOrder");
            this.QWordOrder = u64ByteOrder != null ? Convert.ToInt32(u64ByteOrder.Value) : 0;

            var uDoubleByteOrder = elem.Attributes().FirstOrDefault(t => t.Name == "UDoubleByteOrder");
            this.DoubleOrder = uDoubleByteOrder != null ? Convert.ToInt32(uDoubleByteOrder.Value) : 0;
        }

        /// <summary>
        /// Leaves every value at its type default: 0 for the ints, null for LTSAP and RTSAP, and
        /// false for both flags.
        /// </summary>
        public CommonAdvanceSetting()
        {
        }

        public int PLCResponceTimeout { get; private set; }
        public int ProtocolTimeout1 { get; private set; }
        public int ProtocolTimeout2 { get; private set; }
        public int WordsBrokeInterval { get; private set; }
        public int BitsBrokeInterval { get; private set; }
        public int PacketMaxBit { get; private set; }
        public int PacketMaxWord { get; private set; }
        public int CommunicationInterval { get; private set; }
        public int? LTSAP { get; private set; }
        public int? RTSAP { get; private set; }
        /// <summary>
        /// From here on the setters are public, so these values can be changed after parsing; the
        /// properties above can only be set by the constructor.
        /// </summary>
        public bool CpuSettingEnabled { get; set; }
        public CpuConnectionType CpuConnectionType { get; set; }
        public int CpuBase { get; set; }
        public int CpuSlot { get; set; }

        public bool HasShiftStartAddress { get; set; }
        public int BaseAddressNo { get; set; }
        public int WordOrder { get; set; }
        public int DWordOrder { get; set; }
        public int FloatOrder { get; set; }
        public int QWordOrder { get; set; }
        public int DoubleOrder { get; set; }
    }

    /// <summary>
    /// Adds endpoint values to the common settings, read from the same element after the base
    /// constructor has parsed its attributes.
    /// </summary>
    public class EthernetSetting : CommonAdvanceSetting
    {
        public EthernetSetting() : base()
        { }
        public EthernetSetting(XElement elem) : base(elem)
        {
            // IP and Port are required just like the base attributes; ListRead, MaxList and
            // ExlibPath are optional and leave 0, 0 and null when absent.
            IP = elem.Attribute("IP").Value;
            Port = Convert.ToInt32(elem.Attribute("Port").Value);
            if (elem.Attribute("ListRead") != null)
            {
                ListRead = Convert.ToInt32(elem.Attribute("ListRead").Value);
            }
            if (elem.Attribute("MaxList") != null)
            {
                MaxList = Convert.ToInt32(elem.Attribute("MaxList").Value);
            }
            if (elem.Attribute("ExlibPath") != null)
            {
                // The XML attribute ExlibPath is kept as raw text under the name Exlib.
                Exlib = elem.Attribute("ExlibPath").Value;
            }
        }

        public string IP { get; private set; }
        public int Port { get; private set; }
        //1 支持list读取
        public int ListRead { get; private set; }
        public int MaxList { get; private set; }
        public string Exlib { get; private set; }
    }
}
