using System.Xml.Serialization;


namespace FenviDor.Hmi.Transform.Fd2000.Data
{
    /// <summary>
    /// 窗体位置的表示
    /// Left Top Width Height
    /// </summary>
    public class WindowPosition
    {
        /// <summary>
        /// 窗体左边界
        /// </summary>
        [XmlElement("Left")]
        public int Left { get; set; }


        /// <summary>
        /// 窗体上边界
        /// </summary>
        [XmlElement("Top")]
        public int Top { get; set; }


        /// <summary>
        /// 窗体的宽度
        /// </summary>
        [XmlElement("Width")]
        public int Width { get; set; }


        /// <summary>
        /// 窗体的高度
        /// </summary>
        [XmlElement("Height")]
        public int Height { get; set; }
    }
}
