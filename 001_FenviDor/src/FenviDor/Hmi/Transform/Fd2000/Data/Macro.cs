using System;
using System.Xml.Serialization;

namespace FenviDor.Hmi.Transform.Fd2000.Data
{
    /// <summary>
    /// 源工程中的一个宏（名称与源码）。
    /// </summary>
    [Serializable]
    public class Macro
    {
        [XmlAttribute("ID")]
        public int Id { get; set; }

        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlText]
        public string Source { get; set; }
    }
}
