/*
 * Turns a port model into a PortConfigRecord by copying its serial settings and packing its
 * options into bit flags. BuildPortConfig returns null for ports that are not in use. It fills the
 * fixed fields, then branches on Mode: window communication takes the station address from the
 * services in the build context, and any other mode looks up the serial PLC configuration by
 * PLCID. Both branches then call ApplyPortSettings. That method ORs word-order and retry bits into
 * the record and sets timeouts, packet sizes and intervals.
 */
using System;
using FenviDor.Hmi.Device;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.Models.Device;

namespace PortConfigMapping
{
    internal static class PortConfigMapper
    {
        /// <summary>
        /// Maps the work mode to a numeric code: RS-232 gives 0, RS-422 gives 1 and RS-485 gives 2.
        /// Any other value falls back to 0, the same code as RS-232.
        /// </summary>
        private static ushort GetCommunicationCahpter(PortModel device)
        {
            var portInfo = 0;
            switch (device.WorkMode)
            {
                case CommunicationType.CommunicationMode232:
                    portInfo = 0;
                    break;
                case CommunicationType.CommunicationMode422:
                    portInfo = 1;
                    break;
                case CommunicationType.CommunicationModel485:
                    portInfo = 2;
                    break;
                default:
                    portInfo = 0;
                    break;
            }

            return (ushort)portInfo;
        }

        /// <summary>
        /// Returns 1 for window communication and 0 for every other mode. BuildPortConfig stores
        /// this in PortType.
        /// </summary>
        private static byte GetModeFlag(PortModel device)
        {
            return (byte)(device.Mode == ModeType.WindowCommunication ? 1 : 0);
        }

        /// <summary>
        /// Build interface method
        /// </summary>
        public static PortConfigRecord BuildPortConfig(this object deviceModel, object buildContext)
        {
            // The context is checked before the IsUsed test, so a null context throws even for an
            // unused port.
            if (buildContext == null)
                throw new ArgumentNullException("buildContext");

            // deviceModel must be a PortModel, or this cast throws InvalidCastException.
            var port = (PortModel)deviceModel;
            if (!port.IsUsed)
                return null;

            PortConfigRecord plcInfo = new PortConfigRecord
            {
                PortID = (ushort)port.PortID,

                PortInfo = GetCommunicationCahpter(port),

                Baud = (uint)port.Baud,
                Databit = (byte)(int)port.DataBits,
                ParityType = (byte)port.ParityType,
                StopType = (byte)port.StopBits,
                Testvalue = (ushort)port.PLCID,
                PortType = GetModeFlag(port),
            };

            // Broadcast sets bit 0x10000 of ModelOption. ApplyPortSettings may later OR in 0x20000
            // for retry, so both flags can be set together.
            if (port.UseBroadCast)
            {
                plcInfo.ModelOption |= 0x10000u;
                plcInfo.BroadCast = (byte)port.BoradCastNO;
            }

            if (port.Mode == ModeType.WindowCommunication)
            {
                // In this branch buildContext must be a ServiceHost.BuildContext. Any other
                // non-null object makes the cast throw.
                var services = ((ServiceHost.BuildContext)buildContext).Services;

                // With a service address station, the address block comes from the register
                // builder and the numeric Address comes from the resolver. Without one, both use
                // ServiceStation.
                plcInfo.BlocalAddress = port.UseServiceAddressStation ?
                    RegisterAddressing.AddressRegisterBuilder.Build(port.ServiceAddressStation,
                    services.CommunicationMethodService,
                    services.DeviceService,
                    services.AddressLabelService,
                    services.CommunicationModeService) : ArrayHelpers.ArrayUtility.FromValue((ushort)port.ServiceStation);

                if (port.UseServiceAddressStation)
                {
                    plcInfo.Address = (ushort)AddressResolverHost.AddressResolverApi.Transform(services.CommunicationMethodService,
                                                                                               port.ServiceAddressStation,
                                                                                               services.DeviceService,
                                                                                               services.AddressLabelService,
                                                                                               services.CommunicationModeService);
                }
                else
                {
                    plcInfo.Address = (ushort)port.ServiceStation;
                }
            }
            else
            {
                PLCConfig plcConfig = PLCConfigManager.GetSerialPLCConfig(port.PLCID);

                // A non-window port whose PLCID has no serial PLC configuration stops the build
                // with an exception.
                if (plcConfig == null)
                {
                    throw new InvalidOperationException("找不到指定的串口plc信息:" + port.PLCID.ToString());
                }

                plcInfo.ScanList = (byte)Convert.ToByte(plcConfig.ListRead);
                plcInfo.ScanListContent = (byte)Convert.ToByte(plcConfig.MaxList);

                plcInfo.Address = (ushort)port.MasterStationNo;
            }

            // Called last so that its flags are ORed onto the bits already set above.
            ApplyPortSettings(port, plcInfo);

            return plcInfo;
        }

