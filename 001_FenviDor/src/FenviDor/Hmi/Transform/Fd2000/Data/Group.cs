using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Transform.Fd2000.Data
{
    /// <summary>
    /// 组合：一个位置下的若干元件、图符和子组合。
    /// </summary>
    [Serializable]
    public class Group
    {
        [CanBeNull, XmlElement("Position")]
        public PositionWithLockStatus Position { get; set; }

        [CanBeNull, XmlArray("GParts")]
        [XmlArrayItem("Part", typeof(Part))]
        [XmlArrayItem("Group", typeof(Group))]
        [XmlArrayItem("draw", typeof(Draw))]
        public List<object> GParts { get; set; }
    }
}
