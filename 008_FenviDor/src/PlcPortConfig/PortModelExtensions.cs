/*
 * Converts a configured serial port model into a ComPrm communication parameter record for the
 * build output. BuildComParams returns null for an unused port. Otherwise it fills the identity
 * and line settings, then adds either slave-side station addressing, resolved through the build
 * context's services, or master-side protocol limits from the serial PLC configuration. Finally it
 * hands the record to ApplyPortSettings, which packs the byte-order choices into bit fields, picks
 * one source for the second protocol timeout and copies the packet, interval and retry limits.
 * Both public methods cast their object parameters, so an argument of the wrong type throws
 * InvalidCastException.
 */
namespace PlcPortConfig
{
    using AddressCompiler;
    using AddressExtensions;
    using BuildContexts;
    using BuildServices;
    using Torvoto.Encoding.Conversion;
    using FenviDor.Build.Common.Structs;
    using FenviDor.HMIWizard;
    using FenviDor.HMIWizard.Configurations;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models.Device;
    using System;
    using System.Runtime.CompilerServices;

    internal static class PortModelExtensions
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static ComPrm BuildComParams(this object targetPort, object buildContext)
        {
            // The context is checked before the IsUsed test, so a null context throws even for an
            // unused port.
            if (buildContext == null)
            {
                throw new ArgumentNullException("buildContext");
            }
            PortModel port = (PortModel) targetPort;
            // Unused ports produce no record, and callers must handle the null.
            if (!port.IsUsed)
            {
                return null;
            }
            ComPrm streamArgs = new ComPrm {
                _no = (ushort) port.PortID,
                _workMode = CreateComWorkMode(port),
                _datBits = (byte) port.DataBits,
                _checkBits = (byte) port.ParityType,
                _baud = (uint) port.Baud,
                _stopBits = (byte) port.StopBits,
                _masterSlaveMode = CreateMasterSlaveMode(port),
                _plcDrvNo = (ushort) port.PLCID
            };
            if (port.UseBroadCast)
            {
                // Sets bit 16 of _flag for broadcast; ApplyPortSettings later ORs bit 17 into the
                // same field, so both bits can end up set.
                streamArgs._flag |= 65536;
                streamArgs._broadNo = (byte) port.BoradCastNO;
            }
            if (port.Mode == ModeType.Slave)
            {
                HmiServiceContainer services = ((IBuildContext) buildContext).Services;
                // With an address station, the server id and slave number are both derived from
                // the same ServiceAddressStation text through the same five services; otherwise
                // both come from the fixed ServiceStation number.
                streamArgs._serverId = port.UseServiceAddressStation
                    ? RegisterCompiler.BuildAddressValue(port.ServiceAddressStation, services.RegisterTableService(), services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache())
                    : VarFactory.UShortToVar((ushort) port.ServiceStation);
                if (port.UseServiceAddressStation)
                {
                    streamArgs._slaveNo = (ushort) AddressWidgetExtensions.CreateAddressEntry(services.RegisterTableService(), port.ServiceAddressStation, services.HmiProjectService(), services.AddressLabelService(), services.DeviceTagLibraryService(), services.SessionCache());
                }
                else
                {
                    streamArgs._slaveNo = (ushort) port.ServiceStation;
                }
            }
            else
            {
                // Master mode needs a serial PLC definition for PLCID, and a missing one aborts
                // the build; a definition without SerialSetting just leaves protocol type and list
                // length at 0.
                SerialPLCConfig destGroup = PLCConfigManager.GetSerialPLCConfig(port.PLCID);
                if (destGroup == null)
                {
                    throw new InvalidOperationException("找不到指定的串口plc信息:" + port.PLCID.ToString());
                }
                streamArgs._protocolType = Convert.ToByte((destGroup.SerialSetting == null) ? 0 : destGroup.SerialSetting.ListRead);
                streamArgs._maxListLen = Convert.ToUInt16((destGroup.SerialSetting == null) ? 0 : destGroup.SerialSetting.MaxList);
                streamArgs._slaveNo = (ushort) port.MasterStationNo;
            }
            // Must run last, because it ORs into _byteOrder and _flag instead of replacing them.
            ApplyPortSettings(port, streamArgs);
            return streamArgs;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void ApplyPortSettings(this object targetPort, object streamArgs)
        {
            PortModel port = (PortModel) targetPort;
            ComPrm comPrm = (ComPrm) streamArgs;
            // _byteOrder layout: bit 0 word order, bits 4-5 dword, bits 8-9 float, QWordOrder from
            // bit 10, DoubleOrder from bit 13. For example, WordOrder 1, DWordOrder 2, FloatOrder
            // 3, QWordOrder 1 and DoubleOrder 0 give 0x1|0x20|0x300|0x400 = 0x721.
            if (port.WordOrder == 1)
            {
                comPrm._byteOrder = (ushort) (comPrm._byteOrder | 1);
            }
            // Values other than 1 to 3, including 0, add no bits.
            switch (port.DWordOrder)
            {
                case 1:
                    comPrm._byteOrder = (ushort) (comPrm._byteOrder | 0x10);
                    break;

                case 2:
                    comPrm._byteOrder = (ushort) (comPrm._byteOrder | 0x20);
                    break;

                case 3:
                    comPrm._byteOrder = (ushort) (comPrm._byteOrder | 0x30);
                    break;
            }
            switch (port.FloatOrder)
            {
                case 1:
                    comPrm._byteOrder = (ushort) (comPrm._byteOrder | 0x100);
                    break;

                case 2:
                    comPrm._byteOrder = (ushort) (comPrm._byteOrder | 0x200);
                    break;

                case 3:
                    comPrm._byteOrder = (ushort) (comPrm._byteOrder | 0x300);
                    break;
            }
            comPrm._byteOrder = (ushort) (comPrm._byteOrder | (port.QWordOrder << 10));
            comPrm._byteOrder = (ushort) (comPrm._byteOrder | (port.DoubleOrder << 13));
            comPrm._plcResponceTimeout = (uint) port.PLCResponceTimeout;
            comPrm._protocalTimeout1 = (uint) port.ProtocolTimeout1;
            // Precedence for the second timeout: both RTSPA and LTSPA present, then CPU settings,
            // then ProtocolTimeout2. With LTSPA 2 and RTSPA 5 the result is 0x00020005.
            if (port.RTSPA.HasValue && port.LTSPA.HasValue)
            {
                comPrm._protocalTimeout2 = (uint) ((port.LTSPA.Value << 0x10) | port.RTSPA.Value);
            }
            else if (port.CpuSettingEnabled)
            {
                // The connection type is stored plus one from bit 8, the base from bit 5 and the
                // slot in the low bits. For example, type 0, base 1 and slot 3 give 256+32+3 =
                // 291.
                comPrm._protocalTimeout2 = (((uint) port.CpuConnectionType + 1u) << 8) | (uint) (port.CpuBase << 5) | (uint) port.CpuSlot;
            }
            else
            {
                comPrm._protocalTimeout2 = (uint) port.ProtocolTimeout2;
            }
            comPrm._maxBlockWords = (ushort) port.PacketMaxWord;
            comPrm._maxBlockBits = (ushort) port.PacketMaxBit;
            comPrm._maxSpaceWords = (byte) port.WordsBrokeInterval;
            comPrm._maxSpaceBits = (byte) port.BitsBrokeInterval;
            comPrm._comIntervals = (byte) port.CommunicationInterval;
            comPrm._almInfDispTms = (byte) port.ErrorMessgeDisplayTime;
            comPrm._nRetrys = (byte) port.RetryTimes;
            if (port.RetryType == RetryType.Retry)
            {
                // Bit 17 of _flag marks retry mode.
                comPrm._flag |= 131072;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static byte CreateMasterSlaveMode(object port)
        {
            return (((PortModel) port).Mode == ModeType.Slave) ? ((byte) 1) : ((byte) 0);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ushort CreateComWorkMode(object port)
        {
            byte workMode = 0;
            // Any WorkMode outside the three listed types falls through to 0, the same code as
            // RS232.
            switch (((PortModel) port).WorkMode)
            {
                case CommunicationType.RS232:
                    workMode = 0;
                    break;

                case CommunicationType.RS485_2:
                    workMode = 1;
                    break;

                case CommunicationType.RS485_4:
                    workMode = 2;
                    break;
            }
            return workMode;
        }
    }
}
