/*
 * Packs HMI address descriptions into two compact binary forms. The first is AddressValueRecord,
 * whose UInt32 Address holds a slot count and flag bits, while its Value array holds resolved
 * address ids. The second is RegisterFrame, whose fields carry device, port, register and
 * addressing codes. Records either start from CreateRegisterObject and then have type bits ORed in
 * or cleared, or are built from an IRegisterInfo by BuildRegisterDescriptor, which turns each
 * referenced AddressItem into an id through the caller's resolveId delegate. BuildRegisterFrame
 * looks up the device and register once and hands them to fill steps that each write their own
 * frame fields. Parameters typed System.Object are cast where used, so a wrong type fails with
 * InvalidCastException at that cast.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;

namespace RegisterAddressing
{
    static partial class RegisterMapper
    {
        /// <summary>
        /// Builds the base record through CreateRegisterObject and then ORs in two codes chosen
        /// from the numeric part's data type: a width code in bits 12 to 14 and a sign code in bit
        /// 20 or 21. For Int16 the result gains 8192 | 1048576 = 0x102000. For Float it gains only
        /// 12288, because the second switch has no case for Float or Double.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static Records.AddressValues.AddressValueRecord BuildNumericRegister(this System.Object source, System.Object mapper, FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType dataType, System.Object deviceService, System.Object labelService, System.Object context)
        {
            // The cast requires CreateRegisterObject to return an AddressValueRecord. The bits
            // below are ORed onto whatever Address already holds.
            Records.AddressValues.AddressValueRecord record = (Records.AddressValues.AddressValueRecord)CreateRegisterObject(source, mapper, deviceService, labelService, context);
            // Width codes are 4096 for 32-bit integers, 8192 for 16-bit, text, mixed and
            // bit-segment kinds, 12288 for Float and 16384 for Double. These are the values 1 to 4
            // shifted left by 12, the same codes ApplyWidthFlags uses for FenviDor.Hmi.DataType.
            switch (dataType)
            {
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Float:
                    record.Address |= 12288;
                    break;
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Double:
                    record.Address |= 16384;
                    break;
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Int32:
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.UInt32:
                    record.Address |= 4096;
                    break;
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Int16:
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.UInt16:
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.BCD:
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Binary:
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.String_Tail_Null:
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.String_Fixed_Length:
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.MixedData:
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.BitSegment:
                    record.Address |= 8192;
                    break;
                // Any data type outside the listed cases ends the build with
                // InvalidOperationException. Its message joins a fixed prefix with the enum value.
                default:
                    throw new InvalidOperationException((string)RegisterMapper.ConcatMessage("未知的DataType类型", dataType));
            }
            // Sign codes are 2097152 (bit 21) for the unsigned group and 1048576 (bit 20) for the
            // signed group, matching ApplySignFlags. Float and Double match no case here and there
            // is no default, so they carry no sign bit.
            switch (dataType)
            {
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.UInt16:
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.UInt32:
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Binary:
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.String_Fixed_Length:
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.BitSegment:
                    record.Address |= 2097152;
                    break;
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Int16:
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.Int32:
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.BCD:
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.String_Tail_Null:
                case FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType.MixedData:
                    record.Address |= 1048576;
                    break;
            }
            return record;
        }

        /// <summary>
        /// Unpacks four parameters from the build context's ServiceContainer and creates the base
        /// record from them. It then calls BitHelper.SetBits on Address with 12, 4 and 0, the area
        /// where this class places its width codes, and returns the same record.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static Records.AddressValues.AddressValueRecord BuildRegisterForServices(this System.Object source, System.Object buildContext)
        {
            // GetServices is evaluated once for each of the four parameters, so all four come from
            // the Services value of the same build context.
            var result = RegisterMapper.CreateRegisterObject(source, RegisterMapper.GetFirstParameter(RegisterMapper.GetServices(buildContext)), RegisterMapper.GetSecondParameter(RegisterMapper.GetServices(buildContext)), RegisterMapper.GetThirdParameter(RegisterMapper.GetServices(buildContext)), RegisterMapper.GetFourthParameter(RegisterMapper.GetServices(buildContext)));
            Torvoto.BitHelper.SetBits(ref ((Records.AddressValues.AddressValueRecord)result).Address, 12, 4, 0);
            return (Records.AddressValues.AddressValueRecord)result;
        }

        /// <summary>
        /// Resolves the device register for the address only to learn whether it has a sub-index.
        /// It then wraps the address and the three services in a RegisterResolver and passes that
        /// as the info object of BuildRegisterDescriptor. Since BuildRegisterDescriptor casts info
        /// to IRegisterInfo, every flag and address it reads comes from this resolver.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static Records.AddressValues.AddressValueRecord CreateRegisterFromAddress(this System.Object address, Func<AddressItem, int> resolveId, System.Object deviceService, System.Object labelService, System.Object context)
        {
            var register = FenviDor.Hmi.Address.AddressHelper.GetRegister((FenviDor.Hmi.Address.IAddress)address, (FenviDor.Hmi.Device.IReadonlyDeviceService)deviceService);
            return BuildRegisterDescriptor(new RegisterResolver((FenviDor.Hmi.Address.IWritableAddress)address, (FenviDor.Hmi.Device.IReadonlyDeviceService)deviceService, (FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService)labelService, (AddressContext)context), resolveId, labelService, register.HasSubIndex);
        }

        /// <summary>
        /// Builds a record from scratch. Address collects a slot count in its low bits and feature
        /// bits above, and Value gets one UInt32 per referenced address, each obtained by passing
        /// an AddressItem to resolveId. The first half sets bits and counts slots, and the second
        /// half fills the array in the same order, so the two halves must change together.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static Records.AddressValues.AddressValueRecord BuildRegisterDescriptor(this System.Object info, Func<AddressItem, int> resolveId, System.Object labelService, System.Boolean hasSubIndex)
        {
            var record = new Records.AddressValues.AddressValueRecord();
            // count starts at 2 and rises by one per optional slot, ending one above Value's
            // length. A count of 2 means only the main address is stored, and the highest it can
            // reach is 6.
            UInt32 count = 2;
            // Bits 256 and 512 are set on every record built here, whatever the info reports.
            record.Address |= 256;
            record.Address |= 512;
            if (((RegisterProperties.IRegisterInfo)info).IsFlagSet())
            {
                count++;
                record.Address |= 1024;
            }
            // The inverted bit 134217728 (bit 27) and its extra slot can only appear together with
            // the enabled bit 2048, because the inverted check is nested inside the enabled one.
            if (((RegisterProperties.IRegisterInfo)info).IsEnabled())
            {
                count++;
                record.Address |= 2048;
                if (((RegisterProperties.IRegisterInfo)info).IsInverted())
                {
                    count++;
                    record.Address |= 134217728;
                }
            }
            // The string-length slot needs both a register with a sub-index and a String number
            // type. The same pair of conditions is tested again when the array is filled.
            if (hasSubIndex && ((RegisterProperties.IRegisterInfo)info).NumberType() == FenviDor.Hmi.NumberType.String)
            {
                count++;
                record.Address |= 268435456;
            }
            // The count is ORed into the low bits. Its maximum of 6 stays below 256, so it does
            // not reach the fixed bits 256 and 512.
            record.Address |= count;
            // Writable infos get type codes: Bool gives 8192 and 65536, Number gives a width code
            // and then a sign code from its DataType, and any other address type adds nothing.
            if (!((RegisterProperties.IRegisterInfo)info).IsReadOnly())
            {
                switch (((RegisterProperties.IRegisterInfo)info).AddressType())
                {
                    case FenviDor.Hmi.Address.AddressType.Bool:
                        record.Address |= 8192;
                        record.Address |= 65536;
                        break;
                    case FenviDor.Hmi.Address.AddressType.Number:
                        RegisterMapper.ApplyWidthFlags(((RegisterProperties.IRegisterInfo)info).DataType().Value, record);
                        RegisterMapper.ApplySignFlags(((RegisterProperties.IRegisterInfo)info).DataType().Value, record);
                        break;
                }
            }
            else
            {
                // Read-only infos get a multi-bit code at bit 12 instead: 8192 when MultiBitType
                // is Unknown and 4096 otherwise, followed by BitIndex shifted to bit 16. For
                // example, BitIndex 5 with an Unknown multi-bit type adds 0x2000 | 0x50000.
                record.Address |= (UInt32)((((RegisterProperties.IRegisterInfo)info).MultiBitType() == FenviDor.Hmi.MultiBitCombineDataType.Unknown ? 2 : 1) << 12);
                record.Address |= (UInt32)(((RegisterProperties.IRegisterInfo)info).BitIndex().Value << 16);
            }
            // For locked infos the Length is shifted left by 22 and ORed in, so a length of 3 adds
            // 0xC00000.
            if (((RegisterProperties.IRegisterInfo)info).IsLocked())
            {
                record.Address |= (UInt32)((((RegisterProperties.IRegisterInfo)info).Length()) << 22);
            }
            // Element 0 always holds the main address id. Convert.ToUInt32 throws
            // OverflowException if resolveId returns a negative number.
            record.Value = new UInt32[count - 1];
            ((UInt32[])record.Value)[0] = (UInt32)(System.Convert.ToUInt32(resolveId(((RegisterProperties.IRegisterInfo)info).MainAddress)));
            // flagIndex marks the last slot filled so far: 0 with only the main address, 1 once
            // the flag address is written.
            Int32 flagIndex = 0;
            if (((RegisterProperties.IRegisterInfo)info).IsFlagSet())
            {
                flagIndex = 1;
                ((UInt32[])record.Value)[flagIndex] = (UInt32)(System.Convert.ToUInt32(resolveId(((RegisterProperties.IRegisterInfo)info).FlagAddress)));
            }
            // index is advanced once for the enable slot and once more for the offset slot. The
            // writes use index - 1 and index - 2 so they land right after the last filled slot.
            // With no flag, enabled and inverted, index goes 1, 2, 3, so Value[1] is the enable id
            // and Value[2] the offset word, in an array of length 3 from count 4.
            Int32 index = flagIndex + 1;
            if (((RegisterProperties.IRegisterInfo)info).IsEnabled())
            {
                index++;
                // When inverted, the slot after the enable id holds element 0 of the value record
                // that AddressFactory.CreateValueRecord builds from Offset(), not an id from
                // resolveId.
                if (((RegisterProperties.IRegisterInfo)info).IsInverted())
                {
                    index++;
                    ((UInt32[])record.Value)[index - 2] = (UInt32)(System.Convert.ToUInt32(resolveId(((RegisterProperties.IRegisterInfo)info).EnableAddress)));
                    ((UInt32[])record.Value)[index - 1] = (UInt32)((UInt32[])AddressFactory.CreateValueRecord(((RegisterProperties.IRegisterInfo)info).Offset()).Value)[0];
                }
                else
                {
                    ((UInt32[])record.Value)[index - 1] = (UInt32)(System.Convert.ToUInt32(resolveId(((RegisterProperties.IRegisterInfo)info).EnableAddress)));
                }
            }
            // The string-length id always goes in the last element, matching its place as the last
            // slot counted. With every option on, Value is main, flag, enable, offset, string
            // length.
            if (hasSubIndex && ((RegisterProperties.IRegisterInfo)info).NumberType() == FenviDor.Hmi.NumberType.String)
            {
                ((UInt32[])record.Value)[((UInt32[])record.Value).Length - 1] = (UInt32)(System.Convert.ToUInt32(resolveId(((RegisterProperties.IRegisterInfo)info).StringLengthAddress)));
            }
            return record;
        }

        /// <summary>
        /// Adds the sign bit for a writable Number: 2097152 for the unsigned group (UInt16, UInt32,
        /// UBCD, UChar, Bin) and 1048576 for the signed group (Int16, Int32, BCD, Char, Octet).
        /// Float, Double and Bit add nothing. Values not listed also add nothing, since there is no
        /// default.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ApplySignFlags(FenviDor.Hmi.DataType dataType, System.Object record)
        {
            switch (dataType)
            {
                case FenviDor.Hmi.DataType.UInt16:
                case FenviDor.Hmi.DataType.UInt32:
                case FenviDor.Hmi.DataType.UBCD:
                case FenviDor.Hmi.DataType.UChar:
                case FenviDor.Hmi.DataType.Bin:
                    ((Records.AddressValues.AddressValueRecord)record).Address |= 2097152;
                    break;
                case FenviDor.Hmi.DataType.Int16:
                case FenviDor.Hmi.DataType.Int32:
                case FenviDor.Hmi.DataType.BCD:
                case FenviDor.Hmi.DataType.Char:
                case FenviDor.Hmi.DataType.Octet:
                    ((Records.AddressValues.AddressValueRecord)record).Address |= 1048576;
                    break;
                case FenviDor.Hmi.DataType.Float:
                case FenviDor.Hmi.DataType.Double:
                case FenviDor.Hmi.DataType.Bit:
                    break;
            }
        }

        /// <summary>
        /// Adds the width code for a writable Number, using the same values as
        /// BuildNumericRegister. Bit leaves the field empty. Any value not listed throws
        /// InvalidOperationException, so an unlisted DataType fails here before ApplySignFlags
        /// runs.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ApplyWidthFlags(FenviDor.Hmi.DataType dataType, System.Object record)
        {
            switch (dataType)
            {
                case FenviDor.Hmi.DataType.Float:
                    ((Records.AddressValues.AddressValueRecord)record).Address |= 12288;
                    break;
                case FenviDor.Hmi.DataType.Double:
                    ((Records.AddressValues.AddressValueRecord)record).Address |= 16384;
                    break;
                case FenviDor.Hmi.DataType.Int32:
                case FenviDor.Hmi.DataType.UInt32:
                    ((Records.AddressValues.AddressValueRecord)record).Address |= 4096;
                    break;
                case FenviDor.Hmi.DataType.Int16:
                case FenviDor.Hmi.DataType.UInt16:
                case FenviDor.Hmi.DataType.BCD:
                case FenviDor.Hmi.DataType.UBCD:
                case FenviDor.Hmi.DataType.Char:
                case FenviDor.Hmi.DataType.UChar:
                case FenviDor.Hmi.DataType.Octet:
                case FenviDor.Hmi.DataType.Bin:
                    ((Records.AddressValues.AddressValueRecord)record).Address |= 8192;
                    break;
                case FenviDor.Hmi.DataType.Bit:
                    break;
                default:
                    throw new InvalidOperationException((string)RegisterMapper.ConcatMessage("未知的DataType类型", dataType));
            }
        }

        /// <summary>
        /// Fills a RegisterFrame for one address. The device is fetched by the address's device
        /// Guid, and the register by the address's identity and formula key, and both are shared by
        /// the fill steps. deviceService is also handed to FillDeviceIds as its model holder and
        /// cast there to ModelHolder for device types that need remote or port ids, so such callers
        /// must pass an object that is both.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        public static RegisterFrame BuildRegisterFrame(this System.Object address, System.Object deviceService, System.Object formulaRegistry, System.Object extra, System.Boolean flag = false)
        {
            var frame = new RegisterFrame();
            FenviDor.Hmi.Device.IDevice device = ((FenviDor.Hmi.Device.IReadonlyDeviceService)deviceService).Devices.GetValue(RegisterMapper.GetDeviceGuid(address));
            FenviDor.Hmi.Device.Configuration.IRegister register = FenviDor.Hmi.Address.AddressHelper.GetRegister(device, ((AddressItem)address).RegisterIdentity(), ((AddressItem)address).FormulaKey());
            RegisterMapper.InvokeFormulaFill(address, frame, device);
            RegisterMapper.InvokeDeviceFill(address, device, frame, deviceService);
            // AddressCount is written only when the address's IsFlagSet is false; otherwise the
            // frame keeps its prior value. Convert.ToByte throws OverflowException for counts
            // outside 0 to 255.
            if (!RegisterMapper.HasSecondAddress(address))
            {
                frame.AddressCount = RegisterMapper.ConvertToByte(RegisterMapper.GetAddressCount(address));
            }
            RegisterMapper.InvokeAddressingFill(address, frame, register);
            // RegisterId comes from the formula registry for formula PLC devices and from the
            // register identity otherwise.
            frame.RegisterId = RegisterMapper.ResolveRegisterIdentity(address, formulaRegistry, device);
            frame.RegisterIndex = RegisterMapper.ConvertToUInt16(RegisterMapper.GetRegisterIndex(address));
            // With a sub-address, the base address is multiplied by 2 to the power SubAddrLen in
            // floating point and the Length is added. For example, base 10, SubAddrLen 4 and
            // Length 3 give 10 * 16 + 3 = 163. Convert.ToUInt32 throws OverflowException if the
            // product exceeds the UInt32 range.
            if (RegisterMapper.HasSubAddress(register))
            {
                frame.Address = RegisterMapper.ConvertToUInt32(RegisterMapper.GetBaseAddress(address) * RegisterMapper.PowerOf(2.0d, RegisterMapper.GetSubAddressLength(register)) + RegisterMapper.GetOffset(address));
            }
            else
            {
                frame.Address = RegisterMapper.GetBaseAddress(address);
            }
            // 65535 marks an absent sub-index here and an absent bit offset below. A register
            // number above 65535 throws OverflowException in the conversion.
            frame.SubIndex = RegisterMapper.HasSubIndex(register) ? RegisterMapper.ConvertUIntToUShort(RegisterMapper.GetRegisterNumber(address)) : RegisterMapper.ConvertToUInt16(65535);
            // BitOffset takes the address's Length only when IsLocked is true. This is the same
            // value that forms the low part of a sub-addressed Address.
            if (RegisterMapper.HasExtendedAddress(address))
            {
                frame.BitOffset = RegisterMapper.ConvertUIntToUShort(RegisterMapper.GetOffset(address));
            }
            else
            {
                frame.BitOffset = 65535;
            }
            return frame;
        }

        /// <summary>
        /// Starts Flags at 6, then ORs in 32768 for BCD or UBCD data, a speed code, and bit 31 for
        /// some formula PLC keys. For example, a UBCD address at Low speed gets 6 | 32768 | 65536 =
        /// 98310.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void FillFormulaFlags(System.Object address, System.Object frame, System.Object device)
        {
            ((RegisterFrame)frame).Flags = 6;
            System.Nullable<FenviDor.Hmi.DataType> dataType = ((AddressItem)address).DataType();
            if (dataType.HasValue && (dataType.Value == FenviDor.Hmi.DataType.BCD || dataType.Value == FenviDor.Hmi.DataType.UBCD))
            {
                ((RegisterFrame)frame).Flags = ((RegisterFrame)frame).Flags | 32768;
            }
            // Speed codes are 65536 for Low, 196608 for Normal and 655360 for High. No speed, or
            // an unlisted value, adds nothing.
            System.Nullable<FenviDor.Hmi.Address.SpeedType> speed = ((AddressItem)address).Speed();
            if (speed.HasValue)
            {
                switch (speed.Value)
                {
                    case FenviDor.Hmi.Address.SpeedType.Normal:
                        ((RegisterFrame)frame).Flags = ((RegisterFrame)frame).Flags | 196608;
                        break;
                    case FenviDor.Hmi.Address.SpeedType.Low:
                        ((RegisterFrame)frame).Flags = ((RegisterFrame)frame).Flags | 65536;
                        break;
                    case FenviDor.Hmi.Address.SpeedType.High:
                        ((RegisterFrame)frame).Flags = ((RegisterFrame)frame).Flags | 655360;
                        break;
                }
            }
            // Joint and NormalString formula registers on a formula PLC get bit 31 set through
            // BitHelper.SetBitOn.
            if (RegisterMapper.GetDeviceType(device) == FenviDor.Hmi.Device.Configuration.DeviceType.FormulaPlc)
            {
                FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey key = ((AddressItem)address).FormulaKey().Value;
                if (key.RegisterType == FenviDor.Hmi.FormulaLibrary.FormulaRegisterType.Joint || key.RegisterType == FenviDor.Hmi.FormulaLibrary.FormulaRegisterType.NormalString)
                {
                    Torvoto.BitHelper.SetBitOn(ref ((RegisterFrame)frame).Flags, 31);
                }
            }
        }

        /// <summary>
        /// Sets RemoteId and PortId from the device type. RemoteHmi and EthernetPlc get a remote id
        /// from the model holder. LocalHmi, RemoteHmi and FormulaPlc get PortId 255, SerialPlc and
        /// NetworkPlc get a port id from the model holder, and EthernetPlc uses its ComPortId.
        /// Device types not named here leave both fields unchanged.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static void FillDeviceIds(System.Object address, System.Object device, System.Object frame, System.Object modelHolder)
        {
            FenviDor.Hmi.Device.Configuration.DeviceType deviceType;
            deviceType = RegisterMapper.GetDeviceType(device);
            if (deviceType == FenviDor.Hmi.Device.Configuration.DeviceType.RemoteHmi || deviceType == FenviDor.Hmi.Device.Configuration.DeviceType.EthernetPlc)
            {
                ((RegisterFrame)frame).RemoteId = RegisterMapper.GetRemoteId2(modelHolder, RegisterMapper.GetDeviceGuid(address));
            }
            if (deviceType == FenviDor.Hmi.Device.Configuration.DeviceType.LocalHmi || deviceType == FenviDor.Hmi.Device.Configuration.DeviceType.RemoteHmi || deviceType == FenviDor.Hmi.Device.Configuration.DeviceType.FormulaPlc)
            {
                ((RegisterFrame)frame).PortId = 255;
                // Returning here keeps a RemoteHmi device at port 255 after its remote id has been
                // set above.
                return;
            }
            if (deviceType == FenviDor.Hmi.Device.Configuration.DeviceType.SerialPlc || deviceType == FenviDor.Hmi.Device.Configuration.DeviceType.NetworkPlc)
            {
                ((RegisterFrame)frame).PortId = RegisterMapper.GetPortId3(modelHolder, RegisterMapper.GetDeviceGuid(address));
            }
            else if (deviceType == FenviDor.Hmi.Device.Configuration.DeviceType.EthernetPlc)
            {
                // The device is cast to IEthernetPlcDevice, and a ComPortId outside 0 to 65535
                // throws OverflowException in the conversion.
                FenviDor.Hmi.Device.IEthernetPlcDevice ethernetDevice = (FenviDor.Hmi.Device.IEthernetPlcDevice)device;
                ((RegisterFrame)frame).PortId = RegisterMapper.ConvertToUInt16(RegisterMapper.GetComPortId(ethernetDevice));
            }
        }

        /// <summary>
        /// Builds AddressingMode from a width code (0 for None, 2 for Bit, 4 for Byte) in the low
        /// bits and a mode code (0, 16, 32 or 64) above it. A Byte register with TwoByteDec
        /// addressing gives 4 | 64 = 68.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static void FillAddressing(System.Object address, System.Object frame, System.Object register)
        {
            Int32 width;
            FenviDor.Hmi.Device.Configuration.AddressWidthType widthType;
            FenviDor.Hmi.Device.Configuration.AddressingModeType mode;
            // A Bool address with IsLocked true needs a real width, so None throws here. Every
            // other address accepts None as width 0.
            if (RegisterMapper.GetAddressType(address) == FenviDor.Hmi.Address.AddressType.Bool && RegisterMapper.HasExtendedAddress(address))
            {
                widthType = RegisterMapper.GetAddressWidth(register);
                switch (widthType)
                {
                    case FenviDor.Hmi.Device.Configuration.AddressWidthType.None:
                        throw new InvalidOperationException((string)RegisterMapper.ConcatMessage("无效的位宽：", RegisterMapper.GetAddressWidth(register)));
                    case FenviDor.Hmi.Device.Configuration.AddressWidthType.Bit:
                        width = 2;
                        break;
                    case FenviDor.Hmi.Device.Configuration.AddressWidthType.Byte:
                        width = 4;
                        break;
                    default:
                        throw new InvalidOperationException((string)RegisterMapper.ConcatMessage("未知的位宽：", RegisterMapper.GetAddressWidth(register)));
                }
            }
            else
            {
                widthType = RegisterMapper.GetAddressWidth(register);
                switch (widthType)
                {
                    case FenviDor.Hmi.Device.Configuration.AddressWidthType.None:
                        width = 0;
                        break;
                    case FenviDor.Hmi.Device.Configuration.AddressWidthType.Bit:
                        width = 2;
                        break;
                    case FenviDor.Hmi.Device.Configuration.AddressWidthType.Byte:
                        width = 4;
                        break;
                    default:
                        throw new InvalidOperationException((string)RegisterMapper.ConcatMessage("未知的位宽：", RegisterMapper.GetAddressWidth(register)));
                }
            }
            ((RegisterFrame)frame).AddressingMode = RegisterMapper.ConvertToByte(width);
            // OnebyteHex adds 0, so a one-byte hex register keeps only its width code. Any mode
            // not listed throws InvalidOperationException.
            mode = RegisterMapper.GetAddressingMode(register);
            switch (mode)
            {
                case FenviDor.Hmi.Device.Configuration.AddressingModeType.OnebyteHex:
                    ((RegisterFrame)frame).AddressingMode = (Byte)(((RegisterFrame)frame).AddressingMode | 0);
                    break;
                case FenviDor.Hmi.Device.Configuration.AddressingModeType.OnebyteDec:
                    ((RegisterFrame)frame).AddressingMode = (Byte)(((RegisterFrame)frame).AddressingMode | 16);
                    break;
                case FenviDor.Hmi.Device.Configuration.AddressingModeType.TwoByteHex:
                    ((RegisterFrame)frame).AddressingMode = (Byte)(((RegisterFrame)frame).AddressingMode | 32);
                    break;
                case FenviDor.Hmi.Device.Configuration.AddressingModeType.TwoByteDec:
                    ((RegisterFrame)frame).AddressingMode = (Byte)(((RegisterFrame)frame).AddressingMode | 64);
                    break;
                default:
                    throw new InvalidOperationException((string)RegisterMapper.ConcatMessage("未知的编址方式：", RegisterMapper.GetAddressingMode(register)));
            }
        }

        /// <summary>
        /// For formula PLC devices the id is looked up in the formula registry by formula key.
        /// Otherwise it is the register identity's Id narrowed to UInt16. Reading Value on an empty
        /// RegisterIdentity throws InvalidOperationException, and an Id above 65535 throws
        /// OverflowException.
        /// </summary>
        [MethodImplAttribute(MethodImplOptions.NoInlining)]
        private static UInt16 GetRegisterId(System.Object address, System.Object formulaRegistry, System.Object device)
        {
            if (RegisterMapper.GetDeviceType(device) == FenviDor.Hmi.Device.Configuration.DeviceType.FormulaPlc)
            {
                return RegisterMapper.GetFormulaId(formulaRegistry, ((AddressItem)address).FormulaKey().Value);
            }
            FenviDor.Hmi.Device.Configuration.RegisterIdentity? identity = ((AddressItem)address).RegisterIdentity();
            FenviDor.Hmi.Device.Configuration.RegisterIdentity registerIdentity;
            registerIdentity = identity.Value;
            return RegisterMapper.ConvertUIntToUShort(registerIdentity.Id);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Object CreateRegisterObject(System.Object source, System.Object first, System.Object second, System.Object third, System.Object fourth)
        {
            // Passes the five arguments unchanged to BuildRegisterCore and returns its result as
            // an object.
            return BuildRegisterCore(source, first, second, third, fourth);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Object ConcatMessage(System.Object message, System.Object value)
        {
            // string.Concat on two objects treats null as empty text, so a null value yields just
            // the message prefix.
            return string.Concat(message, value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Object GetServices(System.Object buildContext)
        {
            // Casts to BuildContext, and the four Get...Parameter methods below cast its Services
            // to ServiceContainer.
            return ((BuildContext)buildContext).Services;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Object GetFirstParameter(System.Object services)
        {
            return ((ServiceContainer)services).FirstParameter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Object GetSecondParameter(System.Object services)
        {
            return ((ServiceContainer)services).SecondParameter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Object GetThirdParameter(System.Object services)
        {
            return ((ServiceContainer)services).ThirdParameter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Object GetFourthParameter(System.Object services)
        {
            return ((ServiceContainer)services).FourthParameter;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetDeviceGuid(System.Object address)
        {
            return ((AddressItem)address).DeviceGuid();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeFormulaFill(System.Object address, System.Object frame, System.Object device)
        {
            RegisterMapper.FillFormulaFlags(address, frame, device);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeDeviceFill(System.Object address, System.Object device, System.Object frame, System.Object modelHolder)
        {
            RegisterMapper.FillDeviceIds(address, device, frame, modelHolder);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Boolean HasSecondAddress(System.Object address)
        {
            // Returns the address's IsFlagSet, which BuildRegisterFrame uses to decide whether to
            // write AddressCount.
            return ((AddressItem)address).IsFlagSet();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetAddressCount(System.Object address)
        {
            return ((AddressItem)address).AddressCount();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Byte ConvertToByte(System.Int32 value)
        {
            // Convert.ToByte throws OverflowException for values outside 0 to 255.
            return System.Convert.ToByte(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static void InvokeAddressingFill(System.Object address, System.Object frame, System.Object register)
        {
            RegisterMapper.FillAddressing(address, frame, register);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static UInt16 ResolveRegisterIdentity(System.Object address, System.Object formulaRegistry, System.Object device)
        {
            return RegisterMapper.GetRegisterId(address, formulaRegistry, device);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Int32 GetRegisterIndex(System.Object address)
        {
            return ((AddressItem)address).RegisterIndex();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static UInt16 ConvertToUInt16(System.Int32 value)
        {
            // Convert.ToUInt16 throws OverflowException for values outside 0 to 65535.
            return System.Convert.ToUInt16(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Boolean HasSubAddress(System.Object register)
        {
            return ((FenviDor.Hmi.Device.Configuration.IRegister)register).HasSubAddr;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static UInt32 GetBaseAddress(System.Object address)
        {
            return ((AddressItem)address).BaseAddress();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static UInt32 GetSubAddressLength(System.Object register)
        {
            return ((FenviDor.Hmi.Device.Configuration.IRegister)register).SubAddrLen;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Double PowerOf(System.Double x, System.Double y)
        {
            // Math.Pow works in double, so the sub-address product in BuildRegisterFrame is
            // computed in floating point.
            return System.Math.Pow(x, y);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static UInt32 GetOffset(System.Object address)
        {
            // Returns the address's Length, which BuildRegisterFrame uses both as the low
            // sub-address part and as the bit offset.
            return ((AddressItem)address).Length();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static UInt32 ConvertToUInt32(System.Double value)
        {
            // Convert.ToUInt32 on a double rounds to the nearest whole number, with ties to even,
            // and throws OverflowException outside the UInt32 range.
            return System.Convert.ToUInt32(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Boolean HasSubIndex(System.Object register)
        {
            return ((FenviDor.Hmi.Device.Configuration.IRegister)register).HasSubIndex;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static UInt32 GetRegisterNumber(System.Object address)
        {
            return ((AddressItem)address).RegisterNumber();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static UInt16 ConvertUIntToUShort(UInt32 value)
        {
            return System.Convert.ToUInt16(value);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Boolean HasExtendedAddress(System.Object address)
        {
            // Returns the address's IsLocked, which gates BitOffset in BuildRegisterFrame and the
            // stricter width check in FillAddressing.
            return ((AddressItem)address).IsLocked();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Device.Configuration.DeviceType GetDeviceType(System.Object device)
        {
            return ((FenviDor.Hmi.Device.IDevice)device).DeviceType;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static UInt16 GetRemoteId2(System.Object modelHolder, Guid deviceGuid)
        {
            // Casts the model holder to ModelHolder and asks it for the remote id of the device
            // with this Guid.
            return ((ModelHolder)modelHolder).GetRemoteId(deviceGuid);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static UInt16 GetPortId3(System.Object modelHolder, Guid deviceGuid)
        {
            // Casts the model holder to ModelHolder and asks it for the port id of the device with
            // this Guid.
            return ((ModelHolder)modelHolder).GetPortId(deviceGuid);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static System.Int32 GetComPortId(System.Object device)
        {
            return ((FenviDor.Hmi.Device.IEthernetPlcDevice)device).ComPortId;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Address.AddressType GetAddressType(System.Object address)
        {
            return ((AddressItem)address).AddressType();
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Device.Configuration.AddressWidthType GetAddressWidth(System.Object register)
        {
            return ((FenviDor.Hmi.Device.Configuration.IRegister)register).AddressWidth;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static FenviDor.Hmi.Device.Configuration.AddressingModeType GetAddressingMode(System.Object register)
        {
            return ((FenviDor.Hmi.Device.Configuration.IRegister)register).MainAddressingMode;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static UInt16 GetFormulaId(System.Object formulaRegistry, FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey key)
        {
            // Casts to IFormulaRegistry and returns the id it assigns to this formula key.
            return ((IFormulaRegistry)formulaRegistry).GetFormulaRegisterId(key);
        }
    }
}
