/*
 * Maps a symbol configuration XML document onto classes for XmlSerializer. The root holds a
 * header, a type list and a node list. The type list gathers the array, simple and user-defined
 * type elements into separate arrays. Array types carry integer dimension ranges, and simple types
 * keep their subrange borders as raw strings.
 */
using System.Xml;
using System.Xml.Serialization;

namespace FenviDor.HMIWizard.Configurations.VariableTag.VariableTagParser
{
  /// <summary>
  /// With no ElementName on XmlRoot, the root element takes the type name Symbolconfiguration
  /// within the given namespace.
  /// </summary>
  [XmlTypeAttribute(TypeName = "Symbolconfiguration")]
  [XmlRootAttribute(Namespace = "http://www.3s-software.com/schemas/Symbolconfiguration.xsd", IsNullable = false)]
  public class CodesysSymbolConfiguration
  {
    /// <summary>
    /// Typed as object, so the header's contents are not mapped to any class here.
    /// </summary>
    public object Header { get; set; }
    public CodesysSymbolTypeList TypeList { get; set; }
    public CodesysSymbolNodeList NodeList { get; set; }
  }

  public class CodesysSymbolTypeList
  {
    /// <summary>
    /// XmlElement on an array reads repeated TypeArray children directly under TypeList, with no
    /// wrapper element. Each match becomes one entry.
    /// </summary>
    [XmlElement("TypeArray")]
    public CodesysSymbolTypeArray[] TypeArrayItems { get; set;}

    [XmlElement("TypeSimple")]
    public CodesysSymbolTypeSimple[] TypeSimpleItems { get; set;}

    [XmlElement("TypeUserDef")]
    public CodesysSymbolTypeUserDef[] TypeUserDefItems{ get; set;}
  }

  public class CodesysSymbolTypeArray
  {
    [XmlElement("ArrayDim")]
    public CodesysSymbolArrayDim[] ArrayDims { get; set; }

    [XmlAttribute("name")]
    public string Name { get; set; }
    [XmlAttribute("typeclass")]
    public string TypeClass { get; set; }
    [XmlAttribute("iecname")]
    public string IecName { get; set; }
    [XmlAttribute("basetype")]
    public string BaseType { get; set; }
  }
  public class CodesysSymbolArrayDim
  {
    /// <summary>
    /// Parsed as Int32, so a non-numeric range attribute makes deserialization fail. For example,
    /// minrange="0" maxrange="9" gives ArrStart 0 and ArrEnd 9.
    /// </summary>
    [XmlAttribute("minrange")]
    public int ArrStart { get; set; }
    [XmlAttribute("maxrange")]
    public int ArrEnd { get; set; }
  }
  public class CodesysSymbolTypeSimple
  {
    [XmlAttribute("name")]
    public string Name { get; set; }
    [XmlAttribute("typeclass")]
    public string TypeClass { get; set; }
    [XmlAttribute("iecname")]
    public string IecName { get; set; }
    [XmlAttribute("basetype")]
    public string BaseType { get; set; }
    /// <summary>
    /// The underlyingtype attribute lands in SubrangeType. The borders below stay unconverted
    /// strings.
    /// </summary>
    [XmlAttribute("underlyingtype")]
    public string SubrangeType { get; set; }
    [XmlAttribute("lowerborder")]
    public string LowerBorder { get; set; }
    [XmlAttribute("upperborder")]
    public string UpperBorder { get; set; }
  }
  public class CodesysSymbolNodeList
  {
    /// <summary>
    /// Not an array, so only a single Node element maps into this property.
    /// </summary>
    [XmlElement("Node")]
    public CodesysSymbolNodeListRoot RootNode { get; set; }
  }
}
