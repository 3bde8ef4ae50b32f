namespace FenviDor.Hmi.DeviceTag.IconCipImport.IconCipHelp
{
    /// <summary>
    /// A controller-scope variable of the exported tag file; GroupName is the group the
    /// conversion lists it under. Read like parameters and local variables ("Dimensions").
    /// </summary>
    public class IconCipVariable
    {
        [System.Xml.Serialization.XmlAttribute("Name")]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlAttribute("GroupName")]
        public string GroupName { get; set; }

        [System.Xml.Serialization.XmlAttribute("DataType")]
        public string DataType { get; set; }

        [System.Xml.Serialization.XmlAttribute("Dimensions")]
        public string Dimension { get; set; }

        [System.Xml.Serialization.XmlAttribute("ExternalAccess")]
        public string ExternalAccess { get; set; }

        [System.Xml.Serialization.XmlElement("Description")]
        public string Description { get; set; }
    }

    /// <summary>
    /// A program of the exported tag file with its own variables; the conversion lists them
    /// under "Program:" and the program's name.
    /// </summary>
    public class IconVariableProgram
    {
        [System.Xml.Serialization.XmlAttribute("Name")]
        public string Name { get; set; }

        [System.Xml.Serialization.XmlElement("Description")]
        public string Description { get; set; }

        [System.Xml.Serialization.XmlArray("Variables")]
        [System.Xml.Serialization.XmlArrayItem("Variable")]
        public IconCipVariable[] Variable { get; set; } = new IconCipVariable[0];
    }
}
