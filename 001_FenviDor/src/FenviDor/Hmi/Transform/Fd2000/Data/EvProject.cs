/*
 * Maps the root EVProject element of an XML file onto objects: a Name attribute plus three lists,
 * of Hmi, VectorFont and LableText entries. Each list is read from a wrapper element that holds
 * repeated child elements. LoadFromFile is the entry point, and one XmlSerializer call builds the
 * whole object graph.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Torvoto.Annotations;


namespace FenviDor.Hmi.Transform.Fd2000.Data
{
    /// <summary>
    /// .EV工程的主要结构
    /// </summary>
    [XmlRoot(ElementName = "EVProject", Namespace = "")]
    [Serializable]
    public class EvProject
    {
        /// <summary>
        ///EV工程的名字
        /// </summary>
        [XmlAttribute("Name")]
        public string Name { get; set; }


        /// <summary>
        /// HMI的集合
        /// </summary>
        [XmlArray("HMIs")]
        [XmlArrayItem("HMI", typeof(Hmi))]
        [Torvoto.Annotations.CanBeNull]
        public List<Hmi> Hmis { get; set; }



        /// <summary>
        /// Read from the DefaultLangFontInfo wrapper, with each VectorFont child becoming one
        /// entry; marked CanBeNull, so callers check it before use.
        /// </summary>
        [XmlArray("DefaultLangFontInfo")]
        [XmlArrayItem("VectorFont", typeof(VectorFont))]
        [Torvoto.Annotations.CanBeNull]
        public List<VectorFont> DefaultLangFontInfo { get; set; }


        /// <summary>
        /// 文本对象
        /// </summary>
        [XmlArray("TextObjects")]
        [XmlArrayItem("LableText", typeof(LableText))]
        [Torvoto.Annotations.CanBeNull]
        public List<LableText> TextObjects { get; set; }

        /// <summary>
        /// Throws rather than returning null when the file is missing or its root element is not an
        /// EVProject with an empty namespace.
        /// </summary>
        [NotNull]
        public static EvProject LoadFromFile(string fileName)
        {
            // The using block disposes the reader even when deserialization throws.
            using (StreamReader reader = new StreamReader(fileName))
            {
                return (EvProject)new XmlSerializer(typeof(EvProject)).Deserialize(reader);
            }
        }
    }
}
