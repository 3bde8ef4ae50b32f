/*
 * Turns a serial port model into a ComPrm record for the build output. CreateComParams is the
 * entry point and the place to start reading. It returns null for an unused port, copies the line
 * settings, then takes one of two paths: slave mode resolves station data through the build
 * context's services, and every other mode reads protocol details from the serial PLC
 * configuration. It ends by handing the record to FillComParams, which sets the byte-order,
 * timeout, packet and retry fields. Each accessor casts its object argument to PortModel,
 * BuildContext, StudioServiceContainer or a serial configuration type, so a wrong type throws
 * InvalidCastException at the first read.
 */
namespace SerialPortConfiguration
{
    /// <summary>
    /// The class keeps no fields, so each call works only from its arguments and the static PLC
    /// configuration lookup. ComPrm is a reference type, since CreateComParams can return null, so
    /// FillComParams changes the caller's instance in place.
    /// </summary>
    internal static class PortConfigMapper
    {

        /// <summary>
        /// Builds the record for one port and returns null for an unused port so callers can skip
        /// it. Slave mode takes its station from the port or from an address resolved through the
        /// services. Other modes need a serial PLC configuration for the port's PLCID and throw
        /// InvalidOperationException if there is none.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static FenviDor.Build.Common.Structs.ComPrm CreateComParams(this object port, object buildContext)
        {
            // The context is checked before the used flag, so a null context throws even for a
            // port that would otherwise return null.
            if (buildContext == null)
            {
                throw new System.ArgumentNullException("buildContext");
            }
            if (!IsPortUsed(port))
            {
                return null;
            }

            // These casts are unchecked unless the project enables checked arithmetic, so
            // out-of-range values wrap instead of throwing. For example, a PortID of 65537 stores
            // 1 in _no, and DataBits of 264 stores 8.
            var comParams = new FenviDor.Build.Common.Structs.ComPrm
            {
                _no = (ushort)GetPortId(port),
                _workMode = GetWorkMode(port),
                _datBits = (byte)GetDataBits(port),
                _checkBits = (byte)GetParityType(port),
                _baud = (uint)GetBaud(port),
                _stopBits = (byte)GetStopBits(port),
                _masterSlaveMode = GetMasterSlaveMode(port),
                _plcDrvNo = (ushort)GetPlcId(port)
            };

            // When broadcast is on, bit 16 of _flag (65536) is set and the broadcast number is
            // stored. When it is off, neither field is touched here.
            if (IsBroadcastEnabled(port))
            {
                comParams._flag |= 65536u;
                comParams._broadNo = (byte)GetBroadcastNo(port);
            }

            // Only ModeType.Slave takes this branch, and every other mode is handled as master.
            if (GetMode(port) == FenviDor.Hmi.Device.ModeType.Slave)
            {
                // _serverId is either a Var built from the port's address model through the five
                // services, or a Var wrapping the plain ServiceStation number.
                comParams._serverId = IsServiceAddressStationUsed(port)
                    ? (FenviDor.Build.Common.Structs.Var)ResolveSlaveAddress(GetServiceAddressStation(port), GetPrimaryService(GetServices(buildContext)), GetDeviceService(GetServices(buildContext)), GetAddressLabelService(GetServices(buildContext)), GetPlcService(GetServices(buildContext)), GetTagService(GetServices(buildContext)))
                    : (FenviDor.Build.Common.Structs.Var)ConvertToAddress((ushort)GetServiceStation(port));
                // The same flag picks _slaveNo, so the server id and the slave number come from
                // the same kind of source.
                if (IsServiceAddressStationUsed(port))
                {
                    // In address mode the slave number is the result of CreateAddressItem, which
                    // gets the same address model and services as ResolveSlaveAddress, cast to
                    // ushort.
                    comParams._slaveNo = (ushort)AddressRegisterHelpers.AddressRegisterFactory.CreateAddressItem(
                        (ServiceKind.Condition2)GetPrimaryService(GetServices(buildContext)),
                        (FenviDor.Hmi.Models.Address.AddressModel)GetServiceAddressStation(port),
                        (FenviDor.Hmi.Device.IReadonlyDeviceService)GetDeviceService(GetServices(buildContext)),
                        (FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService)GetAddressLabelService(GetServices(buildContext)),
                        GetPlcService(GetServices(buildContext)),
                        GetTagService(GetServices(buildContext)));
                }
                else
                {
                    comParams._slaveNo = (ushort)GetServiceStation(port);
                }
            }
            else
            {
                // The configuration is looked up by the port's PLCID, the same id that was already
                // stored in _plcDrvNo.
                var serialPLCConfig = (FenviDor.HMIWizard.Configurations.SerialPLCConfig)GetSerialPlcConfig(GetPlcId(port));
                if (serialPLCConfig == null)
                {
                    // The message joins a fixed prefix with the PLC id, so the failing port can be
                    // traced.
                    throw new System.InvalidOperationException((string)ConcatMessage("找不到指定的串口plc信息:", GetPlcId(port).ToString()));
                }
                // A missing SerialSetting gives protocol type 0. Otherwise Convert.ToByte throws
                // OverflowException when ListRead lies outside 0-255, instead of wrapping like the
                // casts above.
                comParams._protocolType = ToProtocolByte(GetSerialSetting(serialPLCConfig) == null ? 0 : GetListRead(GetSerialSetting(serialPLCConfig)));
                // MaxList works the same way, defaulting to 0 and required to fit 0-65535. A value
                // of 70000 throws rather than storing 4464.
                comParams._maxListLen = ToUInt16Value(GetSerialSetting(serialPLCConfig) == null ? 0 : GetMaxList(GetSerialSetting(serialPLCConfig)));
                // Master ports use MasterStationNo as _slaveNo.
                comParams._slaveNo = (ushort)GetMasterStationNo(port);
            }

            // This runs after both branches, so every used port gets byte order, timeouts, packet
            // limits and retry fields.
            ApplyRetrySettings(port, comParams);
            return comParams;
        }

