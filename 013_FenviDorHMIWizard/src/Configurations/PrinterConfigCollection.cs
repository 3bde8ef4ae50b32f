/*
 * Loads printer definitions once, from printer.cfg in the Link\Printer folder one level above the
 * application base directory, and serves them through a lazily created shared instance. The first
 * read of Instance checks that the file exists and then runs the private constructor. The
 * constructor parses the XML, and LoadPrinterConfigs turns each Printer element into a
 * PrinterConfig through TransXElemToPrinterConfig. Each result is added both to the collection
 * itself and to a static list that PrinterConfigConfigs exposes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Xml.Linq;
using System.IO;
using ICSharpCode.Core;

namespace FenviDor.HMIWizard.Configurations
{
    /// <summary>
    /// 打印机配置集合类
    /// </summary>
    public class PrinterConfigCollection : Collection<PrinterConfig>
    {
        /// <summary>
        /// 打印机配置集合类的所有打印机
        /// </summary>
        static List<PrinterConfig> _printerConfigs;

        /// <summary>
        /// 配置文件
        /// </summary>
        public IEnumerable<PrinterConfig> PrinterConfigConfigs
        {
            // The list is static and is replaced each time an instance is built;
            // LoadPrinterConfigs adds each printer to both this collection and this list.
            get { return _printerConfigs; }
        }

        /// <summary>
        /// 获取PrinterConfigCollection类型的一个单例实例
        /// 如果其为null则创建一个新的实例
        /// </summary>
        public static PrinterConfigCollection Instance
        {
            get
            {
                if (_instance == null)
                {
                    // The file is checked only while no instance exists; once one is built, later
                    // calls return it and never read the file again.
                    if (!File.Exists(_PrinterCfgPath))
                    {
                        throw new IOException(StringParser.Parse("${res:FenviDor.HMIWizard.Configurations.CannotFindCFG}"));
                    }

                    // If the constructor throws (bad XML or a bad attribute), _instance stays
                    // null, so the next read of Instance tries the whole load again.
                    _instance = new PrinterConfigCollection();
                }
                return _instance;
            }
        }

        /// <summary>
        /// 私有构造函数
        /// </summary>
        PrinterConfigCollection()
        {
            // The static list is recreated before loading, so PrinterConfigConfigs holds only the
            // printers of the latest load.
            _printerConfigs = new List<PrinterConfig>();
            // The whole file is parsed up front; malformed XML throws out of the constructor and
            // so out of Instance.
            _printerCfgRoot = XElement.Load(_PrinterCfgPath);
            LoadPrinterConfigs();
        }

        /// <summary>
        /// 将配置文件中的打印机相关设置转换为Prinnter config类型
        /// </summary>
        private void LoadPrinterConfigs()
        {
            PrinterConfig printerConfig = new PrinterConfig();
            // Only direct Printer children of the root are read; a file without them gives an
            // empty collection rather than an error.
            foreach(XElement printer in _printerCfgRoot.Elements("Printer"))
            {
               printerConfig= TransXElemToPrinterConfig(printer);
               this.Add(printerConfig);
               _printerConfigs.Add(printerConfig);
            }
        }

        /// <summary>
        /// 转换XELement到PrinterConfig类型
        /// </summary>
        /// <param name="elem">要转换的XElement对象</param>
        /// <returns>转换后的打印机对象</returns>
        private PrinterConfig TransXElemToPrinterConfig(XElement elem)
        {
            PrinterConfig printerConfig = new PrinterConfig();
            // ID, Name, Serial, USB, Char and Driver are required: a missing one fails on .Value
            // with NullReferenceException, and a non-numeric ID, Serial or USB fails with
            // FormatException.
            printerConfig.ID = int.Parse(elem.Attribute("ID").Value);
            printerConfig.Name = elem.Attribute("Name").Value;
            // Optional attributes are guarded by null checks; when absent, the property keeps
            // whatever a new PrinterConfig starts with.
            if(elem.Attribute("Parallel")!=null)
                printerConfig.Parallel = elem.Attribute("Parallel").Value;
            printerConfig.Serial = int.Parse(elem.Attribute("Serial").Value);
            printerConfig.USB = int.Parse(elem.Attribute("USB").Value);
            printerConfig.Char = elem.Attribute("Char").Value;
            printerConfig.Driver = elem.Attribute("Driver").Value;
            if(elem.Attribute("DriverVer")!=null)
                printerConfig.DriverVer = elem.Attribute("DriverVer").Value;
            if (elem.Attribute("WorkMode") != null)
                printerConfig.WorkMode = elem.Attribute("WorkMode").Value;
            if (elem.Attribute("Baud") != null)
                printerConfig.Baud = int.Parse(elem.Attribute("Baud").Value);
            if (elem.Attribute("DataBits") != null)
                printerConfig.DataBits = int.Parse(elem.Attribute("DataBits").Value);
            if (elem.Attribute("StopBits") != null)
                printerConfig.StopBits = int.Parse(elem.Attribute("StopBits").Value);
            if (elem.Attribute("Parity") != null)
                printerConfig.Parity = elem.Attribute("Parity").Value;
            return printerConfig;
        }
        /// <summary>
        /// 配置文件的单例实例
        /// </summary>
        static PrinterConfigCollection _instance = null;
        /// <summary>
        /// X对象的Root
        /// </summary>
        static XElement _printerCfgRoot = null;
        /// <summary>
        /// 打印机配置文件的路径
        /// </summary>
        static string _PrinterCfgPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Link\Printer\printer.cfg");
    }
}
