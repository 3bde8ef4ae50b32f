/*
 * Turns a port model into a DeviceConfig record. BuildDeviceConfig checks that the port is in use,
 * copies the serial and identity fields with narrowing casts, then branches on the port's mode to
 * fill station data. It then hands off to FillDeviceConfig for byte-order bits, timeouts, the
 * extended parameter, packet limits and retry flags. Port and context arguments are typed as
 * object and cast on access, so a port must be a PortModel and a context an IBuildContext whose
 * Services is a ServiceContainer. No state is kept between calls; results go only into the
 * returned or passed DeviceConfig.
 */
using BuildContexts;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Device;
using j6fbKHue57cyKpnPr9Q;
using JAcNV7jKjYqSe2tDJMX;
using MpDoHarJw1hqL2ZCGV;
using UIRUniZgn8say4dleJx;
using W0xKZZTvyQYaFaB2LI;
using System;

namespace PortConfigMapping
{
    /// <summary>
    /// Stateless helpers whose two public methods extend object, so they show up on any value where
    /// this namespace is imported and rely on callers passing the right runtime types.
    /// </summary>
    internal static class PortModelMapper
    {
        /// <summary>
        /// Returns null for an unused port, otherwise a new DeviceConfig filled here and by
        /// FillDeviceConfig. The context null check runs before the in-use check, so a null context
        /// throws even for an unused port. A null port passes the cast and then fails on the IsUsed
        /// read.
        /// </summary>
        public static DeviceConfig BuildDeviceConfig(this object port, object buildContext)
        {
            if (buildContext == null)
            {
                throw new ArgumentNullException(nameof(buildContext));
            }

            if (!IsPortUsed(port))
            {
                return null;
            }

            var config = new DeviceConfig()
            {
                PortId = (ushort)GetPortId(port),
                WorkMode = GetWorkModeFlags(port),
                DataBits = (byte)GetDataBits(port),
                Parity = (byte)(int)GetParityType(port),
                BaudRate = (uint)GetBaudRate(port),
                StopBits = (byte)GetStopBits(port),
                ModeFlag = GetModeFlagValue(port),
                PlcId = (ushort)GetPlcId(port)
            };

            // Broadcast sets bit 16 of Flags (65536) and stores the broadcast number; without
            // broadcast that bit and BroadcastNo are left as they are.
            if (UsesBroadcast(port))
            {
                config.Flags |= 65536u;
                config.BroadcastNo = (byte)GetBroadcastNo(port);
            }

            // Only ModeType.从机 takes this station branch; 主机 and any other mode take the serial
            // PLC branch below.
            if (GetMode(port) == ModeType.从机)
            {
                // One flag picks both the station source and StationNo. With an address station,
                // the source is an address model built from the context's services, and StationNo
                // is resolved now through AddressResolver with those same services. Otherwise both
                // come from the plain ServiceStation number, with the source stored as a boxed
                // ushort.
                config.ServiceStationSource = UsesServiceAddressStation(port)
                    ? CreateAddressReader(
                        GetServiceAddressStation(port),
                        GetDeviceServiceData(GetServices(buildContext)),
                        GetDeviceService(GetServices(buildContext)),
                        GetAddressLabelService(GetServices(buildContext)),
                        GetExtraParameter(GetServices(buildContext)))
                    : BoxUShort((ushort)GetServiceStation(port));

                config.StationNo = UsesServiceAddressStation(port)
                    ? (ushort)AddressResolver.Resolve(
                        (ServiceKind.Descriptor)GetDeviceServiceData(GetServices(buildContext)),
                        (AddressModel)GetServiceAddressStation(port),
                        (IReadonlyDeviceService)GetDeviceService(GetServices(buildContext)),
                        (IReadonlyAddressLabelService)GetAddressLabelService(GetServices(buildContext)),
                        GetExtraParameter(GetServices(buildContext)))
                    : (ushort)GetServiceStation(port);
            }
            else
            {
                // The PLC is looked up by the port's PlcId; a missing entry stops the build with
                // InvalidOperationException carrying that id instead of leaving ListRead and
                // MaxList unset.
                var plc = (SerialPLCConfig)GetSerialPlcConfig(GetPlcId(port))
                    ?? throw new InvalidOperationException("找不到指定的串口plc信息:" + GetPlcId(port));

                config.ListRead = ToByteValue(GetListRead(plc));
                config.MaxList = ToByteValue(GetMaxList(plc));
                // On this branch the station number comes from MasterStationNo rather than from
                // any service station setting.
                config.StationNo = (ushort)GetMasterStationNo(port);
            }

            // Shared settings are added last; FillDeviceConfig only ORs into Flags, so the
            // broadcast bit set above survives.
            FillDeviceConfig(port, config);

            return config;
        }

