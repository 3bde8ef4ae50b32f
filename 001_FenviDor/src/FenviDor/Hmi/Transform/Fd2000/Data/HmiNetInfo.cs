using System;
using System.Xml.Serialization;



namespace FenviDor.Hmi.Transform.Fd2000.Data
{
    /// <summary>
    /// 用于配置转换  
    /// </summary>
    [Serializable]
    public class HmiNetInfo
    {
        /// <summary>
        /// Ip
        /// </summary>
        [XmlElement("IP")]
        public string Ip { get; set; }


        /// <summary>
        /// SubNetMask
        /// </summary>
        [XmlElement("SubNetMask")]
        public string SubNetMask { get; set; }


        /// <summary>
        /// Port
        /// </summary>
        [XmlElement("Port")]
        public int Port { get; set; }


        /// <summary>
        /// Gateway
        /// </summary>
        [XmlElement("Gateway")]
        public string Gateway { get; set; }
    }
}