        /// <summary>
        /// Fills the remaining fields of an existing ComPrm. _byteOrder and _flag are ORed into
        /// rather than assigned, so bits set earlier, such as the broadcast bit 16, survive.
        /// Calling this twice on one object keeps the order bits from the first call.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static void FillComParams(this object port, object comParamsObject)
        {
            var comParams = (FenviDor.Build.Common.Structs.ComPrm)comParamsObject;

            // Layout of _byteOrder: bit 0 is word order, bits 4-5 dword order, bits 8-9 float
            // order, bits 10-12 qword order and bits 13-15 double order. Only a word order of
            // exactly 1 sets bit 0.
            if (GetWordOrder(port) == 1)
            {
                comParams._byteOrder = (ushort)(comParams._byteOrder | 1);
            }

            // Each case equals the order value shifted left by 4 (1→16, 2→32, 3→48). Values
            // outside 1-3 add nothing.
            switch (GetDWordOrder(port))
            {
                case 1:
                    comParams._byteOrder = (ushort)(comParams._byteOrder | 16);
                    break;
                case 2:
                    comParams._byteOrder = (ushort)(comParams._byteOrder | 32);
                    break;
                case 3:
                    comParams._byteOrder = (ushort)(comParams._byteOrder | 48);
                    break;
            }

            // Same pattern shifted by 8: 1→256, 2→512, 3→768. Other values add nothing.
            switch (GetFloatOrder(port))
            {
                case 1:
                    comParams._byteOrder = (ushort)(comParams._byteOrder | 256);
                    break;
                case 2:
                    comParams._byteOrder = (ushort)(comParams._byteOrder | 512);
                    break;
                case 3:
                    comParams._byteOrder = (ushort)(comParams._byteOrder | 768);
                    break;
            }

            // QWord and double orders are shifted with no switch or mask, so each fits values 0-7.
            // For example, qword 2 and double 1 add 2048 and 8192. Larger values spill into the
            // next field or are cut off by the ushort cast.
            comParams._byteOrder = (ushort)(comParams._byteOrder | (ushort)(GetQWordOrder(port) << 10));
            comParams._byteOrder = (ushort)(comParams._byteOrder | (ushort)(GetDoubleOrder(port) << 13));
            comParams._plcResponceTimeout = (uint)GetPlcResponseTimeout(port);
            comParams._protocalTimeout1 = (uint)GetProtocolTimeout1(port);

            // RTSPA and LTSPA are nullable. Only when both have values do they take precedence
            // over the CPU settings and ProtocolTimeout2.
            int? rtspa = ((FenviDor.Hmi.Models.Device.PortModel)port).RTSPA;
            int? ltspa = ((FenviDor.Hmi.Models.Device.PortModel)port).LTSPA;
            if (rtspa.HasValue && ltspa.HasValue)
            {
                // LTSPA goes in the high 16 bits and RTSPA in the low 16. LTSPA 2 and RTSPA 5 give
                // 0x00020005 (131077). RTSPA is ORed in unmasked.
                comParams._protocalTimeout2 = (uint)(ltspa.Value << 16 | rtspa.Value);
            }
            else if (IsCpuSettingEnabled(port))
            {
                // Packs the CPU location: connection type plus one at bit 8, base at bits 5-7 and
                // slot at bits 0-4. Type 0, base 1, slot 3 gives 256 + 32 + 3 = 291, and the +1
                // keeps a type-0 entry nonzero. The layout only holds for base below 8 and slot
                // below 32.
                comParams._protocalTimeout2 = (((uint)GetCpuConnectionType(port) + 1u) << 8) | (uint)(GetCpuBase(port) << 5) | (uint)GetCpuSlot(port);
            }
            else
            {
                // Fallback when neither the pair nor CPU settings apply: the plain
                // ProtocolTimeout2 value.
                comParams._protocalTimeout2 = (uint)GetProtocolTimeout2(port);
            }

            // Packet limits, gap sizes, interval, display time and retry count are copied with
            // unchecked narrowing casts, so the byte fields wrap above 255.
            comParams._maxBlockWords = (ushort)GetPacketMaxWord(port);
            comParams._maxBlockBits = (ushort)GetPacketMaxBit(port);
            comParams._maxSpaceWords = (byte)GetWordsBrokeInterval(port);
            comParams._maxSpaceBits = (byte)GetBitsBrokeInterval(port);
            comParams._comIntervals = (byte)GetCommunicationInterval(port);
            comParams._almInfDispTms = (byte)GetErrorMessageDisplayTime(port);
            comParams._nRetrys = (byte)GetRetryTimes(port);

            // Retrying after the previous communication cycle sets bit 17 (131072) of _flag. Other
            // retry types leave that bit as it was.
            if (GetRetryType(port) == FenviDor.Hmi.Device.RetryType.AfterPrevCommCycle)
            {
                comParams._flag |= 131072u;
            }
        }

