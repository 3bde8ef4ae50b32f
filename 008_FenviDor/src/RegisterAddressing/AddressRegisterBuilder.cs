/*
 * Builds packed register descriptors and register-info records for address sources. Each
 * descriptor has a 32-bit Flags word, whose fields are a value count in the low bits, presence
 * bits, a format code in bits 12-15, a width or bit-count field from bit 16 and an address offset
 * from bit 22. Descriptors also carry a Values array of resolved address indexes. The
 * numeric-char, data-type and service creators start from a descriptor built elsewhere and rewrite
 * its format fields. BuildDeviceRegisterInfo fills a RegisterInfo through helpers that each set
 * one group of fields, using the device looked up by the source's device id and the register found
 * for it.
 */
using System;
using System.Runtime.CompilerServices;
using AddressFactories;
using AddressModels;
using AddressOptionsModels;
using ArrayHelpers;
using DeviceMapping;
using Torvoto;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Services;
using FormulaModels;
using RegisterInfoModels;
using RegisterModels;
using ServiceContracts;
using NumericCharDataType = FenviDor.Hmi.Components.Parts.NumericCharPart.NumericCharDataType;

namespace RegisterAddressing
{
    /// <summary>
    /// 地址寄存器构建器。
    /// </summary>
    internal static partial class AddressRegisterBuilder
    {
        /// <summary>
        /// 按数值字符数据类型创建寄存器描述。
        /// </summary>
        /// <param name="entries">地址表项。</param>
        /// <param name="dataType">数值字符数据类型。</param>
        /// <param name="secondaryEntries">第二地址表项。</param>
        /// <param name="tertiaryEntries">第三地址表项。</param>
        /// <param name="extraEntries">附加地址表项。</param>
        /// <returns>寄存器描述。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RegisterDescriptor CreateNumericCharRegister(this object @this, object entries, NumericCharDataType dataType, object secondaryEntries, object tertiaryEntries, object extraEntries)
        {
            // Only the format and width fields are rewritten here; every other bit and the Values
            // array come from CreateRegisterDescriptor as built.
            RegisterDescriptor descriptor = (RegisterDescriptor)CreateRegisterDescriptor(@this, entries, secondaryEntries, tertiaryEntries, extraEntries);

            // Clearing bits 12-15 and 20-21 before ORing matters because the switches below only
            // OR. A leftover code would merge with the new one, for example 1 | 2 = 3, which reads
            // as the float code.
            BitHelper.SetBits(ref descriptor.Flags, 12, 4, 0);
            BitHelper.SetBits(ref descriptor.Flags, 20, 2, 0);

            // Format codes in bits 12-15: 1 for unsigned, 2 for signed, BCD, hex and binary, 3 for
            // float and 4 for double. The format field and width flags are zeroed first, then
            // the codes are ORed in.
            switch (dataType)
            {
                case NumericCharDataType.UInt16:
                case NumericCharDataType.UInt32:
                    descriptor.Flags |= 0x1000u;
                    break;
                case NumericCharDataType.Int16:
                case NumericCharDataType.Int32:
                case NumericCharDataType.Bcd16:
                case NumericCharDataType.Bcd32:
                case NumericCharDataType.Hex16:
                case NumericCharDataType.Hex32:
                case NumericCharDataType.Binary16:
                case NumericCharDataType.Binary32:
                    descriptor.Flags |= 0x2000u;
                    break;
                case NumericCharDataType.Float:
                    descriptor.Flags |= 0x3000u;
                    break;
                case NumericCharDataType.Double:
                    descriptor.Flags |= 0x4000u;
                    break;
                default:
                    throw new InvalidOperationException("未知的DataType类型" + dataType);
            }

            // Width goes in bits 20-21: 1 (0x100000) for 16-bit types and 2 (0x200000) for 32-bit
            // types. Float and Double match no case and keep the width field at zero.
            switch (dataType)
            {
                case NumericCharDataType.Int16:
                case NumericCharDataType.UInt16:
                case NumericCharDataType.Bcd16:
                case NumericCharDataType.Hex16:
                case NumericCharDataType.Binary16:
                    descriptor.Flags |= 0x100000u;
                    break;
                case NumericCharDataType.Int32:
                case NumericCharDataType.UInt32:
                case NumericCharDataType.Bcd32:
                case NumericCharDataType.Hex32:
                case NumericCharDataType.Binary32:
                    descriptor.Flags |= 0x200000u;
                    break;
            }

            return descriptor;
        }

