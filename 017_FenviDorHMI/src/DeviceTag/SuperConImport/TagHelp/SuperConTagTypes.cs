using System.Xml.Serialization;

namespace FenviDor.Hmi.DeviceTag.SuperConImport.TagHelp
{
    /// <summary>
    /// One "Tag" row of the GCS export's TagList or TagListSafety. Every value is read as text; SuperConVarConver parses
    /// the offsets. The attribute names follow the member names (not seen in a file: to check against one).
    /// </summary>
    public class Tags
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Index")]
        public string Index { get; set; }

        [XmlAttribute("Offset")]
        public string Offset { get; set; }

        [XmlAttribute("BitOffset")]
        public string BitOffset { get; set; }

        [XmlAttribute("DataType")]
        public string DataType { get; set; }

        /// <summary>"ReadOnly" marks a read-only tag.</summary>
        [XmlAttribute("AccessRight")]
        public string AccessRight { get; set; }

        [XmlAttribute("Desc")]
        public string Desc { get; set; }
    }

    /// <summary>
    /// One memory "Area" of the export's MemInfo list. The converter reads none of its values.
    /// </summary>
    public class MemInfo
    {
    }

    /// <summary>
    /// A named array type of the DataTypeList: its element type, element count and total byte size.
    /// </summary>
    public class Arrays
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("ElementDataType")]
        public string ElementDataType { get; set; }

        [XmlAttribute("ElementNum")]
        public string ElementNum { get; set; }

        [XmlAttribute("Size")]
        public string Size { get; set; }
    }

    /// <summary>
    /// A named structure type of the DataTypeList: its byte size and its members, in order.
    /// </summary>
    public class Struct
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Size")]
        public string Size { get; set; }

        [XmlElement("Element")]
        public Element[] Elements { get; set; }
    }

    /// <summary>
    /// A structure member; its offsets count from the start of the structure.
    /// </summary>
    public class Element
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("DataType")]
        public string DataType { get; set; }

        [XmlAttribute("Offset")]
        public string Offset { get; set; }

        [XmlAttribute("BitOffset")]
        public string BitOffset { get; set; }

        [XmlAttribute("Desc")]
        public string Desc { get; set; }
    }
}
