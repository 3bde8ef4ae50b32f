using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Transform.Fd2000.Data
{
    /// <summary>
    /// 文本库的一条文本：名称、状态数，每个状态按语言顺序各有一段文本。
    /// </summary>
    [Serializable]
    public class LableText
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("StateCount")]
        public int StateCount { get; set; }

        [XmlElement("State")]
        [CanBeNull]
        public List<State> States { get; set; }
    }
}
