using System;
using System.Xml.Serialization;


namespace FenviDor.Hmi.Transform.Fd2000.Data
{
    /// <summary>
    ///配置文件转换程序使用的对象
    /// </summary>
    [Serializable]
    public class HmiInfo
    {
        /// <summary>
        /// 配置转换用的网络信息
        /// </summary>
        [XmlElement("NetInfo")]
        [Torvoto.Annotations.CanBeNull]
        public HmiNetInfo NetInfo { get; set; }


        /// <summary>
        /// 控制转换用的网络信息
        /// </summary>
        [XmlElement("ExtInfo")]
        [Torvoto.Annotations.CanBeNull]
        public HmiExtInfo ExtInfo { get; set; }

    }
}
