/*
 * Holds one device's serial port settings, read from an XML element and fixed after construction,
 * since every setter is private. The XML constructor first lets CommonAdvanceSetting read the
 * element. It then reads the required Baud, DataBits, Parity, StopBits and WorkMode attributes,
 * followed by five optional byte order and list read attributes. The parameterless constructor
 * leaves every value at its default.
 */
using FenviDor.Hmi.Device;
using System;
using System.Xml.Linq;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// 串口设置类
    /// </summary>
    public class SerialSetting : CommonAdvanceSetting
    {
        /// <summary>
        /// 串口设置类的构造函数
        /// </summary>
        public SerialSetting()
        {
        }

        /// <summary>
        /// 串口设置类的构造函数
        /// </summary>
        /// <param name="elem">串口设置的XML对象</param>
        public SerialSetting(XElement elem)
            : base(elem)
        {
            // Required attributes: a missing one throws NullReferenceException at .Value, and text
            // that is not an integer throws FormatException from Convert.ToInt32.
            Baud = Convert.ToInt32(elem.Attribute("Baud").Value);
            DataBits = Convert.ToInt32(elem.Attribute("DataBits").Value);
            // Enum.Parse matches member names case-sensitively and also accepts a numeric string,
            // which is cast even when no member has that value.
            ParityType = (ParityType)Enum.Parse(typeof(ParityType), elem.Attribute("Parity").Value);
            StopBits = Convert.ToInt32(elem.Attribute("StopBits").Value);
            WorkMode = (CommunicationType)Enum.Parse(typeof(CommunicationType), elem.Attribute("WorkMode").Value);
            // Each optional attribute is read only when present; an absent one leaves its property
            // at 0.
            if(elem.Attribute("U16ByteOrder")!=null)U16ByteOrder = Convert.ToInt32(elem.Attribute("U16ByteOrder").Value);
            if (elem.Attribute("U32ByteOrder") != null) U32ByteOrder = Convert.ToInt32(elem.Attribute("U32ByteOrder").Value);
            if (elem.Attribute("UFloatByteOrder") != null) UFloatByteOrder = Convert.ToInt32(elem.Attribute("UFloatByteOrder").Value);
            if (elem.Attribute("ListRead") != null) ListRead = Convert.ToInt32(elem.Attribute("ListRead").Value);
            if (elem.Attribute("MaxList") != null) MaxList = Convert.ToInt32(elem.Attribute("MaxList").Value);

        }

        /// <summary>
        /// 串口的工作模式
        /// </summary>
        public CommunicationType WorkMode { get;  private set; }

        /// <summary>
        /// 波特率
        /// </summary>
        public int Baud { get; private set; }

        /// <summary>
        /// 数据位
        /// </summary>
        public int DataBits { get; private set; }

        /// <summary>
        /// 停止位
        /// </summary>
        public int StopBits { get; private set; }

        /// <summary>
        /// 校验位
        /// </summary>
        public ParityType ParityType { get; private set; }

        /// <summary>
        /// 字节排序
        /// </summary>
        public int U16ByteOrder { get; private set; }

        /// <summary>
        /// 字之间排序
        /// </summary>
        public int U32ByteOrder { get; private set; }

        /// <summary>
        /// 浮点数字节排序
        /// </summary>
        public int UFloatByteOrder { get; private set; }

        /// <summary>
        /// 列表读启用
        /// </summary>
        public int ListRead { get; private set; }

        /// <summary>
        /// 列表读最大值
        /// </summary>
        public int MaxList { get; private set; }
    }
}
