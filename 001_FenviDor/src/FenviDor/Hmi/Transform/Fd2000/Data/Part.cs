using System;
using System.Xml.Serialization;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Transform.Fd2000.Data
{
    /// <summary>
    /// 画面上的一个元件；Type 为元件种类名，转换时按它找对应的转换器。
    /// </summary>
    [Serializable]
    public class Part
    {
        [XmlAttribute("Type")]
        public string Type { get; set; }

        [CanBeNull, XmlElement("Position")]
        public PositionWithLockStatus Position { get; set; }
    }
}
