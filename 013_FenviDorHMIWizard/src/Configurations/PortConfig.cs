using System;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// HMI 型号的一个通讯口（COM1、COM2…）及其支持的通讯方式，取自 HMIType 的 Ports/Port 节点。
    /// </summary>
    public class PortConfig : IPortConfig
    {
        public PortConfig(int id, string deviceName)
        {
            ID = id;
            DeviceName = deviceName;
            CommunicationTypes = new Collection<CommunicationType>();
        }

        /// <summary>
        /// &lt;Port ID="0" DeviceName="COM1"&gt;&lt;CommunicationType&gt;RS232&lt;/CommunicationType&gt;…&lt;/Port&gt;
        /// </summary>
        public PortConfig(XElement element)
            : this(Convert.ToInt32(HMIConfig.Read(element, "ID")), HMIConfig.Read(element, "DeviceName"))
        {
            foreach (XElement type in element.Elements("CommunicationType"))
            {
                CommunicationTypes.Add((CommunicationType)Enum.Parse(typeof(CommunicationType), type.Value.Trim().Replace("-", "_")));
            }
        }

        public int ID { get; private set; }

        public string DeviceName { get; private set; }

        public Collection<CommunicationType> CommunicationTypes { get; private set; }

        public override string ToString()
        {
            return DeviceName;
        }
    }
}
