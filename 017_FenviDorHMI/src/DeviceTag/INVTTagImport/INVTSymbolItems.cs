using System.Xml.Serialization;

namespace FenviDor.Hmi.DeviceTag.INVTTagImport
{
    /// <summary>
    /// A built-in type of the INVT symbol file (TypeList/TypeSimple): its name and size in bytes.
    /// </summary>
    public class INVTSymbolTypeSimple
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Size")]
        public string Size { get; set; }
    }

    /// <summary>
    /// A user structure (UserDefineStruct/Struct): its name, size in bytes and members.
    /// </summary>
    public class INVTUserDefineStructs
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Size")]
        public string Size { get; set; }

        [XmlElement("StructItem")]
        public INVTUserStructItems[] StructItems { get; set; }
    }

    /// <summary>
    /// A member of a user structure: name, type ("INT", "INT[10]", a structure name) and byte offset in the structure.
    /// </summary>
    public class INVTUserStructItems
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Type")]
        public string Type { get; set; }

        [XmlAttribute("ByteOffset")]
        public string ByteOffset { get; set; }
    }

    /// <summary>
    /// A user variable (UserDefineVars/VarItem): name, type and byte offset in the device memory.
    /// </summary>
    public class INVTUserDefineVars
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Type")]
        public string Type { get; set; }

        [XmlAttribute("ByteOffset")]
        public string ByteOffset { get; set; }
    }

    /// <summary>
    /// A built-in variable of the device (SoftWareElems/ElemItem).
    /// </summary>
    public class INVTSoftWareElemsItems
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Type")]
        public string Type { get; set; }

        [XmlAttribute("ByteOffset")]
        public string ByteOffset { get; set; }
    }
}
