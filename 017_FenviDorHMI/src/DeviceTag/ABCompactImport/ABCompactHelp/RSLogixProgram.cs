using System.Xml.Serialization;

namespace FenviDor.Hmi.DeviceTag.ABCompactImport.ABCompactHelp
{
    /// <summary>
    /// A program of the controller (Programs/Program) with its program-scoped tags; their names are
    /// read as "Program:&lt;Name&gt;.&lt;tag&gt;".
    /// </summary>
    public class RSLogixProgram
    {
        [XmlAttributeAttribute("Name")]
        public string Name { get; set; }

        [XmlArrayAttribute("Tags")]
        [XmlArrayItemAttribute("Tag")]
        public RSLogixTagInfo[] RSLogixProgramTags { get; set; }
    }

    /// <summary>
    /// A DataValueMember of a tag's structure data: a member's name and type.
    /// </summary>
    public class RSLogixTagDataMember
    {
        [XmlAttributeAttribute("Name")]
        public string Name { get; set; }

        [XmlAttributeAttribute("DataType")]
        public string DataType { get; set; }
    }
}
