using System;
using System.Xml.Serialization;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Transform.Fd2000.Data
{
    /// <summary>
    /// 画面上的一个图符（文字、线、矩形…）；Type 为图符种类名，Source 为其内容（文字图符的文字）。
    /// </summary>
    [Serializable]
    public class Draw
    {
        [XmlAttribute("Type")]
        public string Type { get; set; }

        [CanBeNull, XmlElement("Position")]
        public PositionWithLockStatus Position { get; set; }

        [XmlIgnore]
        public bool LockStatus
        {
            get { return Position != null && Position.LockStatus; }
        }

        [CanBeNull, XmlElement("Source")]
        public string Source { get; set; }
    }
}
