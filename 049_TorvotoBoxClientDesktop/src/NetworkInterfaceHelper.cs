using System;
using System.ComponentModel;
using System.Linq;
using System.Net;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;

namespace Torvoto.Box.Client.Desktop
{
    /// <summary>
    /// 给网卡添加 IP 地址（需要管理员权限）
    /// </summary>
    public static class NetworkInterfaceHelper
    {
        private const int ERROR_NOT_FOUND = 1168;

        [DllImport("iphlpapi.dll", SetLastError = true)]
        private static extern int AddIPAddress(uint address, uint mask, int ifIndex, out IntPtr nteContext, out IntPtr nteInstance);

        /// <summary>
        /// Adds the address to the adapter of that name; <paramref name="port"/> is the length of the network prefix
        /// (24 gives 255.255.255.0). A failure of the system call comes as a Win32Exception with its error code.
        /// </summary>
        public static void AddIPAddress(string interfaceName, string ipAddress, int port)
        {
            if (port < 0 || port > 32)
                throw new ArgumentOutOfRangeException(nameof(port), port, "prefix length 0..32");
            var address = IPAddress.Parse(ipAddress);
            var nic = NetworkInterface.GetAllNetworkInterfaces().FirstOrDefault(n => n.Name == interfaceName)
                ?? throw new Win32Exception(ERROR_NOT_FOUND, "No network interface named " + interfaceName);
            var mask = port == 0 ? 0u : (uint)IPAddress.HostToNetworkOrder(unchecked((int)(0xFFFFFFFFu << (32 - port))));
            var result = AddIPAddress(BitConverter.ToUInt32(address.GetAddressBytes(), 0), mask, nic.GetIPProperties().GetIPv4Properties().Index, out _, out _);
            if (result != 0)
                throw new Win32Exception(result);
        }
    }
}