        /// <summary>
        /// 按数据类型创建寄存器描述。
        /// </summary>
        /// <param name="entries">地址表项。</param>
        /// <param name="dataType">数据类型。</param>
        /// <param name="secondaryEntries">第二地址表项。</param>
        /// <param name="tertiaryEntries">第三地址表项。</param>
        /// <param name="extraEntries">附加地址表项。</param>
        /// <returns>寄存器描述。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RegisterDescriptor CreateDataTypeRegister(this object @this, object entries, DataType dataType, object secondaryEntries, object tertiaryEntries, object extraEntries)
        {
            // Same layout as CreateNumericCharRegister, but the base descriptor comes from
            // CreateDataRegisterDescriptor. The cleared range below is bits 16-21, not just 20-21.
            RegisterDescriptor descriptor = (RegisterDescriptor)CreateDataRegisterDescriptor(@this, entries, secondaryEntries, tertiaryEntries, extraEntries);

            BitHelper.SetBits(ref descriptor.Flags, 12, 4, 0);
            BitHelper.SetBits(ref descriptor.Flags, 16, 6, 0);

            switch (dataType)
            {
                case DataType.UInt16:
                case DataType.UInt32:
                    descriptor.Flags |= 0x1000u;
                    break;
                case DataType.Int16:
                case DataType.Int32:
                case DataType.Bcd16:
                case DataType.Bcd32:
                case DataType.Hex16:
                case DataType.Hex32:
                case DataType.Binary16:
                case DataType.Binary32:
                    descriptor.Flags |= 0x2000u;
                    break;
                case DataType.Float:
                    descriptor.Flags |= 0x3000u;
                    break;
                case DataType.Double:
                    descriptor.Flags |= 0x4000u;
                    break;
                // String has no format code and is rejected here along with unknown values.
                // SetDataTypeFormat, by contrast, accepts String and leaves the field at zero.
                case DataType.String:
                default:
                    throw new InvalidOperationException("未知的DataType类型" + dataType);
            }

            switch (dataType)
            {
                case DataType.Int16:
                case DataType.UInt16:
                case DataType.Bcd16:
                case DataType.Hex16:
                case DataType.Binary16:
                    descriptor.Flags |= 0x100000u;
                    break;
                case DataType.Int32:
                case DataType.UInt32:
                case DataType.Bcd32:
                case DataType.Hex32:
                case DataType.Binary32:
                    descriptor.Flags |= 0x200000u;
                    break;
            }

            return descriptor;
        }

        /// <summary>
        /// 按构建上下文中的服务创建寄存器描述。
        /// </summary>
        /// <param name="context">构建上下文。</param>
        /// <returns>寄存器描述。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RegisterDescriptor CreateServiceRegister(this object @this, object context)
        {
            // The context must be a ServiceHost.BuildContext whose Services is an
            // AddressBook.ServiceHost; any other type fails the cast with InvalidCastException.
            AddressBook.ServiceHost services = (AddressBook.ServiceHost)((ServiceHost.BuildContext)context).Services;

            RegisterDescriptor descriptor = (RegisterDescriptor)CreateRegisterDescriptor(@this, services.Entries, services.SecondaryEntries, services.TertiaryEntries, services.ExtraEntries);
            // Only the format code is cleared, so a service register keeps the width bits that
            // CreateRegisterDescriptor set and ends with format code 0.
            BitHelper.SetBits(ref descriptor.Flags, 12, 4, 0);

            return descriptor;
        }

        /// <summary>
        /// 按地址创建寄存器描述。
        /// </summary>
        /// <param name="getAddressIndex">地址索引获取方法。</param>
        /// <param name="deviceService">只读设备服务。</param>
        /// <param name="addressLabelService">只读地址标签服务。</param>
        /// <param name="addressOptions">地址选项。</param>
        /// <returns>寄存器描述。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RegisterDescriptor CreateAddressRegister(this object @this, Func<AddressSource, int> getAddressIndex, object deviceService, object addressLabelService, object addressOptions)
        {
            // The register is looked up only to learn HasSubIndex. That value is passed on as
            // isSubNumberFourByte, so a register with sub-indexes allows a sub-number slot when
            // the address's number type is Int32.
            IRegister register = AddressHelper.GetRegister((IAddress)@this, (IReadonlyDeviceService)deviceService);

            return BuildRegisterWithSubIndexes(new AddressWrapper((IWritableAddress)@this, (IReadonlyDeviceService)deviceService, (IReadonlyAddressLabelService)addressLabelService, (AddressOptions)addressOptions), getAddressIndex, addressLabelService, register.HasSubIndex);
        }

