/*
 * Object model for XmlSerializer that reads an RSLogix 5000 XML export: a root holding one
 * Controller, which has arrays for DataTypes, Modules, Tags and Programs. Properties marked
 * XmlArray map to a wrapper element with repeated child items. XmlElement on an array maps
 * repeated elements placed directly under the parent, with no wrapper. Tag data nests recursively:
 * structures hold array members whose elements hold structures again, so a tree of any depth is
 * read. The serializer skips elements or attributes with no matching property, and absent ones
 * leave properties null, or false for booleans.
 */
using System;
using System.Xml.Serialization;

namespace FenviDor.Hmi.DeviceTag.ABCompactImport.ABCompactHelp
{
    /// <summary>
    /// With no XmlRoot attribute, XmlSerializer takes the root element name from this type name, so
    /// the document root must be RSLogix5000Content.
    /// </summary>
    [XmlTypeAttribute(TypeName = "RSLogix5000Content")]
    public class RSLogixTagModel
    {
        #region Properties

        [XmlElementAttribute("Controller")]
        public RSLogixController Controller { get; set; }

        #endregion
    }

    public class RSLogixController
    {
        #region Constructors

        #endregion

        #region Fields

        #endregion

        #region Properties

        /// <summary>
        /// Read from a DataTypes wrapper holding DataType items; if the wrapper is missing, this
        /// stays null rather than empty.
        /// </summary>
        [XmlArrayAttribute("DataTypes")]
        [XmlArrayItemAttribute("DataType")]
        public RSLogixDataType[] RSLogixDataTypes { get; set; }

        [XmlArrayAttribute("Modules")]
        [XmlArrayItemAttribute("Module")]
        public RSLogixModule[] RSLogixModules { get; set; }

        [XmlArrayAttribute("Tags")]
        [XmlArrayItemAttribute("Tag")]
        public RSLogixTagInfo[] RSLogixTags { get; set; }

        [XmlArrayAttribute("Programs")]
        [XmlArrayItemAttribute("Program")]
        public RSLogixProgram[] RSLogixPrograms { get; set; }
        #endregion
    }
    
    /// <summary>
    /// One DataType entry: its name, class and family are kept as raw attribute strings, and its
    /// members sit in a Members wrapper.
    /// </summary>
    public class RSLogixDataType
    {
        #region Constructros

        #endregion

        #region Fields

        #endregion

        #region Properties

        [XmlAttributeAttribute("Name")]
        public string Name { get; set; }

        [XmlAttributeAttribute("Class")]
        public string Class { get; set; }

        [XmlAttributeAttribute("Family")]
        public string Family { get; set; }
        
        [XmlArrayAttribute("Members")]
        [XmlArrayItemAttribute("Member")]
        public RSLogixDataTypeMember[] Members { get; set; }
        #endregion
    }

    public class RSLogixDataTypeMember
    {
        #region Constructors

        #endregion

        #region Fields

        #endregion

        #region Properties

        [XmlAttributeAttribute("Name")]
        public string Name { get; set; }

        [XmlAttributeAttribute("DataType")]
        public string DataType { get; set; }
        
        /// <summary>
        /// The attribute read here is the singular Dimension, unlike the Dimensions attribute used
        /// by tags and array members.
        /// </summary>
        [XmlAttributeAttribute("Dimension")]
        public string Dimension { get; set; }

        /// <summary>
        /// Parsed as an XML boolean; when the attribute is missing, the property stays false.
        /// </summary>
        [XmlAttributeAttribute("Hidden")]
        public bool Hidden { get; set; }
        #endregion
    }

    /// <summary>
    /// ParentModule is a name reference rather than nesting, so modules come back as one flat
    /// array.
    /// </summary>
    public class RSLogixModule
    {
        #region Constructors

        #endregion

        #region Fields

        #endregion

        #region Properties

        [XmlAttributeAttribute("Name")]
        public string Name { get; set; }

        [XmlAttributeAttribute("CatalogNumber")]
        public string CatalogNumber { get; set; }

        [XmlAttributeAttribute("ParentModule")]
        public string ParentModule { get; set; }

        [XmlArrayAttribute("Ports")]
        [XmlArrayItemAttribute("Port")]
        public RSLogixModulePort[] Ports { get; set; }
        
        /// <summary>
        /// The single Communications child holding the module's config tag and connections; null
        /// when the element is absent.
        /// </summary>
        [XmlElementAttribute("Communications")]
        public RSLogixModuleCommunications Communication { get; set; }

        #endregion

        #region Other

        #endregion
    }

    /// <summary>
    /// Id and Address are kept as strings, with no numeric parsing.
    /// </summary>
    public class RSLogixModulePort
    {
        #region Constructors

        #endregion

        #region Fields

        #endregion

        #region Properties

        [XmlAttributeAttribute("Id")]
        public string Id { get; set; }

        [XmlAttributeAttribute("Address")]
        public string Address { get; set; }

        #endregion

        #region Other
        #endregion
    }

    public class RSLogixModuleCommunications
    {
        #region Constructors

        #endregion

        #region Fields

        #endregion

        #region Properties
        
        /// <summary>
        /// ConfigTag is a wrapper whose Data children become this array, each with the same shape
        /// as tag data.
        /// </summary>
        [XmlArrayAttribute("ConfigTag")]
        [XmlArrayItemAttribute("Data")]
        public RSLogixTagData[] ConfigTagDatas {get; set;}

        [XmlArrayAttribute("Connections")]
        [XmlArrayItemAttribute("Connection")]
        public RSLogixModuleComConnection[] Connections { get; set; }
        #endregion

