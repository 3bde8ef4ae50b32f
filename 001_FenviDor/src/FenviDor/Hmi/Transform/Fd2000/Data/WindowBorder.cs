using System;
using System.Xml.Serialization;


namespace FenviDor.Hmi.Transform.Fd2000.Data
{
    /// <summary>
    /// 窗体边框元素
    /// 
    /// <Border Width="1" Color="#a0a0a4"/>
    /// 注意此元素的属性是一个属性而不是内嵌子元素
    /// </summary>
    [Serializable]
    public class WindowBorder
    {
        /// <summary>
        /// 边框宽度
        /// </summary>
        [XmlAttribute("Width")]
        public int Width { get; set; }

        /// <summary>
        /// 边框颜色
        /// "#FFFFFFFF"
        /// </summary>
        [XmlAttribute("Color")]
        public string Color { get; set; }

    }
}