        /// <summary>
        /// 创建含子索引、偏移与子编号的寄存器描述。
        /// </summary>
        /// <param name="getAddressIndex">地址索引获取方法。</param>
        /// <param name="addressLabelService">只读地址标签服务。</param>
        /// <param name="isSubNumberFourByte">子编号是否为四字节。</param>
        /// <returns>寄存器描述。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RegisterDescriptor BuildRegisterWithSubIndexes(this object @this, Func<AddressSource, int> getAddressIndex, object addressLabelService, bool isSubNumberFourByte)
        {
            // The receiver must be an AddressAccessor; CreateAddressRegister passes an
            // AddressWrapper built from the address and its services.
            AddressAccessor accessor = (AddressAccessor)@this;
            RegisterDescriptor descriptor = new RegisterDescriptor();

            // The count starts at 2 and rises by one for each optional part. It is ORed into the
            // low bits of Flags and also sizes Values as count - 1. The two presence bits set just
            // below are always on.
            uint count = 2u;
            descriptor.Flags |= 0x100u;
            descriptor.Flags |= 0x200u;

            if (accessor.HasSubIndex())
            {
                count++;
                descriptor.Flags |= 0x400u;
            }

            if (accessor.HasOffset())
            {
                count++;
                descriptor.Flags |= 0x800u;

                // The offset-address bit (bit 27) is checked only inside the offset branch, so an
                // offset address without an offset adds neither a flag nor a slot.
                if (accessor.HasOffsetAddress())
                {
                    count++;
                    descriptor.Flags |= 0x8000000u;
                }
            }

            // This test must match the one guarding the sub-number write further down. If they
            // diverged, the last slot would be reserved but never filled, or would overwrite the
            // offset value.
            if (isSubNumberFourByte && accessor.GetNumberType() == NumberType.Int32)
            {
                count++;
                descriptor.Flags |= 0x10000000u;
            }

            // The count is ORed without a mask, so it must stay below 0x100 or it would spill into
            // the presence bits. With the checks above it is at most 6.
            descriptor.Flags |= count;

            if (!accessor.IsMultiBitCombine())
            {
                AddressType addressType = accessor.GetAddressType();

                // A bit address gets format code 2 and the value 1 in the field from bit 16.
                // Address types other than Bit and Word leave both fields empty.
                if (addressType == AddressType.Bit)
                {
                    descriptor.Flags |= 0x2000u;
                    descriptor.Flags |= 0x10000u;
                }
                else if (addressType == AddressType.Word)
                {
                    // GetDataType().Value throws InvalidOperationException when a word address has
                    // no data type.
                    SetDataTypeFormat(accessor.GetDataType().Value, descriptor);
                    SetDataTypeSize(accessor.GetDataType().Value, descriptor);
                }
            }
            else
            {
                MultiBitCombineDataType? combineType = accessor.GetMultiBitCombineDataType();
                // Multi-bit combine writes the format directly: 2 for Signed and 1 otherwise,
                // which covers a null combine type. The bit count goes into the field from bit 16
                // unmasked, so a count of 64 or more would reach bit 22.
                descriptor.Flags |= (uint)((combineType == MultiBitCombineDataType.Signed ? 2 : 1) << 12);
                descriptor.Flags |= (uint)(accessor.GetBitCount().Value << 16);
            }

            if (accessor.HasExtendedAddress())
            {
                // The address offset is shifted to bit 22 and up. An offset of 5 adds 0x1400000 to
                // Flags.
                descriptor.Flags |= accessor.GetAddressOffset() << 22;
            }

            // Slot layout, with all parts present: count 6 gives 5 slots, [0] main address, [1]
            // sub-index, [2] offset address, [3] offset value, [4] sub-number.
            descriptor.Values = new uint[(int)count - 1];
            descriptor.Values[0] = Convert.ToUInt32(getAddressIndex(accessor.MainAddress));

            int index = 0;

            if (accessor.HasSubIndex())
            {
                index = 1;
                descriptor.Values[index] = Convert.ToUInt32(getAddressIndex(accessor.SubIndexAddress));
            }

            // next tracks one past the last slot written. Example: no sub-index and an offset
            // without an offset address gives index 0 and next 1, then 2, so the offset value
            // lands in Values[1] of a 2-slot array (count 3).
            int next = index + 1;

            if (accessor.HasOffset())
            {
                next++;

                if (accessor.HasOffsetAddress())
                {
                    next++;
                    descriptor.Values[next - 2] = Convert.ToUInt32(getAddressIndex(accessor.OffsetAddress));
                    // Only the first word of the converted offset value is kept; any further words
                    // the conversion produces are dropped.
                    descriptor.Values[next - 1] = ArrayUtility.ToRegisterDescriptor(accessor.GetOffsetValue()).Values[0];
                }
                else
                {
                    descriptor.Values[next - 1] = ArrayUtility.ToRegisterDescriptor(accessor.GetOffsetValue()).Values[0];
                }
            }

            if (isSubNumberFourByte && accessor.GetNumberType() == NumberType.Int32)
            {
                // The sub-number always takes the final slot, after whatever the offset branch
                // wrote.
                descriptor.Values[descriptor.Values.Length - 1] = Convert.ToUInt32(getAddressIndex(accessor.SubNumberAddress));
            }

            return descriptor;
        }

