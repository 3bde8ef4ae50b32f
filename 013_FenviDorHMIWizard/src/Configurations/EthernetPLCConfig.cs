/*
 * Builds an Ethernet PLC configuration on top of PLCConfig, either blank from an id and name or
 * parsed from a saved element. When parsed, its EthernetSettings child and optional attributes
 * fill the Ethernet, OPC UA flag, map threshold, string length and G-code values. Parsing a
 * GcodePath attribute also writes a process-wide static value in AddressHelper, so the last
 * configuration loaded decides it.
 */
using System;
using System.Xml.Linq;

namespace FenviDor.HMIWizard.Configurations
{
    public class EthernetPLCConfig : PLCConfig
    {
        public EthernetPLCConfig()
        { }

        /// <summary>
        /// Only this constructor creates an empty OPCUAConfigInfo; the element constructor does not
        /// assign it.
        /// </summary>
        public EthernetPLCConfig(int id, string name): base(id, name)
        {
            this.EthernetSetting = new EthernetSetting();
            this.OPCUAConfigInfo = new OPCUAConfigInfo();
        }

        public EthernetPLCConfig(XElement elem): base(elem)
        {
            // The EthernetSettings child must exist, because EthernetSetting reads its attributes
            // with no null check.
            EthernetSetting = new EthernetSetting(elem.Element("EthernetSettings"));
            if (elem.Attribute("IsOPCUAConfig") != null)
            {
                this.IsOPCUAConfig = Convert.ToBoolean(elem.Attribute("IsOPCUAConfig").Value);
            }
            //产地图的阈值
            int generateMapThreshold = 0;
            if (elem.Attribute("GenerateMapThreshold") != null)
            {
                int.TryParse(elem.Attribute("GenerateMapThreshold").Value, out generateMapThreshold);
            }
            this.GenerateMapThreshold = generateMapThreshold;

            // int.TryParse writes 0 to its out value when parsing fails, so the default 200
            // survives only when the attribute is absent; DefaultStringLength="abc" gives 0.
            int defaultStringLength = 200;
            if (elem.Attribute("DefaultStringLength") != null)
            {
                int.TryParse(elem.Attribute("DefaultStringLength").Value, out defaultStringLength);
            }
            this.DefaultStringLength = defaultStringLength;

            bool supportGcode = false;
            if(elem.Attribute("SupportGcode") != null)
            {
                bool.TryParse(elem.Attribute("SupportGcode").Value, out supportGcode);
            }
            this.SupportGcode = supportGcode;
            // As with the string length, -1 remains only when there is no attribute; an unparsable
            // value gives 0.
            int gcodePath = -1;
            if(elem.Attribute("GcodePath") != null)
            {
                int.TryParse(elem.Attribute("GcodePath").Value, out gcodePath);

                // The static value is set only when the attribute exists; in an unchecked context
                // a value of -1 becomes 4294967295 after the cast.
                FenviDor.Hmi.Address.AddressHelper.GCodeValue = (uint)gcodePath;
            }
            this.GcodePath = gcodePath;
            

        }

        public EthernetSetting EthernetSetting { get; private set; }

        public bool IsOPCUAConfig { get; set; }

        public OPCUAConfigInfo OPCUAConfigInfo { get; set; }

        /// <summary>
        /// 一个ZTerminal地址块的最大长度，超出这个长度ZT会生成map文件到HMI
        /// 用于解决某些目标数据较多时，发不过来的问题
        /// </summary>
        public int GenerateMapThreshold { get; set; }

        /// <summary>
        /// 主要是为了兼容HMIWizard的AsciiString变量自动生成添加Length属性
        /// 1.9.2增加此变量
        /// </summary>
        public int DefaultStringLength { get; set; }

        public bool SupportGcode { get; set; }

        public int GcodePath { get; set; }
    }
}
