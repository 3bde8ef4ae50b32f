using System;
using System.Xml.Serialization;



namespace FenviDor.Hmi.Transform.Fd2000.Data
{
    /// <summary>
    /// 是一个循环，每个循环中能够调用一个或者多个HMI工程。
    /// </summary>
    [Serializable]
    public class Hmi
    {
        /// <summary>
        /// 系统ID
        /// </summary>
        [XmlAttribute("SystemID")]
        public int SystemId { get; set; }


        /// <summary>
        /// 项目ID
        /// </summary>
        [XmlAttribute("ProjectID")]
        public int ProjectId { get; set; }

        /// <summary>
        /// HMI循环内所有对象的默认属性
        /// </summary>
        [Torvoto.Annotations.CanBeNull]
        [XmlElement("Info")]
        public HmiInfo Info { get; set; }
    }
}