        /// <summary>
        /// 设置数据类型的宽度位。
        /// </summary>
        /// <param name="dataType">数据类型。</param>
        /// <param name="descriptor">寄存器描述。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetDataTypeSize(DataType dataType, RegisterDescriptor descriptor)
        {
            // Shared by BuildRegisterWithSubIndexes for word addresses. The mapping matches the
            // width switches in the public creators: 1 for 16-bit, 2 for 32-bit, and nothing for
            // Float, Double or String.
            switch (dataType)
            {
                case DataType.Int16:
                case DataType.UInt16:
                case DataType.Bcd16:
                case DataType.Hex16:
                case DataType.Binary16:
                    descriptor.Flags |= 0x100000u;
                    break;
                case DataType.Int32:
                case DataType.UInt32:
                case DataType.Bcd32:
                case DataType.Hex32:
                case DataType.Binary32:
                    descriptor.Flags |= 0x200000u;
                    break;
            }
        }

        /// <summary>
        /// 设置数据类型的格式位。
        /// </summary>
        /// <param name="dataType">数据类型。</param>
        /// <param name="descriptor">寄存器描述。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void SetDataTypeFormat(DataType dataType, RegisterDescriptor descriptor)
        {
            // Codes match the public creators: 1 unsigned, 2 signed, BCD, hex and binary, 3 float,
            // 4 double. Unlike CreateDataTypeRegister, String is accepted and leaves the format
            // field zero.
            switch (dataType)
            {
                case DataType.UInt16:
                case DataType.UInt32:
                    descriptor.Flags |= 0x1000u;
                    break;
                case DataType.Int16:
                case DataType.Int32:
                case DataType.Bcd16:
                case DataType.Bcd32:
                case DataType.Hex16:
                case DataType.Hex32:
                case DataType.Binary16:
                case DataType.Binary32:
                    descriptor.Flags |= 0x2000u;
                    break;
                case DataType.Float:
                    descriptor.Flags |= 0x3000u;
                    break;
                case DataType.Double:
                    descriptor.Flags |= 0x4000u;
                    break;
                case DataType.String:
                    break;
                default:
                    throw new InvalidOperationException("未知的DataType类型" + dataType);
            }
        }

