using System.Xml.Linq;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// PLC config of a serial driver read from XML, including the SerialSettings child element.
    /// </summary>
    public class SerialPLCConfig : PLCConfig
    {
        public SerialPLCConfig()
        { }

        public SerialPLCConfig(int id, string name) : base(id, name)
        {
            this.SerialSetting = new SerialSetting();
        }

        public SerialPLCConfig(XElement elem) : base(elem)
        {
            // The SerialSettings child is required, as EthernetSettings is for an Ethernet driver.
            this.SerialSetting = new SerialSetting(elem.Element("SerialSettings"));
        }

        public SerialSetting SerialSetting { get; private set; }
    }
}
