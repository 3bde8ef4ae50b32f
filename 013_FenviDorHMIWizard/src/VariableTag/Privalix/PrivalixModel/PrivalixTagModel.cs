/*
 * Defines the shapes XmlSerializer reads and writes for a PLC project document. The root type,
 * with XML type name PlcProjectInfo, holds a wrapped DataTypes array of DataType elements and a
 * wrapped Symbols array of Symbol elements. Each DataType carries its name, comment, type, enum,
 * array, sub-item and property details.
 */
using System;
using FenviDor.Model;
using System.Xml.Serialization;

namespace FenviDor.HMIWizard.VariableTag.Privalix.PrivalixModel
{
    /// <summary>
    /// PlcProject节点
    /// </summary>
    [XmlTypeAttribute(TypeName="PlcProjectInfo")]
    public class PrivalixTagModel
    {
        #region Properties

        [XmlArray("DataTypes"), XmlArrayItem("DataType")]
        public BeckoffDataType[] BeckoffDataTypes { get; set; }

        [XmlArray("Symbols"), XmlArrayItem("Symbol")]
        public BeckoffSymbolInfo[] BeckoffSymbols { get; set; }

        #endregion
    }


    #region 数据类型

    /// <summary>
    /// DataType 
    /// </summary>
    public class BeckoffDataType
    {
        [XmlElement("Name")]
        public BeckoffItemInfo NameInfo { get; set; }

        /// <summary>
        /// With no attribute, Comment maps to a child element named Comment.
        /// </summary>
        public string Comment { get; set; }

        /// <summary>
        /// The Type element carries Decoration and Pointer as attributes, and its text content
        /// becomes Value.
        /// </summary>
        [XmlElement("Type")]
        public BeckoffDataTypeInfo TypeInfo { get; set; }

        /// <summary>
        /// XmlElement on an array maps repeated EnumInfo elements directly under DataType with no
        /// wrapper; ArrayInfo and SubItem work the same way, while Properties is wrapped.
        /// </summary>
        [XmlElement("EnumInfo")]
        public PrivalixDataTypeEnumInfo[] EnumInfos { get; set; }

        [XmlElement("ArrayInfo")]
        public PrivalixDataTypeArrayInfo[] ArrayInfos { get; set; }

        [XmlElement("SubItem")]
        public PrivalixDataTypeSubItem[] SubItems { get; set; }

        [XmlAttribute("Decoration")]
        public string Decoration { get; set; }

        [XmlArray("Properties"), XmlArrayItem("Property")]
        public PrivalixDataTypeProperty[] Properties { get; set; }
    }

    /// <summary>
    /// Type
    /// </summary>
    public class BeckoffDataTypeInfo
    {
        [XmlAttribute("Decoration")]
        public string Decoration { get; set; }

        [XmlAttribute("Pointer")]
        public bool Pointer { get; set; }

        [XmlText]
        public string Value { get; set; }
    }

    #endregion
}
