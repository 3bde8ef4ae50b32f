// Stand-in for the IDE host's ICSharpCode.Core.PropertyService: the global settings of the host and its
// add-ins, kept as typed values and saved to <ConfigDirectory>/<name>.xml.
using System;
using System.IO;
using System.Xml.Linq;

namespace ICSharpCode.Core
{
    public static class PropertyService
    {
        static Properties properties;
        static string propertiesName = "FenviDorProperties";
        static string configDirectory;

        /// <summary>Until the host names another place, the settings saved in the default one.</summary>
        static PropertyService()
        {
            Load();
        }

        /// <summary>The folder of the user's settings; the host sets it at start (else the user's
        /// application data folder).</summary>
        public static string ConfigDirectory
        {
            get
            {
                return configDirectory ?? Path.Combine(
                    Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "FenviDor");
            }
        }

        /// <summary>Called by the host at start: where the settings live; loads what was saved there.</summary>
        public static void InitializeService(string configDirectory, string propertiesName)
        {
            PropertyService.configDirectory = configDirectory;
            PropertyService.propertiesName = propertiesName;
            Load();
        }

        static string FileName
        {
            get { return Path.Combine(ConfigDirectory, propertiesName + ".xml"); }
        }

        static void Load()
        {
            properties = File.Exists(FileName)
                ? Properties.FromXml(XDocument.Load(FileName).Root)
                : new Properties();
        }

        public static void Save()
        {
            Directory.CreateDirectory(ConfigDirectory);
            new XDocument(properties.ToXml("Properties")).Save(FileName);
        }

        public static bool Contains(string key)
        {
            return properties.Contains(key);
        }

        public static string Get(string key)
        {
            return properties.Get(key);
        }

        public static T Get<T>(string key, T defaultValue)
        {
            return properties.Get(key, defaultValue);
        }

        public static void Set<T>(string key, T value)
        {
            properties.Set(key, value);
        }
    }
}
