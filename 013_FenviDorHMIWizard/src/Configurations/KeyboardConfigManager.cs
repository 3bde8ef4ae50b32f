/*
 * Loads each keyboard definition file from the Link\Keyboard directory beside the application and
 * caches the result. GetKeyboardConfigs parses every .cfg file with LoadFromXml and orders the
 * results by port type. LoadFromXml reads the ID, name, and per-language key and mapping lists.
 * For non-USB keyboards it also reads the driver name and serial settings.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Device;

namespace FenviDor.HMIWizard.Configurations
{
    public static class KeyboardConfigManager
    {
        private static readonly string ConfigPath = System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"..\Link\Keyboard");

        private static List<KeyboardConfig> _keyboardConfigs;
        public static IEnumerable<KeyboardConfig> KeyboardConfigs
        {
            // If the directory is missing, the IOException reaches the caller and the cache stays
            // null, so the next read tries again.
            get { return _keyboardConfigs ?? (_keyboardConfigs = GetKeyboardConfigs()); }
        }

        private static List<KeyboardConfig> GetKeyboardConfigs()
        {
            // GetKeyboardConfigs fills a local list, then returns a new sorted copy. The getter
            // then stores that copy, so the cache ends up holding the sorted list.
            if (_keyboardConfigs != null) return _keyboardConfigs;

            var keyboardConfigs = new List<KeyboardConfig>();

            if (!Directory.Exists(ConfigPath))
            {
                throw new IOException(
                    StringParser.Parse("${res:FenviDor.HMIWizard.Configurations.CannotFindCFG}"));
            }

            // The Where clause keeps only names whose last extension is exactly ".cfg", compared
            // case-sensitively, narrowing what the search pattern returned.
            var cfgFiles = from cfg in Directory.GetFiles(ConfigPath, "*.cfg", SearchOption.TopDirectoryOnly)
                           where cfg.Substring(cfg.LastIndexOf(".", StringComparison.Ordinal)) == ".cfg"
                           select XElement.Load(cfg);

            // Files are parsed lazily as this loop runs, so one malformed file throws from
            // XElement.Load and aborts the whole load.
            foreach (var config in cfgFiles)
            {
                keyboardConfigs.Add(LoadFromXml(config));
            }
            //按键盘标准端口类型排序
            return keyboardConfigs.OrderBy(p => p.PortType).ToList();
        }

        private static KeyboardConfig LoadFromXml(XElement elem)
        {
            // ID, KBName and PortType are required. A missing attribute throws
            // NullReferenceException, a non-integer ID throws FormatException, and an unknown port
            // name throws ArgumentException from Enum.Parse.
            KeyboardConfig kbConfig = new KeyboardConfig
            {
                ID = int.Parse(elem.Attribute("ID").Value),
                Name = elem.Attribute("KBName").Value,
                KeyConfigSettings = new Dictionary<string, List<KeyInfo>>(),
                MappingConfigSettings = new Dictionary<string, List<KeyInfo>>(),
                PortType = (KeyboardPortType)Enum.Parse(typeof(KeyboardPortType), elem.Attribute("PortType").Value),
            };

            // Each Keys element adds one language entry keyed by its lan attribute; a second entry
            // with the same lan throws ArgumentException from Dictionary.Add.
            var keySettings = elem.Element("KeySettings");
            if (keySettings != null)
                foreach (var keys in keySettings.Elements("Keys"))
                {
                    var lan = keys.Attribute("lan").Value;
                    var keyValue = keys.Elements("Key").Select(key => new KeyInfo(
                        int.Parse(key.Attribute("id").Value),
                        key.Attribute("Text").Value)).ToList();
                    kbConfig.KeyConfigSettings.Add(lan, keyValue);
                }

            var mtSettings = elem.Element("MapSettings");
            if (mtSettings != null)
                foreach (var maps in mtSettings.Elements("Maps"))
                {
                    var lan = maps.Attribute("lan").Value;
                    // For maps, KeyInfo's integer argument comes from Keyid and its string
                    // argument from the id attribute.
                    var mapValue = maps.Elements("Map").Select(map => new KeyInfo(
                        int.Parse(map.Attribute("Keyid").Value),
                        map.Attribute("id").Value)).ToList();
                    kbConfig.MappingConfigSettings.Add(lan, mapValue);
                }

            //不是串口则结束
            if (kbConfig.PortType == KeyboardPortType.USB)
            {
                // USB keyboards stop here, so DriverName stays null and the serial fields keep
                // their default values.
                return kbConfig;
            }

            // SoName is required for every non-USB keyboard; without it this line throws
            // NullReferenceException.
            kbConfig.DriverName = elem.Attribute("SoName").Value;

            // Without SerialSettings, a serial keyboard keeps Baud, DataBits and StopBits at 0.
            // When the element is present, all five attributes must exist.
            var serialSettings = elem.Element("SerialSettings");
            if (serialSettings != null)
            {
                kbConfig.Baud = Convert.ToInt32(serialSettings.Attribute("Baud").Value);
                kbConfig.DataBits = Convert.ToInt32(serialSettings.Attribute("DataBits").Value);
                kbConfig.ParityType = (ParityType)Enum.Parse(typeof(ParityType), serialSettings.Attribute("Parity").Value);
                kbConfig.StopBits = Convert.ToInt32(serialSettings.Attribute("StopBits").Value);
                kbConfig.WorkMode = (CommunicationType)Enum.Parse(typeof(CommunicationType), serialSettings.Attribute("WorkMode").Value);
            }

            return kbConfig;
        }
    }
}
