/*
 * Represents one HMI index entry as string properties copied from an XML element's attributes.
 * Load fills each property when its attribute is present and leaves it null otherwise. GetId reads
 * only the ID attribute and converts it to an integer.
 */
using System;
using System.Xml.Linq;
using Torvoto.Annotations;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// HMI_Index.cfg配置文件
    /// </summary>
    public class HwIndexConfig
    {
        /// <summary>
        /// Parameterless, so Load's object initializer can set every property.
        /// </summary>
        public HwIndexConfig()
        {
            
        }

        /// <summary>
        /// 产品ID
        /// </summary>
        public string ID { get; set; }

        /// <summary>
        /// flexem添加model -- 公司型号
        /// </summary>
        public string Floader { get; set; }

        /// <summary>
        /// flexem添加model -- 公司型号
        /// </summary>
        public string Fgui { get; set; }

        /// <summary>
        /// flexem添加model -- 公司型号
        /// </summary>
        public string Fcs { get; set; }

        /// <summary>
        /// flexem添加model -- 公司型号
        /// </summary>
        public string Fds { get; set; }

        /// <summary>
        /// SETUP
        /// </summary>
        public string Setup { get; set; }

        /// <summary>
        /// flexem添加model -- 公司型号
        /// </summary>
        public string Fupg { get; set; }

        /// <summary>
        /// flexem添加model -- 公司型号
        /// </summary>
        public string Fble { get; set; }
        /// <summary>
        /// Filled by Load from the lowercase realfplayerdemo attribute.
        /// </summary>
        public string Realfplayerdemo { get; set; }
        /// <summary>
        /// 产品 NAME=""
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// 产品 CPUTYPE
        /// </summary>
        public string CPUType { get; set; }
        /// <summary>
        /// OEM ，OEM工程
        /// </summary>
        public string OEMID { get; set; }

        /// <summary>
        /// Throws ArgumentNullException for a null element, NullReferenceException when ID is
        /// absent, and FormatException when it is not an integer. For example, ID="42" gives 42.
        /// </summary>
        public static int GetId([NotNull] XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            return Convert.ToInt32(element.Attribute("ID").Value);
        }

        /// <summary>
        /// Attribute names are case-sensitive and used as the file spells them: lowercase for the
        /// f-prefixed ones and realfplayerdemo, "Setup" in mixed case, and uppercase NAME, CPUTYPE
        /// and OEMID. ID stays a string here, unlike GetId, so a non-numeric ID loads without
        /// error.
        /// </summary>
        public static HwIndexConfig Load([NotNull] XElement element)
        {
            if (element == null)
            {
                throw new ArgumentNullException("element");
            }
            
            // Each property is read independently, so an element with no attributes yields an
            // object whose properties are all null.
            return new HwIndexConfig
                       {
                           ID = element.Attribute("ID") != null ? element.Attribute("ID").Value : null,
                           Floader = element.Attribute("floader") != null ? element.Attribute("floader").Value : null,
                           Fgui = element.Attribute("fgui") != null ? element.Attribute("fgui").Value : null,
                           Fcs = element.Attribute("fcs") != null ? element.Attribute("fcs").Value : null,
                           Fds = element.Attribute("fds") != null ? element.Attribute("fds").Value : null,
                           Fupg = element.Attribute("fupg") != null ? element.Attribute("fupg").Value : null,
                           Fble = element.Attribute("fble") != null ? element.Attribute("fble").Value : null,
                           Setup = element.Attribute("Setup") != null ? element.Attribute("Setup").Value : null,
                           Name = element.Attribute("NAME") != null ? element.Attribute("NAME").Value : null,
                           CPUType = element.Attribute("CPUTYPE") != null ? element.Attribute("CPUTYPE").Value : null,
                           OEMID = element.Attribute("OEMID") != null ? element.Attribute("OEMID").Value : null,
                           Realfplayerdemo = element.Attribute("realfplayerdemo") != null ? element.Attribute("realfplayerdemo").Value : null,
                       };
        }
    }
}
