/*
 * Maps an XML file whose root element is HMI onto a name plus lists of Window and Macro entries.
 * The windows come from a Frames wrapper whose children are Window elements. The root shares the
 * HMI element name with the items inside EvProject's HMIs list, yet the two classes map different
 * content. LoadFromFile fills everything in one deserialization call.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml.Serialization;
using Torvoto.Annotations;


namespace FenviDor.Hmi.Transform.Fd2000.Data
{
    /// <summary>
    /// 术语说明
    /// 
    /// 工程：      FEIBD  FD2000集成环境下的多个工程在一起称为一个工程
    /// EV工程：    HMI.EV 能够用few676打开的工程，该工程中包含了多个HMI对象
    /// HMI：       每一个HMI对象是一个循环，每一个循环中能够执行一个或者多个HMI工程（由HMI.EXE完成处理）
    /// HMI工程：   用户自己的可执行程序，大部分情况下，
    /// </summary>
    [Serializable]
    [XmlRoot(ElementName = "HMI", Namespace = "")]
    public class HmiProject
    {
        /// <summary>
        /// 名字，在一个EV工程中应该是唯一的
        /// </summary>
        [XmlAttribute("Name")]
        public string Name { get; set; }


        /// <summary>
        /// 窗体集合
        /// </summary>
        [XmlArray("Frames")]
        [XmlArrayItem("Window", typeof(Window))]
        [Torvoto.Annotations.CanBeNull]
        public List<Window> Windows { get; set; }


        /// <summary>
        /// 宏集合
        /// </summary>
        [XmlArray("Macros")]
        [XmlArrayItem("Macro", typeof(Macro))]
        [Torvoto.Annotations.CanBeNull]
        public List<Macro> Macros { get; set; }


        /// <summary>
        /// The file path is opened as given, and XmlSerializer rejects a root element other than
        /// HMI with an empty namespace by throwing.
        /// </summary>
        [NotNull]
        public static HmiProject LoadFromFile(string fileName)
        {
            using (StreamReader reader = new StreamReader(fileName))
            {
                // Any list whose wrapper element is absent stays null, which is why Windows and
                // Macros are marked CanBeNull.
                return (HmiProject)new XmlSerializer(typeof(HmiProject)).Deserialize(reader);
            }
        }
    }
}