        /// <summary>
        /// 创建设备寄存器信息。
        /// </summary>
        /// <param name="deviceService">只读设备服务。</param>
        /// <param name="formulaRegisterResolver">公式寄存器解析器。</param>
        /// <param name="addressLabelService">只读地址标签服务。</param>
        /// <param name="useCPUAddress">是否使用CPU地址。</param>
        /// <returns>寄存器信息。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static RegisterInfo BuildDeviceRegisterInfo(this object @this, object deviceService, object formulaRegisterResolver, object addressLabelService, bool useCPUAddress = false)
        {
            // The receiver must be an AddressSource. The device service is used both as
            // IReadonlyDeviceService here and as ModelHolder inside ApplyDeviceSettings, so it
            // must satisfy both casts.
            AddressSource source = (AddressSource)@this;
            IReadonlyDeviceService devices = (IReadonlyDeviceService)deviceService;

            RegisterInfo info = new RegisterInfo();

            IDevice device = devices.Devices.GetValue(source.GetDeviceId());
            IRegister register = AddressHelper.GetRegister(device, source.GetRegisterIdentity(), source.GetFormulaRegisterKey());

            // Property is assigned outright inside ApplyFormulaRegister, so it must run first. Any
            // Property bits set earlier would be lost.
            ApplyFormulaRegister(source, info, device);
            ApplyDeviceSettings(source, device, info, deviceService);

            if (!source.HasSubIndex())
            {
                // Without a sub-index, the register offset must fit in a byte; Convert.ToByte
                // throws OverflowException above 255.
                info.RegisterOffset = Convert.ToByte(source.GetRegisterOffset());
            }

            int? plcId = devices.GetPLCIdByDeviceId(source.GetDeviceId());
            // Tag-device detection reads the current project through the global HmiServices, so it
            // depends on a project being loaded. A device with no PLC id is never treated as a tag
            // device.
            bool isTagDevice = plcId.HasValue && HmiServices.ProjectService.CurrentProject.Services.DeviceTagLibraryService.IsTagDevice(plcId.Value);

            // AddressMode is skipped only for a tag device with an extended address; every other
            // case sets width and addressing mode.
            if (!isTagDevice || !source.HasExtendedAddress())
            {
                ApplyAddressWidthSettings(source, info, register);
            }

            info.RegisterId = ResolveRegisterId(source, formulaRegisterResolver, device);
            info.AddressFlags = Convert.ToUInt16(source.GetAddressFlags());

            if (register.HasSubAddr)
            {
                // With sub-addressing, the base address is shifted left by SubAddrLen bits and the
                // offset is added. Example: base 10, SubAddrLen 4, offset 3 gives 10 * 16 + 3 =
                // 163.
                info.Address = Convert.ToUInt32(source.GetBaseAddress() * Math.Pow(2d, register.SubAddrLen) + source.GetAddressOffset());
            }
            else
            {
                info.Address = source.GetBaseAddress();
            }

            // When the register has no sub-index or the address has no extended part, 65535 is
            // stored in the field instead.
            info.SubIndex = register.HasSubIndex ? Convert.ToUInt16(source.GetRawValue()) : ushort.MaxValue;
            info.Offset = source.HasExtendedAddress() ? Convert.ToUInt16(source.GetAddressOffset()) : ushort.MaxValue;

            return info;
        }

        /// <summary>
        /// 设置配置属性项——BCD、刷新速度与公式寄存器。
        /// </summary>
        /// <param name="source">地址。</param>
        /// <param name="info">寄存器信息。</param>
        /// <param name="device">设备。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ApplyFormulaRegister(AddressSource source, RegisterInfo info, IDevice device)
        {
            // Property is reset to 6 on every call. The BCD flag (0x8000), speed code (bits 16-19)
            // and bit 31 are then ORed on top.
            info.Property = 6u;

            DataType? dataType = source.GetDataType();

            if (dataType.HasValue && (dataType.Value == DataType.Bcd16 || dataType.Value == DataType.Bcd32))
            {
                info.Property |= 0x8000u;
            }

            SpeedType? speedType = source.GetSpeedType();

            if (speedType.HasValue)
            {
                switch (speedType.Value)
                {
                    case SpeedType.Old:
                        // Speed codes in bits 16-19 are 3 for Old, 1 for New and 10 for Quick. A
                        // null or other speed type leaves the field at zero.
                        info.Property |= 0x30000u;
                        break;
                    case SpeedType.New:
                        info.Property |= 0x10000u;
                        break;
                    case SpeedType.Quick:
                        info.Property |= 0xA0000u;
                        break;
                }
            }

            if (device.DeviceType == DeviceType.Tag)
            {
                // Tag devices require a formula register key; .Value throws
                // InvalidOperationException when it is missing.
                FormulaRegisterKey key = source.GetFormulaRegisterKey().Value;

                if (key.RegisterType == FormulaRegisterType.Data || key.RegisterType == FormulaRegisterType.Index)
                {
                    BitHelper.SetBitOn(ref info.Property, 31);
                }
            }
        }

