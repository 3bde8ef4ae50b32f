using System.Collections.Generic;
using System.Configuration;

namespace FenviDor.HMIWizard.Utils
{
    /// <summary>
    /// 向导的默认设置（新建设备的 IP、端口、通讯参数）。
    /// 先取宿主程序 app.config 的 appSettings 中的同名键，没有时取下面的默认值；未知的键返回 null。
    /// </summary>
    public sealed class SettingsHelper
    {
        private static readonly SettingsHelper _instance = new SettingsHelper();

        private static readonly Dictionary<string, string> Defaults = new Dictionary<string, string>
        {
            { "CommunicationInterval", "10" },
            { "ErrorMessgeDisplayTime", "3" },
            { "RetryTimes", "3" },
            { "RetryType", "Retry" },
            { "Ethernet2Checked", "False" },
            { "EthernetPlcComCount", "4" },
            { "LocalHmiIP", "192.168.0.100" },
            { "LocalHmiSubnetMask", "255.255.255.0" },
            { "LocalHmiGateWay", "192.168.0.1" },
            { "LocalHmiDns1", "0.0.0.0" },
            { "LocalHmiDns2", "0.0.0.0" },
            { "LocalHmiIP2", "192.168.1.100" },
            { "LocalHmiSubnetMask2", "255.255.255.0" },
            { "LocalHmiGateWay2", "192.168.1.1" },
            { "LocalHmiPort", "3000" },
            { "LocalServiceIP", "0.0.0.0" },
            { "LocalServicePort", "3000" },
            { "EthernetHmiIP", "192.168.0.1" },
            { "EthernetHmiPort", "3000" },
            { "EthernetPlcIP", "192.168.0.1" },
            { "EthernetPlcPort", "502" },
            { "InternetPlcIP", "192.168.0.1" },
            { "InternetPlcPort", "502" },
        };

        private SettingsHelper()
        {
        }

        public static SettingsHelper Instance
        {
            get { return _instance; }
        }

        public string GetApplicationSettingValue(string key)
        {
            string value = ConfigurationManager.AppSettings[key];
            if (value != null)
            {
                return value;
            }
            return Defaults.TryGetValue(key, out value) ? value : null;
        }

        /// <summary>
        /// The same settings for the device settings dialogs of an existing project.
        /// </summary>
        [Torvoto.Core.Service("HMIWizard.GetHMIWizardSettingsValue")]
        public static string GetHMIWizardSettingsValue(string key)
        {
            return Instance.GetApplicationSettingValue(key);
        }
    }
}
