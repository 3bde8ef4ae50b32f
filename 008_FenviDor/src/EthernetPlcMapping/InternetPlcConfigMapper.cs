/*
 * Builds a PlcPacket for one Ethernet PLC from a model cast to InternetPLCModel, filling in its
 * ID, broadcast settings, IP address and port, then its list sizes from the matching
 * EthernetPLCConfig. The IP and the port can each be a fixed value written straight into the
 * packet, or a variable that ValueFactory builds from the four fields of the ServiceHost's
 * ServiceContainer. serviceManager is only cast and read in the variable cases. The method throws
 * if no config matches the PLCID.
 */
using AddressRanges;
using ChannelSourceModels;
using FenviDor.Build.Common;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi;
using FenviDor.Hmi.Models.Device.EthernetConnect.InternetPLC;
using FenviDor.Hmi.Models.IPAddressInput;
using ServiceHosting;
using System;
using System.Runtime.CompilerServices;


namespace EthernetPlcMapping
{
    internal static class InternetPlcConfigMapper
    {
        /// <summary>
        /// Both model and service arguments are typed object and cast inside, so a wrong type fails
        /// with InvalidCastException at run time.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
	    public static PlcPacket CreatePlcPacket(this object internetPLCModel, ushort id, object serviceManager)
        {
            var netInfo = new PlcPacket
                          {
                              PLCId = id,
                              Header = 0x55
                          };
            if (((InternetPLCModel)internetPLCModel).UseBroadCast)
            {
                netInfo.FeatureFlags |= 0x10000u;
            }

            // When PLCID is null, ConfigIndex keeps its default.
            if (((InternetPLCModel)internetPLCModel).PLCID.HasValue)
            {
                netInfo.ConfigIndex = (ushort)((InternetPLCModel)internetPLCModel).PLCID.Value;
            }

            if (((InternetPLCModel)internetPLCModel).UseBroadCast)
            {
                netInfo.GroupPLCNum = (byte)((InternetPLCModel)internetPLCModel).BoradCastNO;
            }

            var ipConstant = ((InternetPLCModel)internetPLCModel).IPAddressInputInfo;
            if (((IPAddressInputModel)ipConstant).Type == IPAddressInputType.Fixed)
            {
                netInfo.NetDeviceIP = UsefulExtension.GetIpValue((string)((IPAddressInputModel)ipConstant).Fixed);
            }
            else
            {
                var services = (ServiceContainer)((ServiceHost)serviceManager).Services;
                netInfo.IPAddressVariable = ValueFactory.Create(((IPAddressInputModel)ipConstant).Variable, services.FieldOne, services.FieldTwo, services.FieldThree, services.FieldFour);
            }

            var constant = ((InternetPLCModel)internetPLCModel).IPPort;
            // A constant port is split little-endian: 502 is 0x01F6, so PortLow is 0xF6 and
            // PortHigh is 0x01. ushort.Parse throws on text that is not a number from 0 to 65535.
            if (constant.Type == NumberType.Constant)
            {
                ushort port = ushort.Parse((string)constant.Constant);
                netInfo.PortLow = Convert.ToByte(port & 0xFF);
                netInfo.PortHigh = Convert.ToByte((port & 0xFF00) >> 8);
            }
            else
            {
                var services = (ServiceContainer)((ServiceHost)serviceManager).Services;
                netInfo.PortAddressVariable = ValueFactory.Create(constant.Variable, services.FieldOne, services.FieldTwo, services.FieldThree, services.FieldFour);
            }

            netInfo.Mode = 2;

            // A null PLCID falls back to 0 for this lookup.
            var plcConfig = (EthernetPLCConfig)PLCConfigManager.GetEthernetPLCConfig(((InternetPLCModel)internetPLCModel).PLCID.GetValueOrDefault());
            if ((object)plcConfig == null)
            {
                string s = "找不到指定的网络plc信息:";
                var value = ((InternetPLCModel)internetPLCModel).PLCID;
                throw new InvalidOperationException(s + value.GetValueOrDefault().ToString());
            }

            // Convert.ToByte throws if the value does not fit in a byte.
            netInfo.DataItemSize = Convert.ToByte(plcConfig.ListRead);
            netInfo.PLCGroupSize = Convert.ToByte(plcConfig.MaxList);

            // This runs after every other field is set.
            ConfigStore.Store(((InternetPLCModel)internetPLCModel).AdvanceSetting, netInfo);
            return netInfo;
        }
    }
}