        /// <summary>
        /// 设置远程站号与端口号。
        /// </summary>
        /// <param name="source">地址。</param>
        /// <param name="device">设备。</param>
        /// <param name="info">寄存器信息。</param>
        /// <param name="deviceService">只读设备服务。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ApplyDeviceSettings(AddressSource source, IDevice device, RegisterInfo info, object deviceService)
        {
            DeviceType deviceType = device.DeviceType;

            // RemoteId is set only for Ethernet and Shared devices; other types keep whatever
            // value RegisterInfo started with.
            if (deviceType == DeviceType.Ethernet || deviceType == DeviceType.Shared)
            {
                info.RemoteId = ((ModelHolder)deviceService).GetRemoteId(source.GetDeviceId());
            }

            // Plc, Ethernet and Tag devices get port 255. Serial and Custom look their port up by
            // device id, and Shared reads it from the device's ComPortId. Any other type leaves
            // PortId unchanged.
            switch (deviceType)
            {
                case DeviceType.Plc:
                case DeviceType.Ethernet:
                case DeviceType.Tag:
                    info.PortId = 255;
                    break;
                case DeviceType.Serial:
                case DeviceType.Custom:
                    info.PortId = ((ModelHolder)deviceService).GetPortId(source.GetDeviceId());
                    break;
                case DeviceType.Shared:
                    // A Shared device must implement IEthernetPlcDevice, or this cast throws.
                    IEthernetPlcDevice plcDevice = (IEthernetPlcDevice)device;
                    info.PortId = Convert.ToUInt16(plcDevice.ComPortId);
                    break;
            }
        }

        /// <summary>
        /// 设置配置属性项——地址宽度与编址方式。
        /// </summary>
        /// <param name="source">地址。</param>
        /// <param name="info">寄存器信息。</param>
        /// <param name="register">寄存器。</param>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void ApplyAddressWidthSettings(AddressSource source, RegisterInfo info, IRegister register)
        {
            int width;
            AddressWidthType addressWidth = register.AddressWidth;

            // A bit address with an extended part cannot use a byte-wide register. Both branches
            // map Word to 2 and DWord to 4, while plain addresses map Byte to 0.
            if (source.GetAddressType() == AddressType.Bit && source.HasExtendedAddress())
            {
                switch (addressWidth)
                {
                    case AddressWidthType.Byte:
                        throw new InvalidOperationException("无效的位宽：" + addressWidth);
                    case AddressWidthType.Word:
                        width = 2;
                        break;
                    case AddressWidthType.DWord:
                        width = 4;
                        break;
                    default:
                        throw new InvalidOperationException("未知的位宽：" + addressWidth);
                }
            }
            else
            {
                switch (addressWidth)
                {
                    case AddressWidthType.Byte:
                        width = 0;
                        break;
                    case AddressWidthType.Word:
                        width = 2;
                        break;
                    case AddressWidthType.DWord:
                        width = 4;
                        break;
                    default:
                        throw new InvalidOperationException("未知的位宽：" + addressWidth);
                }
            }

            // Width occupies the low bits of AddressMode and the addressing mode is ORed above it.
            // Example: Word width with WordMapping gives 2 | 0x20 = 0x22.
            info.AddressMode = Convert.ToByte(width);

            switch (register.MainAddressingMode)
            {
                case AddressingModeType.ByteMapping:
                    info.AddressMode |= 0x00;
                    break;
                case AddressingModeType.BitMapping:
                    info.AddressMode |= 0x10;
                    break;
                case AddressingModeType.WordMapping:
                    info.AddressMode |= 0x20;
                    break;
                case AddressingModeType.Free:
                    info.AddressMode |= 0x40;
                    break;
                default:
                    throw new InvalidOperationException("未知的编址方式：" + register.MainAddressingMode);
            }
        }

        /// <summary>
        /// 获取寄存器编号。
        /// </summary>
        /// <param name="source">地址。</param>
        /// <param name="formulaRegisterResolver">公式寄存器解析器。</param>
        /// <param name="device">设备。</param>
        /// <returns>寄存器编号。</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static ushort ResolveRegisterId(AddressSource source, object formulaRegisterResolver, IDevice device)
        {
            // Tag devices take their id from the formula register resolver, keyed by the source's
            // formula register key. Other devices use the register identity, which must be present
            // or .Value throws.
            if (device.DeviceType == DeviceType.Tag)
            {
                return ((FormulaRegisterResolver)formulaRegisterResolver).GetFormulaRegisterId(source.GetFormulaRegisterKey().Value);
            }

            RegisterIdentity identity = source.GetRegisterIdentity().Value;

            // An Id outside the range 0-65535 makes Convert.ToUInt16 throw OverflowException.
            return Convert.ToUInt16(identity.Id);
        }
    }
}
