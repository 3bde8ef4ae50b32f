/*
 * Adds an IPv4 address to a network adapter through the Windows IP Helper AddIPAddress function
 * and reads adapter status. AddIPIfNotExists scans the machine's adapters and keeps those that are
 * up and not loopback, tunnel or virtual; if desc is given, it keeps only the adapter whose
 * description matches exactly. It then calls the static AddIPAddress on each kept adapter that
 * does not already hold the address. QueryStatus finds one adapter's operational state by
 * description.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;
using System.Net;
using System.Linq.Expressions;

namespace ipset
{
    public class IPHelper
    {

        [DllImport("iphlpapi.dll", EntryPoint = "AddIPAddress", SetLastError = true)]
        private static extern uint MyAddIPAddress(uint Address, uint IpMaskint, int IfIndex, out IntPtr NTEContext, out IntPtr NTEInstance);

        /// <summary>
        /// Returns the native Win32 status code, where zero means success. IPAddress.Address keeps
        /// the bytes in network order, the layout the native call expects. The context and instance
        /// handles it returns are dropped.
        /// </summary>
        public static uint AddIPAddress(string IPAddress, string SubnetMask, int ifIndex)
        {

            IPAddress ipaddr = System.Net.IPAddress.Parse(IPAddress);
            IPAddress subnet = System.Net.IPAddress.Parse(SubnetMask);
            int contextValue = 0;
            int instanceValue = 0;

            IntPtr NTEContext = new IntPtr(contextValue);
            IntPtr NTEInstance = new IntPtr(instanceValue);

            return MyAddIPAddress((uint)ipaddr.Address, (uint)subnet.Address, ifIndex, out NTEContext, out NTEInstance);
        }

        /// <summary>
        /// Returns the address found or added on the last adapter that passed the filter, or
        /// IPAddress.Any when none did.
        /// </summary>
        public IPAddress AddIPIfNotExists( string ip, string mask, string desc)
        {
            
            IPAddress ipresult = IPAddress.Any;

            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                Console.WriteLine("{0}\t{1}\t{2}\t{3}\t{4}", nic.Id, nic.Name, nic.Description, nic.NetworkInterfaceType, nic.OperationalStatus);
                if (nic.OperationalStatus == OperationalStatus.Up &&
                    nic.NetworkInterfaceType != NetworkInterfaceType.Loopback &&
                    nic.NetworkInterfaceType != NetworkInterfaceType.Tunnel &&
                    nic.Description.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) < 0 &&
                    nic.Name.IndexOf("virtual", StringComparison.OrdinalIgnoreCase) < 0 &&
                    //this not considered virtual by above standard
                    !nic.Description.Equals("Microsoft Loopback Adapter", StringComparison.OrdinalIgnoreCase))
                {
                    // A null or empty desc skips this check, so every qualifying adapter that
                    // lacks the address gets it added.
                    if (!String.IsNullOrEmpty(desc))
                    {
                        if (nic.Description != desc)
                            continue;
                    }
                    IPInterfaceProperties properties = nic.GetIPProperties();
                    Boolean found = false;
                    foreach (var item in properties.UnicastAddresses)
                    {
                        Console.Write("{0} {1} ",item.Address, item.IPv4Mask);
                        // Compares text forms, so ip only counts as present when written exactly
                        // as IPAddress.ToString prints it.
                        if(item.Address.ToString() == ip)
                        {
                            ipresult = item.Address;
                            found = true;
                            Console.WriteLine("[found]");
                            break;
                        }
                        else
                        {
                            Console.WriteLine();
                        }
                    }
                    if (!found)
                    {
                        // The adapter's IPv4 interface index, from the public API (the runtime's
                        // nonpublic "index" field is not there under Mono).
                        uint result = AddIPAddress(ip, mask, nic.GetIPProperties().GetIPv4Properties().Index);
                        Console.WriteLine("AddIPAddress returns {0}", result);
                        ipresult = IPAddress.Parse(ip);
                    }
                }
            }


            return ipresult;
        }

        public OperationalStatus QueryStatus(string desc)
        {

            // With no matching description, FirstOrDefault yields 0, which is no named
            // OperationalStatus value, since they start at Up = 1.
            return NetworkInterface.GetAllNetworkInterfaces().Where(x => x.Description == desc).Select(x => x.OperationalStatus).FirstOrDefault();
        }
    }
}