        /// <summary>
        /// Writes byte-order, timing, extended and retry settings into an existing object that must
        /// be a DeviceConfig. ByteOrderFlags and Flags are only ORed, so bits already set,
        /// including ones from an earlier call on the same object, are never cleared. Every other
        /// field is overwritten.
        /// </summary>
        public static void FillDeviceConfig(this object port, object deviceConfig)
        {
            // WordOrder 0 sets bit 0 of ByteOrderFlags; any other value leaves that bit alone.
            if (GetWordOrder(port) == 0)
            {
                ((DeviceConfig)deviceConfig).ByteOrderFlags |= (ushort)(Convert.ToUInt16(1));
            }

            // DWordOrder uses bits 4 and 5: 0 sets both (48), 1 sets bit 5 (32), 2 sets bit 4
            // (16), and any other value adds nothing.
            switch (GetDWordOrder(port))
            {
                case 0:
                    ((DeviceConfig)deviceConfig).ByteOrderFlags |= (ushort)(Convert.ToUInt16(48));
                    break;
                case 1:
                    ((DeviceConfig)deviceConfig).ByteOrderFlags |= (ushort)(Convert.ToUInt16(32));
                    break;
                case 2:
                    ((DeviceConfig)deviceConfig).ByteOrderFlags |= (ushort)(Convert.ToUInt16(16));
                    break;
            }

            // FloatOrder uses bits 8 and 9 in the same pattern: 0 gives 768, 1 gives 512, 2 gives
            // 256, and other values add nothing. For example, WordOrder 0, DWordOrder 1 and
            // FloatOrder 2 on a zero field give 1 + 32 + 256 = 289.
            switch (GetFloatOrder(port))
            {
                case 0:
                    ((DeviceConfig)deviceConfig).ByteOrderFlags |= (ushort)(Convert.ToUInt16(768));
                    break;
                case 1:
                    ((DeviceConfig)deviceConfig).ByteOrderFlags |= (ushort)(Convert.ToUInt16(512));
                    break;
                case 2:
                    ((DeviceConfig)deviceConfig).ByteOrderFlags |= (ushort)(Convert.ToUInt16(256));
                    break;
            }

            ((DeviceConfig)deviceConfig).PlcResponseTimeout = (uint)GetPlcResponseTimeout(port);
            ((DeviceConfig)deviceConfig).ProtocolTimeout1 = (uint)GetProtocolTimeout1(port);

            var rsp = ((PortModel)port).RTSPA;
            var lsp = ((PortModel)port).LTSPA;

            // ExtendedParameter is filled from one of three sources, in priority order. Only when
            // both RTSPA and LTSPA have values are they packed, with LTSPA in the high 16 bits and
            // RTSPA in the low, so 1 and 2 give 65538; one value alone falls through. With CPU
            // settings on, the connection type plus one is shifted left 8, the base left 5, and
            // the slot ORed in low, so type 0, base 2, slot 3 give 256 + 64 + 3 = 323. Otherwise
            // ProtocolTimeout2 is stored.
            if (rsp.HasValue && lsp.HasValue)
            {
                ((DeviceConfig)deviceConfig).ExtendedParameter = (uint)((((PortModel)port).LTSPA.Value << 16) | ((PortModel)port).RTSPA.Value);
            }
            else if (IsCpuSettingEnabled(port))
            {
                ((DeviceConfig)deviceConfig).ExtendedParameter = (uint)(int)GetCpuConnectionType(port) + 1u << 8 | (uint)(GetCpuBase(port) << 5) | (uint)GetCpuSlot(port);
            }
            else
            {
                ((DeviceConfig)deviceConfig).ExtendedParameter = (uint)GetProtocolTimeout2(port);
            }

            ((DeviceConfig)deviceConfig).PacketMaxWord = (ushort)GetPacketMaxWord(port);
            ((DeviceConfig)deviceConfig).PacketMaxBit = (ushort)GetPacketMaxBit(port);
            ((DeviceConfig)deviceConfig).WordsBreakInterval = (byte)GetWordsBreakInterval(port);
            ((DeviceConfig)deviceConfig).BitsBreakInterval = (byte)GetBitsBreakInterval(port);
            ((DeviceConfig)deviceConfig).CommunicationInterval = (byte)GetCommunicationInterval(port);
            ((DeviceConfig)deviceConfig).ErrorMessageDisplayTime = (byte)GetErrorMessageDisplayTime(port);
            ((DeviceConfig)deviceConfig).RetryTimes = (byte)GetRetryTimes(port);

            // Only the retry type 失败后重新连接所有端口 sets bit 17 of Flags (131072); other types leave
            // Flags unchanged.
            var retryType = GetRetryType(port);

            if (retryType == RetryType.失败后重新连接所有端口)
            {
                ((DeviceConfig)deviceConfig).Flags |= 131072;
            }
        }