        public static void ApplyPortSettings(this object deviceModel, object portConfig)
        {
            var port = (PortModel)deviceModel;
            var plcInfo = (PortConfigRecord)portConfig;

            // The flags use separate nibbles. For example, WordOrder 1, DWordOrder 2 and
            // FloatOrder 3 give 0x0001 | 0x0020 | 0x0300 = 0x0321. Values not listed in a switch
            // add no bits.
            if (port.WordOrder == 1)
            {
                plcInfo.MultipleWordsOrder |= 0x0001;
            }

            switch (port.DWordOrder)
            {
                case 1:
                    plcInfo.MultipleWordsOrder |= 0x0010;
                    break;
                case 2:
                    plcInfo.MultipleWordsOrder |= 0x0020;
                    break;
                case 3:
                    plcInfo.MultipleWordsOrder |= 0x0030;
                    break;
            }

            switch (port.FloatOrder)
            {
                case 1:
                    plcInfo.MultipleWordsOrder |= 0x0100;
                    break;
                case 2:
                    plcInfo.MultipleWordsOrder |= 0x0200;
                    break;
                case 3:
                    plcInfo.MultipleWordsOrder |= 0x0300;
                    break;
            }

            plcInfo.PlcTimeOut = (uint)port.PLCResponceTimeout;
            plcInfo.ProtocolTimeout1 = (uint)port.ProtocolTimeout1;

            // LTSPA and RTSPA are used only when both have values, with LTSPA in the high 16 bits.
            // For example, LTSPA 2 and RTSPA 5 give 0x00020005.
            if (port.RTSPA.HasValue && port.LTSPA.HasValue)
            {
                plcInfo.IpAddress = (uint)(port.LTSPA.Value << 16 | port.RTSPA.Value);
            }
            else if (port.CpuSettingEnabled)
            {
                // The connection type plus 1 goes into bits 8 and up, the base is shifted left by
                // 5, and the slot fills the low bits. For example, type 1, base 2 and slot 3 give
                // 0x200 | 0x40 | 3 = 0x243.
                plcInfo.IpAddress = (((uint)port.CpuConnectionType) + 1) << 8 | ((uint)(port.CpuBase << 5)) | ((uint)(port.CpuSlot));
            }
            else
            {
                plcInfo.IpAddress = (uint)port.ProtocolTimeout2;
            }

            plcInfo.DropPackageSizeForUnitWord = (ushort)port.PacketMaxWord;
            plcInfo.DropPackageSizeForUnitBit = (ushort)port.PacketMaxBit;
            plcInfo.WordsBrokeInterval = (byte)port.WordsBrokeInterval;
            plcInfo.BitsBrokeInterval = (byte)port.BitsBrokeInterval;
            plcInfo.CommunicationInterval = (byte)port.CommunicationInterval;
            plcInfo.ErrorLightOpenTime = (byte)port.ErrorMessgeDisplayTime;
            plcInfo.RetryTimes = (byte)port.RetryTimes;

            // The retry flag is only ever set here. Any other retry type leaves bit 0x20000 as it
            // was.
            if (port.RetryType == RetryType.Retry)
            {
                plcInfo.ModelOption |= 0x20000u;
            }
        }
    }
}
