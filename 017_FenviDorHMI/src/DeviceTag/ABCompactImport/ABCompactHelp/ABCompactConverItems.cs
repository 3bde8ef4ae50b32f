using System.Xml.Serialization;

namespace FenviDor.Hmi.DeviceTag.ABCompactImport.ABCompactHelp
{
    /// <summary>
    /// An element of an array's data (Array/Element): its index and, for an array of structures, the structure.
    /// </summary>
    public class Elements
    {
        [XmlAttribute("Index")]
        public string Index { get; set; }

        [XmlElement("Structure")]
        public Structure Structure { get; set; }
    }

    /// <summary>
    /// A member of a structure's data (Structure/DataValueMember).
    /// </summary>
    public class DataValueMember
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("DataType")]
        public string DataType { get; set; }

        [XmlAttribute("Value")]
        public string Value { get; set; }
    }

    /// <summary>
    /// A module connection (Connections/Connection) with its input and output tags.
    /// </summary>
    public class Connects
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlElement("InputTag")]
        public PutTag InputTag { get; set; }

        [XmlElement("OutputTag")]
        public PutTag OutputTag { get; set; }
    }
}
