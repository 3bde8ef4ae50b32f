/*
 * Suggests a device alias of the form "Device" plus a number. It gathers the distinct non-empty
 * aliases of Ethernet PLCs, internet PLCs, Ethernet HMIs and used serial ports. Among those that
 * contain "device" in any case, it reads a number after the first six characters and returns
 * "Device" plus one more than the highest.
 */
using System.Collections.Generic;
using FenviDor.HMIWizard;

namespace FenviDor.HMI.HMISetting
{
    public static class DeviceAliasHelper
    {
        /// <summary>
        /// 通讯驱动生成Arc代码的时候，会校验驱动名称的重名 本方法在已经存在的重名的情况下，给出一个新的名称
        /// </summary>
        /// <param name="hmi"></param>
        /// <returns></returns>
        public static string GetDeviceAlias(this HMIProjectInfo hmi)
        {
            List<string> list = new List<string>();

            foreach (var item in hmi.EthernetConnectionInfo.EthernetPLCInfos)
            {
                if (!string.IsNullOrEmpty(item.DeviceAlias) && !list.Contains(item.DeviceAlias))
                {
                    list.Add(item.DeviceAlias);
                }
            }
            foreach (var item in hmi.EthernetConnectionInfo.InternetPLCInfos)
            {
                if (!string.IsNullOrEmpty(item.DeviceAlias) && !list.Contains(item.DeviceAlias))
                {
                    list.Add(item.DeviceAlias);
                }
            }
            foreach (var item in hmi.EthernetConnectionInfo.EthernetHMIInfos)
            {
                if (!string.IsNullOrEmpty(item.DeviceAlias) && !list.Contains(item.DeviceAlias))
                {
                    list.Add(item.DeviceAlias);
                }
            }
            foreach (var item in hmi.LocalConnectionInfo.PortInfos)
            {
                if (item.IsUsed && !string.IsNullOrEmpty(item.DeviceAlias) && !list.Contains(item.DeviceAlias))
                {
                    list.Add(item.DeviceAlias);
                }
            }

            // Starts at 0, so with no numbered alias the result is "Device1".
            int maxIndex = 0;
            for (int i = 0; i < list.Count; i++)
            {
                // "DEVICE7" counts because of ToLower and gives suffix "7"; a bare "Device" is
                // skipped because its length is only 6.
                if (list[i].ToLower().Contains("device") && list[i].Length > 6)
                {
                    string suffix = list[i].Substring(6);
                    int index = -1;
                    // TryParse sets index to 0 on failure, so a suffix like "A" from "DeviceA"
                    // never raises the maximum.
                    int.TryParse(suffix, out index);
                    if (index > maxIndex)
                    {
                        maxIndex = index;
                    }
                }
            }

            // With aliases {"Device2", "Device12", "Pump"} the maximum is 12, so the result is
            // "Device13".
            return "Device" + (maxIndex + 1);
        }
    }
}