        /// <summary>
        /// Yields 1 only for ModeType.从机, and 0 for 主机 and any other mode, matching the branch
        /// BuildDeviceConfig takes.
        /// </summary>
        internal static byte GetModeFlagValue(object port)
        {
            var mode = GetMode(port);

            return mode != ModeType.主机
                ? ModeType.从机 == mode
                    ? Convert.ToByte(1)
                    : Convert.ToByte(0)
                : Convert.ToByte(0);
        }

        /// <summary>
        /// TCP服务端 gives 1 and 串口_RS232 gives 2. TCP客户端 or any unlisted type gives 0, because b
        /// starts at 0 and each case sets at most one value.
        /// </summary>
        internal static ushort GetWorkModeFlags(object port)
        {
            byte b = 0;

            switch (GetWorkMode(port))
            {
                case CommunicationType.TCP服务端:
                    b |= Convert.ToByte(1);
                    break;
                case CommunicationType.TCP客户端:
                    b = Convert.ToByte(0);
                    break;
                case CommunicationType.串口_RS232:
                    b |= Convert.ToByte(2);
                    break;
            }

            return (ushort)((uint)b);
        }

        /// <summary>
        /// Decides whether BuildDeviceConfig builds anything; false makes it return null.
        /// </summary>
        internal static bool IsPortUsed(object port)
        {
            return ((PortModel)port).IsUsed;
        }

        internal static int GetPortId(object port)
        {
            return ((PortModel)port).PortID;
        }

        internal static int GetDataBits(object port)
        {
            return ((PortModel)port).DataBits;
        }

        internal static ParityTypeDto GetParityType(object port)
        {
            return ((PortModel)port).ParityType;
        }

        internal static int GetBaudRate(object port)
        {
            return ((PortModel)port).Baud;
        }

        internal static int GetStopBits(object port)
        {
            return ((PortModel)port).StopBits;
        }

        internal static int GetPlcId(object port)
        {
            return ((PortModel)port).PLCID;
        }

        internal static bool UsesBroadcast(object port)
        {
            return ((PortModel)port).UseBroadCast;
        }

        internal static int GetBroadcastNo(object port)
        {
            return ((PortModel)port).BoradCastNO;
        }

        internal static ModeType GetMode(object port)
        {
            return ((PortModel)port).Mode;
        }

        internal static bool UsesServiceAddressStation(object port)
        {
            return ((PortModel)port).UseServiceAddressStation;
        }

        internal static int GetServiceStation(object port)
        {
            return ((PortModel)port).ServiceStation;
        }

        /// <summary>
        /// Puts the plain station number into the same object-typed slot that otherwise holds an
        /// address model, so ServiceStationSource can carry either form.
        /// </summary>
        internal static object BoxUShort(ushort value)
        {
            return ValueBoxer.Box(value);
        }

        internal static object GetServiceAddressStation(object port)
        {
            return ((PortModel)port).ServiceAddressStation;
        }

        /// <summary>
        /// BuildDeviceConfig calls this once per service it needs, so the context's Services
        /// property is read several times during one build.
        /// </summary>
        internal static object GetServices(object buildContext)
        {
            return ((IBuildContext)buildContext).Services;
        }

        internal static object GetDeviceServiceData(object services)
        {
            return ((ServiceContainer)services).DeviceServiceData;
        }

        internal static object GetDeviceService(object services)
        {
            return ((ServiceContainer)services).DeviceService;
        }

        internal static object GetAddressLabelService(object services)
        {
            return ((ServiceContainer)services).AddressLabelService;
        }

