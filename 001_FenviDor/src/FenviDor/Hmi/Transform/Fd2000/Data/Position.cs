/*
 * Data classes that XmlSerializer maps to and from XML: an edge-based position rectangle, the same
 * rectangle with a lock flag, lists of state texts, and vector font settings. Position's four
 * edges are child elements, and its width and height are computed from them rather than stored.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Torvoto.Annotations;

namespace FenviDor.Hmi.Transform.Fd2000.Data
{
    // 位置矩形
    public class Position
    {
        [XmlElement("Left")]
        public int Left { get; set; }

        [XmlElement("Top")]
        public int Top { get; set; }

        [XmlElement("Right")]
        public int Right { get; set; }

        [XmlElement("Bottom")]
        public int Bottom { get; set; }

        public int GetWidth()
        {
            // No ordering check: Left 10 and Right 50 give 40, and Right below Left gives a
            // negative width.
            return Right - Left;
        }

        public int GetHeight()
        {
            // Same rule as the width: Top 20 and Bottom 80 give 60.
            return Bottom - Top;
        }
    }

    public class PositionWithLockStatus : Position
    {
        [XmlElement("lock_status")]
        public bool LockStatus { get; set; }
    }

    [Serializable]
    public class State
    {
        /// <summary>
        /// Each string is written as a sibling Text element with no wrapping element.
        /// </summary>
        [XmlElement("Text")]
        [CanBeNull]
        public List<string> Texts { get; set; }
    }

    [Serializable]
    public class States
    {
        /// <summary>
        /// Unlike State.Texts, the strings sit inside one wrapping State element, each as a Text
        /// child.
        /// </summary>
        [XmlArray("State")]
        [XmlArrayItem("Text", typeof (string))]
        [CanBeNull]
        public List<string> State { get; set; }
    }

    /// <summary>
    /// Every property is written as an attribute of one element, not as child elements.
    /// </summary>
    [Serializable]
    public class VectorFont
    {
        // 字体类型
        [XmlAttribute("FontType")]
        public bool FontType { get; set; }

        // 字体名称
        [XmlAttribute("VectorFontName")]
        public string VectorFontName { get; set; }

        // 字体大小
        [XmlAttribute("VectorFontSize")]
        public double VectorFontSize { get; set; }

        // 字体颜色
        [XmlAttribute("VectorFontColor")]
        public string VectorFontColor { get; set; }

        // 字体是否加粗
        [XmlAttribute("VectorFontBold")]
        public bool VectorFontBold { get; set; }

        // 字体是否倾斜
        [XmlAttribute("VectorFontItalic")]
        public bool VectorFontItalic { get; set; }

        // 文字对齐方式
        [XmlAttribute("VectorFontAlign")]
        public int VectorFontAlign { get; set; }

        // 语言版本
        [XmlAttribute("VectorFontLangID")]
        public int VectorFontLangId { get; set; }
    }
}
