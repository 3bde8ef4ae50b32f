/*
 * Builds a RemotePrm that tells an Ethernet HMI connection how to find its remote end. The address
 * source chooses between an IP address with a port and a FlexLink value. The five character and
 * formula arguments are only passed through to the converters.
 */
using System;

using App.Devices.Variables;
using DataValueConversion;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetHMI;
using VariableValueConversion;

namespace HmiRemotePrmMapping
{
    /// <summary>
    /// EthernetHMI
    /// </summary>
    internal static class HmiRemotePrmFactory
    {
        /// <summary>
        /// Create RemotePrm 
        /// </summary>
        public static RemotePrm CreateRemotePRM(this object a, object connChars, object writeChars, object readCtrlChar, object writeCtrlChar, object formula)
        {
            RemotePrm remote = new RemotePrm();
            var remoteType = ((EthernetHMIModel)a).HMIAddressSource;
            // Flag records the chosen source: 0 for IP, 1 for FlexLink.
            if (remoteType == HMIAddressSources.IP)
            {
                remote.Flag = 0;
                remote.Ip = VariableResolver.ResolveVar(((EthernetHMIModel)a).IPAddressInputInfo, connChars, writeChars, readCtrlChar, writeCtrlChar, formula);
                // The port is converted as a Word value.
                remote.Port = VariableConverter.ConvertNumberModel(((EthernetHMIModel)a).IPPort, DataType.Word, connChars, writeChars, readCtrlChar, writeCtrlChar, formula);
            }
            else if (remoteType == HMIAddressSources.FlexLink)
            {
                remote.Flag = 1;
                // In this branch Ip and Port stay as RemotePrm's constructor left them.
                remote.Lnk = DataValueConverter.ToVariable(((EthernetHMIModel)a).FlexLINKInfo, DataType.String, connChars, writeChars, readCtrlChar, writeCtrlChar, formula);
            }
            else
            {
                // Any other source fills Ip and Port the same way as the IP branch but leaves Flag
                // unset.
                remote.Ip = VariableResolver.ResolveVar(((EthernetHMIModel)a).IPAddressInputInfo, connChars, writeChars, readCtrlChar, writeCtrlChar, formula);
                remote.Port = VariableConverter.ConvertNumberModel(((EthernetHMIModel)a).IPPort, DataType.Word, connChars, writeChars, readCtrlChar, writeCtrlChar, formula);
            }

            return remote;
        }
    }
}