        internal static object GetExtraParameter(object services)
        {
            return ((ServiceContainer)services).ExtraParameter;
        }

        /// <summary>
        /// Passes the address station and the four context services straight to
        /// AddressModelFactory.Create; BuildDeviceConfig stores the result unchanged in
        /// ServiceStationSource.
        /// </summary>
        internal static object CreateAddressReader(object serviceAddressStation, object deviceServiceData, object deviceService, object addressLabelService, object extraParameter)
        {
            return AddressModelFactory.Create(serviceAddressStation, deviceServiceData, deviceService, addressLabelService, extraParameter);
        }

        /// <summary>
        /// Returns whatever PLCConfigManager gives for the id; BuildDeviceConfig treats null as a
        /// missing PLC and throws.
        /// </summary>
        internal static object GetSerialPlcConfig(int plcId)
        {
            return PLCConfigManager.GetSerialPLCConfig(plcId);
        }

        internal static int GetListRead(object plc)
        {
            return ((PLCConfig)plc).ListRead;
        }

        /// <summary>
        /// Convert.ToByte throws OverflowException for values below 0 or above 255, so an
        /// out-of-range ListRead or MaxList fails the whole build instead of wrapping.
        /// </summary>
        internal static byte ToByteValue(int value)
        {
            return Convert.ToByte(value);
        }

        internal static int GetMaxList(object plc)
        {
            return ((PLCConfig)plc).MaxList;
        }

        /// <summary>
        /// Used as StationNo only on the branch for modes other than ModeType.从机.
        /// </summary>
        internal static int GetMasterStationNo(object port)
        {
            return ((PortModel)port).MasterStationNo;
        }

        internal static int GetWordOrder(object port)
        {
            return ((PortModel)port).WordOrder;
        }

        internal static int GetDWordOrder(object port)
        {
            return ((PortModel)port).DWordOrder;
        }

        internal static int GetFloatOrder(object port)
        {
            return ((PortModel)port).FloatOrder;
        }

        internal static int GetPlcResponseTimeout(object port)
        {
            return ((PortModel)port).PLCResponceTimeout;
        }

        internal static int GetProtocolTimeout1(object port)
        {
            return ((PortModel)port).ProtocolTimeout1;
        }

        internal static bool IsCpuSettingEnabled(object port)
        {
            return ((PortModel)port).CpuSettingEnabled;
        }

        /// <summary>
        /// Its enum value plus one fills bit 8 and up of ExtendedParameter when CPU settings are
        /// on.
        /// </summary>
        internal static CpuConnectionType GetCpuConnectionType(object port)
        {
            return ((PortModel)port).CpuConnectionType;
        }

        internal static int GetCpuBase(object port)
        {
            // Shifted left 5 before being ORed into ExtendedParameter alongside the slot and
            // connection type.
            return ((PortModel)port).CpuBase;
        }

        internal static int GetCpuSlot(object port)
        {
            return ((PortModel)port).CpuSlot;
        }

        /// <summary>
        /// Becomes ExtendedParameter only when the RTSPA/LTSPA pair is incomplete and CPU settings
        /// are off.
        /// </summary>
        internal static int GetProtocolTimeout2(object port)
        {
            return ((PortModel)port).ProtocolTimeout2;
        }

        internal static int GetPacketMaxWord(object port)
        {
            return ((PortModel)port).PacketMaxWord;
        }

        internal static int GetPacketMaxBit(object port)
        {
            return ((PortModel)port).PacketMaxBit;
        }

        internal static int GetWordsBreakInterval(object port)
        {
            return ((PortModel)port).WordsBrokeInterval;
        }

        internal static int GetBitsBreakInterval(object port)
        {
            return ((PortModel)port).BitsBrokeInterval;
        }

        internal static int GetCommunicationInterval(object port)
        {
            return ((PortModel)port).CommunicationInterval;
        }

        internal static int GetErrorMessageDisplayTime(object port)
        {
            return ((PortModel)port).ErrorMessgeDisplayTime;
        }

        internal static int GetRetryTimes(object port)
        {
            return ((PortModel)port).RetryTimes;
        }

        /// <summary>
        /// Read once per fill; only one retry type changes Flags.
        /// </summary>
        internal static RetryType GetRetryType(object port)
        {
            return ((PortModel)port).RetryType;
        }

        internal static CommunicationType GetWorkMode(object port)
        {
            return ((PortModel)port).WorkMode;
        }
    }
}
