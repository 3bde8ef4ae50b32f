/*
 * Describes, as plain classes for XmlSerializer, the layout of an XML controller export. One root
 * element holds a Controller, which holds arrays of data types with their members, modules with
 * ports and communication settings, and tags with their data blocks. Every attribute is read as a
 * string, so any number, flag or dimension still has to be parsed by whoever reads these objects.
 * ABCompactInfo stands apart from the XML classes: it is a CSLA business object for one importable
 * row. It has tracked selection, name, type and string length, plus untracked array dimensions,
 * child tags and a comment.
 */
using FenviDor.HMIWizard;
using Csla;
using FenviDor.HMIWizard.Configurations;
using FenviDor.HMIWizard.Configurations.VariableTag;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace FenviDor.Hmi.DeviceTag.ABCompactImport.ABCompactHelp
{
    #region C# xml 非对象基类

    /// <summary>
    /// Deserialization fails unless the document's root element has exactly this name. Controller
    /// is the only child mapped here, and XmlSerializer ignores any other content by default.
    /// </summary>
    [XmlRoot("RSLogix5000Content")]
    public class ABCompactConverInfo
    {
        [XmlElement("Controller")]
        public Controller Controller { get; set; }
    }

    public class Controller
    {
        /// <summary>
        /// XmlArray with XmlArrayItem expects a wrapper element holding repeated children. If the
        /// wrapper is absent the property stays null, and an empty wrapper yields an empty array,
        /// so readers need to handle both.
        /// </summary>
        [XmlArray("DataTypes")]
        [XmlArrayItem("DataType")]
        public DataTypeItem[] DataTypes { get; set; }

        [XmlArray("Modules")]
        [XmlArrayItem("Module")]
        public Modules[] Modules { get; set; }

        /// <summary>
        /// The property is named Tag but holds every Tag child of the Tags wrapper.
        /// </summary>
        [XmlArray("Tags")]
        [XmlArrayItem("Tag")]
        public Tags[] Tag { get; set; }
    }

    public class DataTypeItem
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("Family")]
        public string Family { get; set; }

        [XmlAttribute("User")]
        public string User { get; set; }

        [XmlArray("Members")]
        [XmlArrayItem("Member")]
        public Members[] Members { get; set; }
    }

    public class Members
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("DataType")]
        public string DataType { get; set; }

        /// <summary>
        /// Raw attribute text, left null when the attribute is missing, so any numeric use needs
        /// parsing and a null check.
        /// </summary>
        [XmlAttribute("Dimension")]
        public string Dimension { get; set; }

        [XmlAttribute("Radix")]
        public string Radix { get; set; }

        [XmlAttribute("Hidden")]
        public string Hidden { get; set; }

        [XmlAttribute("ExternalAccess")]
        public string ExternalAccess { get; set; }
    }

    public class Modules
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("CatalogNumber")]
        public string CatalogNumber { get; set; }

        [XmlAttribute("Vendor")]
        public string Vendor { get; set; }

        [XmlAttribute("ProductType")]
        public string ProductType { get; set; }

        [XmlAttribute("ProductCode")]
        public string ProductCode { get; set; }

        [XmlAttribute("Major")]
        public string Major { get; set; }

        [XmlAttribute("Minor")]
        public string Minor { get; set; }

        [XmlAttribute("ParentModule")]
        public string ParentModule { get; set; }

        [XmlAttribute("ParentModPortId")]
        public string ParentModPortId { get; set; }

        [XmlAttribute("Inhibited")]
        public string Inhibited { get; set; }

        [XmlAttribute("MajorFault")]
        public string MajorFault { get; set; }

        [XmlElement("EKey")]
        public EKey EKey { get; set; }

        [XmlArray("Ports")]
        [XmlArrayItem("Port")]
        public Port[] Port { get; set; }

        [XmlElement("Communications")]
        public Communications Communications { get; set; }
    }

    public class EKey
    {
        [XmlAttribute("State")]
        public string State { get; set; }
    }

    public class Port
    {
        [XmlAttribute("Id")]
        public string Id { get; set; }

        [XmlAttribute("Address")]
        public string Address { get; set; }

        [XmlAttribute("Type")]
        public string Type { get; set; }

        [XmlAttribute("Upstream")]
        public string Upstream { get; set; }

        /// <summary>
        /// Mapped from the Bus child element whatever the property is called; only C# callers see
        /// the name EKey.
        /// </summary>
        [XmlElement("Bus")]
        public Bus EKey { get; set; }
    }

    public class Bus
    {
        [XmlAttribute("Size")]
        public string Size { get; set; }
    }

    public class Communications
    {
        [XmlElement("ConfigTag")]
        public ConfigTag ConfigTag { get; set; }

        [XmlElement("Connections")]
        public Connections Connections { get; set; }
    }

    public class ConfigTag
    {
        [XmlAttribute("ConfigSize")]
        public string ConfigSize { get; set; }

        [XmlAttribute("ExternalAccess")]
        public string ExternalAccess { get; set; }

        /// <summary>
        /// A plain XmlElement on an array means Data elements sit directly under ConfigTag with no
        /// wrapper, each one becoming an entry.
        /// </summary>
        [XmlElement("Data")]
        public Datas[] Data { get; set; }
    }


    public class Datas
    {
        [XmlAttribute("Format")]
        public string Format { get; set; }

        [XmlElement("Structure")]
        public Structure[] Structure { get; set; }

        /// <summary>
        /// Structure above repeats into an array, while only a single Array element is mapped into
        /// this object.
        /// </summary>
        [XmlElement("Array")]
        public Arrays array { get; set; }
    }
    public class Arrays
    {
        [XmlAttribute("DataType")]
        public string DataType { get; set; }

        [XmlElement("Element")]
        public Elements[] Element { get; set; }
    }
    public class Structure
    {
        [XmlAttribute("DataType")]
        public string DataType { get; set; }

        [XmlElement("DataValueMember")]
        public DataValueMember[] DataValueMember { get; set; }
    }

    public class Connections
    {
        /// <summary>
        /// Only one Connection element is mapped, as a single object rather than an array.
        /// </summary>
        [XmlElement("Connection")]
        public Connects Connection { get; set; }

    }

    public class PutTag
    {
        /// <summary>
        /// The XML attribute read here is InputTag; the property name does not follow it.
        /// </summary>
        [XmlAttribute("InputTag")]
        public string ExternalAccess { get; set; }

        [XmlElement("Data")]
        public Datas[] Data { get; set; }
    }


    public class Tags
    {
        [XmlAttribute("Name")]
        public string Name { get; set; }

        [XmlAttribute("TagType")]
        public string TagType { get; set; }

        [XmlAttribute("DataType")]
        public string DataType { get; set; }

        /// <summary>
        /// Each Data child of a tag becomes one entry, with no wrapper element.
        /// </summary>
        [XmlElement("Data")]
        public Datas[] Data { get; set; }
    }
    #endregion
    /// <summary>
    /// Properties registered through RegisterProperty and accessed with GetProperty/SetProperty are
    /// managed by CSLA, which raises change notification and tracks dirty state; that is what lets
    /// a bound check box follow IsSelected.
    /// </summary>
    public class ABCompactInfo : BusinessBase<ABCompactInfo>
    {
        /// <summary>
        /// 是否选中
        /// </summary>
        public static readonly PropertyInfo<bool> IsSelectedProperty =
            RegisterProperty<bool>(c => c.IsSelected);

        public bool IsSelected
        {
            get { return GetProperty(IsSelectedProperty); }
            set { SetProperty(IsSelectedProperty, value); }
        }

        public static readonly PropertyInfo<string> NameProperty =
           RegisterProperty<string>(c => c.Name);

        public string Name
        {
            get { return GetProperty(NameProperty); }
            set { SetProperty(NameProperty, value); }
        }

        /// <summary>
        /// 类型
        /// </summary>
        public static readonly PropertyInfo<string> DataTypeProperty =
           RegisterProperty<string>(c => c.DataType);

        public string DataType
        {
            get { return GetProperty(DataTypeProperty); }
            set { SetProperty(DataTypeProperty, value); }
        }

        public static readonly PropertyInfo<int> StringLengthProperty =
           RegisterProperty<int>(c => c.StringLength);

        public int? StringLength
        {
            get { return GetProperty(StringLengthProperty); }
            set { SetProperty<int?>(StringLengthProperty, value); }
        }

        /// <summary>
        /// ArrayDims, SubVariableTags and Comment are ordinary auto-properties, so CSLA neither
        /// tracks nor announces their changes.
        /// </summary>
        public  List<ArrayDimInfo> ArrayDims { get; set; }

        public List<VariableTagNode> SubVariableTags { get; set; }

        /// <summary>
        /// 备注
        /// </summary>
        public string Comment { get; set; }
    }
}