        /// <summary>
        /// Encodes slave as 1 and every other mode as 0. CreateComParams stores the result in
        /// _masterSlaveMode.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static byte ResolveMasterSlaveMode(object port)
        {
            if (GetMode(port) == FenviDor.Hmi.Device.ModeType.Slave)
            {
                return 1;
            }
            return 0;
        }

        /// <summary>
        /// Maps CommunicationType to 0, 1 or 2. ORing into zero here is the same as assigning. A
        /// type not listed yields 0, the same as PointToPoint. The byte result widens to ushort on
        /// return.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        private static ushort ResolveWorkMode(object port)
        {
            byte workMode = (byte)0;
            switch (GetCommunicationType(port))
            {
                case global::FenviDor.Hmi.Device.CommunicationType.PointToPoint:
                    workMode |= (byte)0;
                    break;
                case global::FenviDor.Hmi.Device.CommunicationType.Ext:
                    workMode |= (byte)1;
                    break;
                case global::FenviDor.Hmi.Device.CommunicationType.MultiDropSingele:
                    workMode |= (byte)2;
                    break;
            }
            return workMode;
        }

        /// <summary>
        /// Gate for CreateComParams: false makes it return null before any other field is read.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsPortUsed(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).IsUsed;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetPortId(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).PortID;
        }

