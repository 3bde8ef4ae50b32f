/*
 * Maps a SuperCon XML export onto classes that XmlSerializer can fill, starting at the GCS root
 * element. SuperConGCSInfo holds the project attributes, the memory areas, the normal and safety
 * tag lists and the data type definitions. SuperConImportViewModel deserializes the chosen export
 * file into this shape.
 */
using System;
using System.Xml.Serialization;

namespace FenviDor.Hmi.DeviceTag.SuperConImport.TagHelp
{
    /// <summary>
    /// The document element must be named GCS, or deserialization fails.
    /// </summary>
    [XmlRoot("GCS")]
    public class SuperConGCSInfo
    {
        /// <summary>
        /// 工程信息
        /// </summary>
        [XmlElement("ProjectInfo")]
        public ProjectInfo ProInfo { get; set; }

        /// <summary>
        /// 区域
        /// </summary>
        [XmlArray("MemInfo")]
        [XmlArrayItem("Area")]
        public MemInfo[] MemInfos { get; set; }

        /// <summary>
        /// 普通变量
        /// </summary>
        [XmlArray("TagList")]
        [XmlArrayItem("Tag")]
        public Tags[] TagList { get; set; }

        /// <summary>
        /// 安全变量
        /// </summary>
        [XmlArray("TagListSafety")]
        [XmlArrayItem("Tag")]
        public Tags[] TagListSafety { get; set; }


        /// <summary>
        /// 结构体
        /// </summary>
        [XmlElement("DataTypeList")]
        public DataTypeList DataTypeList { get; set; }

    }

    /// <summary>
    /// Unlike the tag lists, Struct and Array use XmlElement on arrays, so they appear as repeated
    /// elements directly inside DataTypeList, with no wrapper element.
    /// </summary>
    public class DataTypeList
    {
        [XmlElement("Struct")]
        public Struct[] Struct { get; set; }

        [XmlElement("Array")]
        public Arrays[] Arrays { get; set; }
    }

    /// <summary>
    /// All values are read as strings from attributes of the ProjectInfo element, and an absent
    /// attribute leaves its property null.
    /// </summary>
    public class ProjectInfo
    {
        [XmlAttribute("CfgUUID")]
        public string CfgUUID { get; set; }

        [XmlAttribute("UcpProtocol")]
        public string UcpProtocol { get; set; }

        [XmlAttribute("ControllerType")]
        public string ControllerType { get; set; }

        [XmlAttribute("ProjectName")]
        public string ProjectName { get; set; }
        [XmlAttribute("IPAddrA")]
        public string IPAddrA { get; set; }

        [XmlAttribute("IPAaddrB")]
        public string IPAaddrB { get; set; }

        [XmlAttribute("ReduFlag")]
        public string ReduFlag { get; set; }
    }


}