        #region Other

        #endregion
    }

    public class RSLogixModuleComConnection
    {
        #region Constructors

        #endregion

        #region Fields

        #endregion

        #region Properties

        /// <summary>
        /// Input and output tag data each sit in their own wrapper element with Data children.
        /// </summary>
        [XmlArrayAttribute("InputTag")]
        [XmlArrayItemAttribute("Data")]
        public RSLogixTagData[] InputTagDatas { get; set; }

        [XmlArrayAttribute("OutputTag")]
        [XmlArrayItemAttribute("Data")]
        public RSLogixTagData[] OutputTagDatas { get; set; }
        #endregion

        #region Other

        #endregion
    }
    
    /// <summary>
    /// Tag attributes stay raw strings; Dimensions is not parsed into numbers here.
    /// </summary>
    public class RSLogixTagInfo
    {
        #region Constructors

        #endregion

        #region Fileds

        #endregion

        #region Properties

        /// <summary>
        /// name of tag
        /// </summary>
        [XmlAttributeAttribute("Name")]
        public string Name { get; set; }

        /// <summary>
        /// type of tag
        /// </summary>
        [XmlAttributeAttribute("TagType")]
        public string TagType { get; set; }

        [XmlAttributeAttribute("AliasFor")]
        public string AliasFor { get; set; }
        
        /// <summary>
        /// base on alias
        /// </summary>
        [XmlAttributeAttribute("DataType")]
        public string DataType { get; set; }

        [XmlAttributeAttribute("Dimensions")]
        public string Dimensions { get; set; }

        /// <summary>
        /// There is no wrapper: each Data element directly under Tag becomes one entry, told apart
        /// by its Format attribute.
        /// </summary>
        [XmlElementAttribute("Data")]
        public RSLogixTagData[] Datas { get; set; }

        #endregion
    }

    /// <summary>
    /// Each of DataValue, Array and Structure is set only if that child element appears, so readers
    /// must check all three for null.
    /// </summary>
    public class RSLogixTagData
    {
        #region Constructors

        #endregion

        #region Fields

        #endregion

        #region Properties

        [XmlAttributeAttribute("Format")]
        public string Format { get; set; }

        [XmlElementAttribute("DataValue")]
        public RSLogixTagDataValue DataValue {get; set;}
        
        [XmlElementAttribute("Array")]
        public RSLogixTagDataArray Array { get; set; }

        [XmlElementAttribute("Structure")]
        public RSLogixTagDataStructure Structure { get; set; }

        #endregion
    }

    /// <summary>
    /// Only the DataType attribute is mapped; any other attributes on DataValue are skipped.
    /// </summary>
    public class RSLogixTagDataValue
    {
        #region Constructors 

        #endregion

        #region Filds

        #endregion

        #region Properties

        [XmlAttributeAttribute("DataType")]
        public string DataType {get; set; }
        #endregion
    }

    public class RSLogixTagDataArray
    {
        #region Constructors

        #endregion

        #region Fields

        #endregion

        #region Properties

        [XmlAttributeAttribute("DataType")]
        public string DataType {get; set; }

        [XmlAttributeAttribute("Dimensions")]
        public string Dimensions {get; set; }

        /// <summary>
        /// Element children appear directly under Array, with no wrapper.
        /// </summary>
        [XmlElementAttribute("Element")]
        public RSLogixTagDataArrayElement[] Elements {get; set; }

        #endregion
    }

    /// <summary>
    /// Index stays raw text; of the element's content, only a nested Structure child is mapped.
    /// </summary>
    public class RSLogixTagDataArrayElement
    {
        #region Constructors

        #endregion

        #region Fields

        #endregion

        #region Properties

        [XmlAttributeAttribute("Index")]
        public string Index {get; set;}

        [XmlElementAttribute("Structure")]
        public RSLogixTagDataStructure Structure {get; set; }

        #endregion
    }

    /// <summary>
    /// A recursive node: DataValueMember, ArrayMember and StructureMember children each go into
    /// their own array, so their original order relative to each other is lost.
    /// </summary>
    public class RSLogixTagDataStructure
    {
        #region Constructors

        #endregion

        #region Fields

        #endregion

        #region Properties

        [XmlAttributeAttribute("Name")]
        public string Name {get; set; }

        [XmlAttributeAttribute("DataType")]
        public string DataType {get; set; }

        [XmlElementAttribute("DataValueMember")]
        public RSLogixTagDataMember[] DataValueMembers {get; set; }

        [XmlElementAttribute("ArrayMember")]
        public RSLogixTagArrayMember[] ArrayMembers {get; set; }

        /// <summary>
        /// Self-referencing, which lets nested structures be read to any depth.
        /// </summary>
        [XmlElementAttribute("StructureMember")]
        public RSLogixTagDataStructure[] StructureMembers {get; set; }

        #endregion
    }

    /// <summary>
    /// An array inside a structure; its elements reuse RSLogixTagDataArrayElement and can hold
    /// structures again, which closes the recursion.
    /// </summary>
    public class RSLogixTagArrayMember
    {
        #region Constructors

        #endregion

        #region Fields

        #endregion

        #region Properties

        [XmlAttributeAttribute("Name")]
        public string Name {get; set; }

        [XmlAttributeAttribute("DataType")]
        public string DataType {get; set; }

        [XmlAttributeAttribute("Dimensions")]
        public string Dimensions {get; set; }

        [XmlElementAttribute("Element")]
        public RSLogixTagDataArrayElement[] Elements {get; set; }
        #endregion
    }
}
