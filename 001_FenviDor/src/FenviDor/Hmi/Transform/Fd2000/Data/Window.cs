/*
 * Holds one window of a project in the shape XmlSerializer reads and writes: plain settings map to
 * attributes of the window element, while position, border, the three background window numbers
 * and the drawing list map to child elements. The Parts list mixes three classes, so the
 * serializer picks the class from the item name (Part, Group or draw) when reading, and picks the
 * name from each object's runtime type when writing.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Transform.Fd2000.Data {
  [Serializable]
  public class Window {
    [XmlAttribute("ProjectID")]
    public int ProjectId { get; set; }
    [XmlAttribute("KeyboardPage")]
    public bool KeyboardPage { get; set; }
    [XmlAttribute("Name")]
    public string Name { get; set; }
    /// <summary>
    /// When the document has no Position element, this stays null after deserializing, so readers
    /// must check it first.
    /// </summary>
    [CanBeNull, XmlElement("Position")]
    public WindowPosition Position { get; set; }
    #region 图形定义(一个图形可由若干图符组成)
    /// <summary>
    /// 图形定义(一个图形可由若干图符组成)
    /// </summary>
    [CanBeNull, XmlArray("Parts")]
    [XmlArrayItem("Part", typeof(Part))]
    [XmlArrayItem("Group", typeof(Group))]
    [XmlArrayItem("draw", typeof(Draw))]
    public List<object> Parts { get; set; } 
    #endregion
    [XmlAttribute("Security")]
    public int Security { get; set; }
    [XmlAttribute("PrintPage")]
    public bool PrintPage { get; set; }
    [XmlAttribute("BackgroundColor")]
    public string BackgroundColor { get; set; } 
    [XmlAttribute("PatternColor")]
    public string PatternColor { get; set; }
    [XmlAttribute("Pattern")]
    public bool Pattern { get; set; }

    #region Whether To Use Texture
    /// <summary>
    ///     Whether To Use Texture In The Window Or Not.
    /// <ul>
    ///   <li> TRUE -----Use Texture</li>
    ///   <li> FALSE -----Not Use Texture</li>
    /// </ul>
    /// </summary>
    [XmlAttribute("UseTexture")]
    public bool UseTexture { get; set; }
    #endregion
    [XmlAttribute("Transparent")]
    public int Transparent { get; set; }
    [XmlAttribute("MapCommWndKey")]
    public int MapCommWndKey { get; set; }
    [XmlAttribute("AutoLowerSecurity")]
    public bool AutoLowerSecurity { get; set; }
    /// <summary>
    /// The XML name is lowercase "monopoly", and XML names are case-sensitive, so a "Monopoly"
    /// attribute would not bind here.
    /// </summary>
    [XmlAttribute("monopoly")]
    public string Monopoly { get; set; }
    /// <summary>
    /// Like Position, this stays null when the Border element is absent.
    /// </summary>
    [XmlElement("Border")]
    public WindowBorder Border { get; set; }
    #region 后台画面1
    /// <summary>
    /// 后台画面1
    /// </summary>
    [XmlElement("BackgroundWindow1")]
    public int BackgroundWindow1 { get; set; }
    #endregion
    #region 后台画面2
    /// <summary>
    /// 后台画面2
    /// </summary>
    [XmlElement("BackgroundWindow2")]
    public int BackgroundWindow2 { get; set; }
    #endregion
    #region 后台画面3
    /// <summary>
    /// 后台画面3
    /// </summary>
    [XmlElement("BackgroundWindow3")]
    public int BackgroundWindow3 { get; set; }
    #endregion
  }
}