        /// <summary>
        /// The value comes from ResolveWorkMode, which reads the port's WorkMode property through
        /// GetCommunicationType.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ushort GetWorkMode(object port)
        {
            return ResolveWorkMode(port);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetDataBits(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).DataBits;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.HMIWizard.ParityTypeDto GetParityType(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).ParityType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetBaud(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).Baud;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetStopBits(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).StopBits;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static byte GetMasterSlaveMode(object port)
        {
            return ResolveMasterSlaveMode(port);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetPlcId(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).PLCID;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsBroadcastEnabled(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).UseBroadCast;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetBroadcastNo(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).BoradCastNO;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Device.ModeType GetMode(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).Mode;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsServiceAddressStationUsed(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).UseServiceAddressStation;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetServiceStation(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).ServiceStation;
        }

        /// <summary>
        /// Wraps a plain station number as a Var for _serverId.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConvertToAddress(ushort value)
        {
            return VarConversion.ValueConverter2.ToVarFromUInt16(value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServiceAddressStation(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).ServiceAddressStation;
        }

        /// <summary>
        /// CreateComParams calls this once for each service lookup, and each call re-reads
        /// BuildContext.Services.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetServices(object buildContext)
        {
            return ((BuildContexts.BuildContext)buildContext).Services;
        }

        /// <summary>
        /// Returns the container's temp store, which is passed as the first service argument to
        /// address resolution.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPrimaryService(object services)
        {
            return ((DeviceHosting.StudioServiceContainer)services).GetTempStore();
        }

        /// <summary>
        /// Returns the container's project builder. CreateComParams casts it to
        /// IReadonlyDeviceService when building the slave number.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetDeviceService(object services)
        {
            return ((DeviceHosting.StudioServiceContainer)services).GetHmiProjectBuilder();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetAddressLabelService(object services)
        {
            return ((DeviceHosting.StudioServiceContainer)services).GetAddressLabelService();
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetPlcService(object services)
        {
            return ((DeviceHosting.StudioServiceContainer)services).GetPlcService();
        }

        /// <summary>
        /// Returns the tag library updater, used as the tag service argument.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetTagService(object services)
        {
            return ((DeviceHosting.StudioServiceContainer)services).GetTagLibraryUpdater();
        }

        /// <summary>
        /// Passes its arguments unchanged, in the same order CreateAddressItem receives them in the
        /// slave branch.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ResolveSlaveAddress(object address, object primaryService, object deviceService, object addressLabelService, object plcService, object tagService)
        {
            return VariableFactories.RegisterAddressBuilder.CreateAddressVar(address, primaryService, deviceService, addressLabelService, plcService, tagService);
        }

        /// <summary>
        /// Static lookup by PLC id. The caller turns a null result into InvalidOperationException.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSerialPlcConfig(int plcId)
        {
            return FenviDor.HMIWizard.Configurations.PLCConfigManager.GetSerialPLCConfig(plcId);
        }

        /// <summary>
        /// Both arguments are cast to string before they are joined.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object ConcatMessage(object first, object second)
        {
            return string.Concat((string)first, (string)second);
        }

        /// <summary>
        /// May return null. CreateComParams checks for that before reading ListRead or MaxList.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static object GetSerialSetting(object serialPlcConfig)
        {
            return ((FenviDor.HMIWizard.Configurations.SerialPLCConfig)serialPlcConfig).SerialSetting;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetListRead(object serialSetting)
        {
            return ((FenviDor.HMIWizard.Configurations.SerialSetting)serialSetting).ListRead;
        }

        /// <summary>
        /// Convert.ToByte checks the range and throws OverflowException outside 0-255.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static byte ToProtocolByte(int value)
        {
            return System.Convert.ToByte(value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetMaxList(object serialSetting)
        {
            return ((FenviDor.HMIWizard.Configurations.SerialSetting)serialSetting).MaxList;
        }

        /// <summary>
        /// Convert.ToUInt16 throws OverflowException outside 0-65535, including for negative input.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static ushort ToUInt16Value(int value)
        {
            return System.Convert.ToUInt16(value);
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetMasterStationNo(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).MasterStationNo;
        }

        /// <summary>
        /// Delegates to FillComParams, which fills byte order, timeouts, packet limits and retry
        /// fields on the same object.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static void ApplyRetrySettings(object port, object comParams)
        {
            FillComParams(port, comParams);
        }

        /// <summary>
        /// This and the following order getters return raw ints, which FillComParams turns into
        /// bits of _byteOrder.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetWordOrder(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).WordOrder;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetDWordOrder(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).DWordOrder;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetFloatOrder(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).FloatOrder;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetQWordOrder(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).QWordOrder;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetDoubleOrder(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).DoubleOrder;
        }

        /// <summary>
        /// The timeouts are read as int and cast to uint, so a negative value wraps to a large
        /// unsigned number.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetPlcResponseTimeout(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).PLCResponceTimeout;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetProtocolTimeout1(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).ProtocolTimeout1;
        }

        /// <summary>
        /// Consulted only when RTSPA or LTSPA has no value.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static bool IsCpuSettingEnabled(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).CpuSettingEnabled;
        }

        /// <summary>
        /// Its numeric value plus one is packed at bit 8 of _protocalTimeout2.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Device.CpuConnectionType GetCpuConnectionType(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).CpuConnectionType;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetCpuBase(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).CpuBase;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetCpuSlot(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).CpuSlot;
        }

        /// <summary>
        /// Used for _protocalTimeout2 only when neither the RTSPA/LTSPA pair nor the CPU settings
        /// apply.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetProtocolTimeout2(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).ProtocolTimeout2;
        }

        /// <summary>
        /// This and the following packet and interval getters feed the block and gap limits. Word
        /// and bit limits are cast to ushort, and gaps and the interval to byte.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetPacketMaxWord(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).PacketMaxWord;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetPacketMaxBit(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).PacketMaxBit;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetWordsBrokeInterval(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).WordsBrokeInterval;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetBitsBrokeInterval(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).BitsBrokeInterval;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetCommunicationInterval(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).CommunicationInterval;
        }

        /// <summary>
        /// Stored in _almInfDispTms as a byte.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetErrorMessageDisplayTime(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).ErrorMessgeDisplayTime;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static int GetRetryTimes(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).RetryTimes;
        }

        /// <summary>
        /// Only AfterPrevCommCycle changes the output, through bit 17 of _flag.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Device.RetryType GetRetryType(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).RetryType;
        }

        /// <summary>
        /// Reads PortModel.WorkMode, the value ResolveWorkMode switches on.
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Device.CommunicationType GetCommunicationType(object port)
        {
            return ((FenviDor.Hmi.Models.Device.PortModel)port).WorkMode;
        }
    }
}
