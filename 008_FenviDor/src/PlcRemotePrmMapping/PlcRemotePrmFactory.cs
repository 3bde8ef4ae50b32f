/*
 * Builds a RemotePrm for an Ethernet PLC connection, then packs the model's word, double-word and
 * float byte-order choices into the same Flag field. The address source writes the low bits. Each
 * order setting is ORed into its own higher bits, so the result is a plain bit field.
 */
using System;

using App.Devices.Variables;
using DataValueConversion;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Device.EthernetConnect.EthernetPLC;

namespace PlcRemotePrmMapping
{
    /// <summary>
    /// EthernetPLC
    /// </summary>
    internal static class PlcRemotePrmFactory
    {
        /// <summary>
        /// Create RemotePrm 
        /// </summary>
        public static RemotePrm CreateRemotePRM(this object a, object connChars, object writeChars, object readCtrlChar, object writeCtrlChar, object formula)
        {
            RemotePrm remote = new RemotePrm();
            var remoteType = ((EthernetPLCModel)a).HMIAddressSource;
            // Unlike the HMI mapping, a source other than IP or FlexLink sets neither the address
            // fields nor a source flag here.
            if (remoteType == HMIAddressSources.IP)
            {
                remote.Flag = 0;
                remote.Ip = VariableResolver.ResolveVar(((EthernetPLCModel)a).IPAddressInputInfo, connChars, writeChars, readCtrlChar, writeCtrlChar, formula);
                remote.Port = DataValueConverter.ToVariable(((EthernetPLCModel)a).IPPort, DataType.Word, connChars, writeChars, readCtrlChar, writeCtrlChar, formula);
            }
            else if (remoteType == HMIAddressSources.FlexLink)
            {
                remote.Flag = 1;
                remote.Lnk = DataValueConverter.ToVariable(((EthernetPLCModel)a).FlexLINKInfo, DataType.String, connChars, writeChars, readCtrlChar, writeCtrlChar, formula);
            }

            // Bit 0x10 marks word order 1; any other value leaves it clear.
            if (((EthernetPLCModel)a).AdvanceSetting.WordOrder == 1)
            {
                remote.Flag |= 16;
            }

            // DWordOrder 1 to 3 lands in bits 8 and 9 as the value times 256; other values add
            // nothing.
            switch (((EthernetPLCModel)a).AdvanceSetting.DWordOrder)
            {
                case 1:
                    remote.Flag |= 256;
                    break;
                case 2:
                    remote.Flag |= 512;
                    break;
                case 3:
                    remote.Flag |= 768;
                    break;
                default:
                    break;
            }
            // FloatOrder 1 to 3 lands in bits 12 and 13 as the value times 4096. For example,
            // FlexLink with WordOrder 1, DWordOrder 2 and FloatOrder 3 gives 1 | 16 | 512 | 12288
            // = 12817.
            switch (((EthernetPLCModel)a).AdvanceSetting.FloatOrder)
            {
                case 1:
                    remote.Flag |= 4096;
                    break;
                case 2:
                    remote.Flag |= 8192;
                    break;
                case 3:
                    remote.Flag |= 12288;
                    break;
                default:
                    break;
            }


            return remote;
        }


    }
}
