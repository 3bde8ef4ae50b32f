/*
 * Holds one keyboard definition and returns its key and mapping lists for the current UI language,
 * falling back to the default language when the current one has no entry.
 */
using System.Collections.Generic;
using Torvoto.Annotations;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Services.Fs;
using FenviDor.Hmi.Device;

namespace FenviDor.HMIWizard.Configurations
{
    public class KeyboardConfig:IKeyboardConfiguration
    {
        public string Name { get; internal set; }

        public string DriverName { get; internal set; }

        public int ID { get; internal set; }

        public CommunicationType WorkMode { get; internal set; }

        public int Baud { get; internal set; }

        public int DataBits { get; internal set; }

        public int StopBits { get; internal set; }

        public ParityType ParityType { get; internal set; }

        public Dictionary<string,List<KeyInfo>> KeyConfigSettings { get; internal set; }

        public Dictionary<string, List<KeyInfo>> MappingConfigSettings { get; internal set; }

        public KeyboardPortType PortType { get; internal set; }

        /// <summary>
        /// Throws KeyNotFoundException when neither the current nor the default language code is a
        /// key. The stored list itself is returned, so changing it changes this configuration.
        /// </summary>
        [NotNull]
        public IList<KeyInfo> GetKeyConfigSettings()
        {
            var currentLanguage = CultureOptions.CurrentLanguage.Code;
            var defaultLanguage = CultureOptions.DefaultLanguage.Code;

            if (KeyConfigSettings.ContainsKey( currentLanguage))
            {
                return KeyConfigSettings[currentLanguage];
            }
            return KeyConfigSettings[defaultLanguage];
        }

        /// <summary>
        /// Uses the same current-then-default lookup over MappingConfigSettings, with the same
        /// KeyNotFoundException when both codes are missing.
        /// </summary>
        [NotNull]
        public IList<KeyInfo> GetMappingConfigSettings()
        {
            var currentLanguage = CultureOptions.CurrentLanguage.Code;
            var defaultLanguage = CultureOptions.DefaultLanguage.Code;

            if (MappingConfigSettings.ContainsKey(currentLanguage))
            {
                return MappingConfigSettings[currentLanguage];
            }
            return MappingConfigSettings[defaultLanguage];
        }
    }
}
