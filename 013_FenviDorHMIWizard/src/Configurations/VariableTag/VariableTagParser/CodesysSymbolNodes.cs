using System.Xml.Serialization;

namespace FenviDor.HMIWizard.Configurations.VariableTag.VariableTagParser
{
  /// <summary>
  /// The symbol file's NodeList root node (the application); its child nodes are the variable
  /// lists and programs, theirs the variables.
  /// </summary>
  public class CodesysSymbolNodeListRoot
  {
    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlElement("Node")]
    public CodesysSymbolNode[] Nodes { get; set; }
  }

  /// <summary>
  /// A folder node (no type) holding child nodes, or a variable node naming its type.
  /// </summary>
  public class CodesysSymbolNode
  {
    [XmlAttribute("name")]
    public string Name { get; set; }

    [XmlAttribute("type")]
    public string Type { get; set; }

    [XmlAttribute("access")]
    public string Access { get; set; }

    [XmlElement("Comment")]
    public string Comment { get; set; }

    [XmlElement("Node")]
    public CodesysSymbolNode[] Nodes { get; set; }
  }

  /// <summary>
  /// A user-defined type: a structure (its elements are the members) or an enumeration (based on
  /// basetype).
  /// </summary>
  public class CodesysSymbolTypeUserDef
  {
    [XmlElement("UserDefElement")]
    public CodesysSymbolUserDefElement[] UserDefElements { get; set; }

    [XmlAttribute("name")]
    public string Name { get; set; }
    [XmlAttribute("typeclass")]
    public string TypeClass { get; set; }
    [XmlAttribute("iecname")]
    public string IecName { get; set; }
    [XmlAttribute("basetype")]
    public string BaseType { get; set; }
  }

  public class CodesysSymbolUserDefElement
  {
    [XmlAttribute("iecname")]
    public string IecName { get; set; }
    [XmlAttribute("type")]
    public string Type { get; set; }

    [XmlElement("Comment")]
    public string Comment { get; set; }
  }
}
