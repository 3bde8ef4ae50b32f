/*
 * Turns HMI address descriptions into packed register records: AddressRegister values, each a flag
 * word Wxo0JM0Tk7 plus an operand array nPe0wt4qHP, and RegisterEntry values for device access. In
 * the flag word, bits 12–15 hold a data-type code and bits 20–21 a 16/32-bit width flag.
 * BuildRegisterBlock also packs an operand count into the low bits and presence flags higher up.
 * BuildDeviceRegisterEntry fills one entry by running ApplyFormulaRegister, then
 * ApplyDeviceConnectionInfo, then either ApplyStructTags or ApplyAddressWidth, chosen by the
 * device's tag kind. The small internal methods at the end cast the untyped object parameters to
 * the service and address interfaces the builders use, and the class keeps no state of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard.Configurations;
using ServiceAccess;

namespace DeviceRegisterMapping
{
    internal static partial class AddressMapper
    {
        /// <summary>
        /// Asks InvokeRegisterFactory for a base register and then overwrites only its type code
        /// and width flags from dataType. For example, UInt32 ends with 4096 | 2097152 ORed into
        /// Wxo0JM0Tk7, and Float gets 12288 with no width flag.
        /// </summary>
        public static AddressRegister BuildNumericCharRegister(this object address, object deviceDefinitions, NumericCharPart.NumericCharDataType dataType, object addressMap, object registerLayout, object formulaBindings)
        {
            var register = (AddressRegister)InvokeRegisterFactory(address, deviceDefinitions, addressMap, registerLayout, formulaBindings);
            // Both fields must be cleared before the ORs below, because ORing a code over a
            // nonzero field from the factory would mix the two codes, for example 1 | 2 giving 3.
            Torvoto.BitHelper.SetBits(ref register.Wxo0JM0Tk7, 12, 4, 0);
            Torvoto.BitHelper.SetBits(ref register.Wxo0JM0Tk7, 20, 2, 0);

            // The type field at bit 12 holds a 4-bit code: 1 = unsigned, 2 =
            // signed/BCD/hex/binary, 3 = Float, 4 = Double. The type field and width flags are
            // zeroed first, then the value is ORed in. An unknown type throws, and the register is not returned.
            switch (dataType)
            {
                case NumericCharPart.NumericCharDataType.Short:
                case NumericCharPart.NumericCharDataType.Int:
                case NumericCharPart.NumericCharDataType.BCD:
                case NumericCharPart.NumericCharDataType.LBCD:
                case NumericCharPart.NumericCharDataType.Hex16:
                case NumericCharPart.NumericCharDataType.Hex32:
                case NumericCharPart.NumericCharDataType.Binary16:
                case NumericCharPart.NumericCharDataType.Binary32:
                    register.Wxo0JM0Tk7 |= 8192u;
                    break;
                case NumericCharPart.NumericCharDataType.UInt16:
                case NumericCharPart.NumericCharDataType.UInt32:
                    register.Wxo0JM0Tk7 |= 4096u;
                    break;
                case NumericCharPart.NumericCharDataType.Float:
                    register.Wxo0JM0Tk7 |= 12288u;
                    break;
                case NumericCharPart.NumericCharDataType.Double:
                    register.Wxo0JM0Tk7 |= 16384u;
                    break;
                default:
                    throw new InvalidOperationException("未知的DataType类型" + dataType);
            }

            // This switch has no default. Float and Double fall through untouched, so their width
            // bits stay zero after the clearing above.
            switch (dataType)
            {
                case NumericCharPart.NumericCharDataType.Short:
                case NumericCharPart.NumericCharDataType.UInt16:
                case NumericCharPart.NumericCharDataType.BCD:
                case NumericCharPart.NumericCharDataType.Hex16:
                case NumericCharPart.NumericCharDataType.Binary16:
                    register.Wxo0JM0Tk7 |= 1048576u;
                    break;
                case NumericCharPart.NumericCharDataType.Int:
                case NumericCharPart.NumericCharDataType.UInt32:
                case NumericCharPart.NumericCharDataType.LBCD:
                case NumericCharPart.NumericCharDataType.Hex32:
                case NumericCharPart.NumericCharDataType.Binary32:
                    register.Wxo0JM0Tk7 |= 2097152u;
                    break;
            }

            return register;
        }

        /// <summary>
        /// Does the same work as BuildNumericCharRegister but over the DataType enum, with
        /// InvokeDataTypeFactory as the source. Its second clear covers bits 16–21 rather than only
        /// 20–21, so whatever the factory put in bits 16–19 is also dropped.
        /// </summary>
        public static AddressRegister BuildDataTypeRegister(this object address, object deviceDefinitions, DataType dataType, object addressMap, object registerLayout, object formulaBindings)
        {
            var register = (AddressRegister)InvokeDataTypeFactory(address, deviceDefinitions, addressMap, registerLayout, formulaBindings);
            Torvoto.BitHelper.SetBits(ref register.Wxo0JM0Tk7, 12, 4, 0);
            Torvoto.BitHelper.SetBits(ref register.Wxo0JM0Tk7, 16, 6, 0);

            // Gives the same type codes as ApplyDataTypeBits, except that String reaches the
            // default here and throws instead of being skipped.
            switch (dataType)
            {
                case DataType.Short:
                case DataType.Int:
                case DataType.BCD:
                case DataType.LBCD:
                case DataType.Hex16:
                case DataType.Hex32:
                case DataType.Binary16:
                case DataType.Binary32:
                    register.Wxo0JM0Tk7 |= 8192u;
                    break;
                case DataType.UInt16:
                case DataType.UInt32:
                    register.Wxo0JM0Tk7 |= 4096u;
                    break;
                case DataType.Float:
                    register.Wxo0JM0Tk7 |= 12288u;
                    break;
                case DataType.Double:
                    register.Wxo0JM0Tk7 |= 16384u;
                    break;
                default:
                    throw new InvalidOperationException("未知的DataType类型" + dataType);
            }

            switch (dataType)
            {
                case DataType.Short:
                case DataType.UInt16:
                case DataType.BCD:
                case DataType.Hex16:
                case DataType.Binary16:
                    register.Wxo0JM0Tk7 |= 1048576u;
                    break;
                case DataType.Int:
                case DataType.UInt32:
                case DataType.LBCD:
                case DataType.Hex32:
                case DataType.Binary32:
                    register.Wxo0JM0Tk7 |= 2097152u;
                    break;
            }

            return register;
        }

        /// <summary>
        /// Takes the four service stores out of buildContext's Services and passes them in the same
        /// order the other builders use. In that order, ScreenStore, TagStore, AddressLabelService
        /// and ReportStore fill the deviceDefinitions, addressMap, registerLayout and
        /// formulaBindings slots. Only the type field is cleared, so the result carries no type
        /// code and keeps whatever width bits the factory set.
        /// </summary>
        public static AddressRegister BuildRegisterFromDevice(this object address, object buildContext)
        {
            object c = InvokeRegisterFactory(address, GetDeviceDefinitions(GetServices(buildContext)), GetAddressMap(GetServices(buildContext)), GetRegisterLayout(GetServices(buildContext)), GetFormulaBindings(GetServices(buildContext)));
            Torvoto.BitHelper.SetBits(ref ((AddressRegister)c).Wxo0JM0Tk7, 12, 4, 0);
            return (AddressRegister)c;
        }

        /// <summary>
        /// Looks up the device register for the address only to read HasSubIndex. It then wraps the
        /// address, services and scope in an AddressContextAdapter, which BuildRegisterBlock casts
        /// to IAddressDetails.
        /// </summary>
        public static AddressRegister CreateRegisterForAddress(this object address, Func<IAddressContext, int> resolveId, object deviceService, object labelService, object scope)
        {
            IRegister register = AddressHelper.GetRegister((IAddress)address, (IReadonlyDeviceService)deviceService);
            return BuildRegisterBlock(
                new AddressContextAdapter((IWritableAddress)address, (IReadonlyDeviceService)deviceService, (IReadonlyAddressLabelService)labelService, (ConfigurationScope)scope),
                resolveId, labelService, register.HasSubIndex);
        }

        /// <summary>
        /// Builds a register in two passes over the same IAddressDetails predicates. The first pass
        /// sets presence flags and counts operands, and the second fills nPe0wt4qHP with resolveId
        /// results at positions derived from the same answers. The predicates must therefore answer
        /// the same both times, or the indices will not match the array length.
        /// </summary>
        public static AddressRegister BuildRegisterBlock(this object address, Func<IAddressContext, int> resolveId, object labelService, bool hasSubIndex)
        {
            var details = (IAddressDetails)address;
            AddressRegister register = new AddressRegister();
            // Starts at 2 for the mandatory first operand, plus one more that never gets an array
            // slot (see the allocation below). The maximum is 6, so ORing it into the low byte
            // cannot reach the flag bits at 256 and above.
            uint count = 2u;
            register.Wxo0JM0Tk7 |= 256u;
            register.Wxo0JM0Tk7 |= 512u;
            if (details.vhT3NrhJwo())
            {
                count++;
                register.Wxo0JM0Tk7 |= 1024u;
            }
            if (details.D6F3rKQfYL())
            {
                count++;
                register.Wxo0JM0Tk7 |= 2048u;
                // This nested flag (bit 27) is only possible when bit 11 is set, and it adds a
                // second slot that holds a converted value rather than an id.
                if (details.fS93mLrNJp())
                {
                    count++;
                    register.Wxo0JM0Tk7 |= 134217728u;
                }
            }
            // The word-sized sub-index operand is counted only when the caller's register reports
            // HasSubIndex; it always takes the last array slot.
            if (hasSubIndex && details.f5o32RhrFh() == NumberType.Word)
            {
                count++;
                register.Wxo0JM0Tk7 |= 268435456u;
            }
            register.Wxo0JM0Tk7 |= count;

            if (details.Q4T31uEGZg())
            {
                MultiBitCombineDataType? combineType = details.fLP3e8rkTe();
                // Takes the type code from the combine kind instead of a DataType:
                // NoIndirectAddress gives code 2 (8192), and any other value, null included, gives
                // code 1 (4096). t3M3hoJxZP() must have a value, since .Value on an empty nullable
                // throws.
                register.Wxo0JM0Tk7 |= (uint)((combineType == MultiBitCombineDataType.NoIndirectAddress ? 2 : 1) << 12);
                register.Wxo0JM0Tk7 |= (uint)(details.t3M3hoJxZP().Value << 16);
            }
            else
            {
                // Device addresses get fixed bits 8192 | 65536. Internal addresses take type and
                // width from oIi3cqQSvK(), and any other address type adds no type bits.
                AddressType addressType = details.cit39Lpy1k();
                if (addressType == AddressType.Device)
                {
                    register.Wxo0JM0Tk7 |= 8192u;
                    register.Wxo0JM0Tk7 |= 65536u;
                }
                else if (addressType == AddressType.Internal)
                {
                    ApplyDataTypeBits(details.oIi3cqQSvK().Value, register);
                    ApplyDataWidthBits(details.oIi3cqQSvK().Value, register);
                }
            }

            if (details.m0T3s4lMvV())
            {
                // bbQ3MyeoaB() is shifted to bit 22 with no masking, so any value of 32 or more
                // also sets bits above 26, including the operand flags at bits 27 and 28.
                register.Wxo0JM0Tk7 |= details.bbQ3MyeoaB() << 22;
            }

            // The array holds count − 1 operands. For example, with vhT3NrhJwo, D6F3rKQfYL and
            // fS93mLrNJp all true and no sub-index, count is 5 and the array gets 4 slots: id,
            // secondary id, I303vKX3SS id, converted value.
            register.nPe0wt4qHP = new uint[count - 1];
            // Convert.ToUInt32 throws OverflowException if resolveId returns a negative id.
            register.nPe0wt4qHP[0] = Convert.ToUInt32(resolveId(details.fn93DN4KSU));

            int index = 0;
            if (details.vhT3NrhJwo())
            {
                index = 1;
                register.nPe0wt4qHP[index] = Convert.ToUInt32(resolveId(details.Mn135xeHna));
            }

            // next tracks one past the last slot used. When vhT3NrhJwo is false, next starts at 1,
            // so the I303vKX3SS id goes to slot 1, and to slot 2 when it is true.
            int next = index + 1;
            if (details.D6F3rKQfYL())
            {
                next++;
                if (details.fS93mLrNJp())
                {
                    next++;
                    register.nPe0wt4qHP[next - 2] = Convert.ToUInt32(resolveId(details.I303vKX3SS));
                    // Only the first word of the converted value is stored, whatever the converter
                    // returns in later words.
                    register.nPe0wt4qHP[next - 1] = DataValueConverter.y6DoS1q9Xp(details.aR83OZkmPm()).nPe0wt4qHP[0];
                }
                else
                {
                    register.nPe0wt4qHP[next - 1] = Convert.ToUInt32(resolveId(details.I303vKX3SS));
                }
            }

            if (hasSubIndex && details.f5o32RhrFh() == NumberType.Word)
            {
                // Writing to Length − 1 keeps the sub-index operand last however many optional
                // operands came before it.
                register.nPe0wt4qHP[register.nPe0wt4qHP.Length - 1] = Convert.ToUInt32(resolveId(details.tut3oT6JcW));
            }

            return register;
        }

        /// <summary>
        /// Sets bit 20 for 16-bit kinds and bit 21 for 32-bit kinds. Float, Double, String and any
        /// other value leave the width bits unchanged and do not throw.
        /// </summary>
        private static void ApplyDataWidthBits(DataType dataType, object register)
        {
            switch (dataType)
            {
                case DataType.Short:
                case DataType.UInt16:
                case DataType.BCD:
                case DataType.Hex16:
                case DataType.Binary16:
                    ((AddressRegister)register).Wxo0JM0Tk7 = ((AddressRegister)register).Wxo0JM0Tk7 | 1048576u;
                    break;
                case DataType.Int:
                case DataType.UInt32:
                case DataType.LBCD:
                case DataType.Hex32:
                case DataType.Binary32:
                    ((AddressRegister)register).Wxo0JM0Tk7 = ((AddressRegister)register).Wxo0JM0Tk7 | 2097152u;
                    break;
            }
        }

        /// <summary>
        /// Uses the same type-code mapping as the builders above but accepts String, leaving the
        /// type field at its current value. Only values missing from every case throw.
        /// </summary>
        private static void ApplyDataTypeBits(DataType dataType, object register)
        {
            switch (dataType)
            {
                case DataType.Double:
                    ((AddressRegister)register).Wxo0JM0Tk7 = ((AddressRegister)register).Wxo0JM0Tk7 | 16384u;
                    break;
                case DataType.Short:
                case DataType.Int:
                case DataType.BCD:
                case DataType.LBCD:
                case DataType.Hex16:
                case DataType.Hex32:
                case DataType.Binary16:
                case DataType.Binary32:
                    ((AddressRegister)register).Wxo0JM0Tk7 = ((AddressRegister)register).Wxo0JM0Tk7 | 8192u;
                    break;
                case DataType.UInt16:
                case DataType.UInt32:
                    ((AddressRegister)register).Wxo0JM0Tk7 = ((AddressRegister)register).Wxo0JM0Tk7 | 4096u;
                    break;
                case DataType.Float:
                    ((AddressRegister)register).Wxo0JM0Tk7 = ((AddressRegister)register).Wxo0JM0Tk7 | 12288u;
                    break;
                case DataType.String:
                    break;
                default:
                    throw new InvalidOperationException("未知的DataType类型" + dataType);
            }
        }

        /// <summary>
        /// Builds a RegisterEntry for one address context on a device looked up by the context's
        /// GUID. The register definition, from the device plus tSt3fSIdYp() and eMF3dp5DiO(),
        /// controls width, sub-index and sub-address handling. The project's device-tag library
        /// decides whether the struct-tag path is taken.
        /// </summary>
        public static RegisterEntry BuildDeviceRegisterEntry(this object context, object deviceService, object formulaRegistry, object extra, bool flag = false)
        {
            var item = (IAddressContext)context;
            RegisterEntry entry = new RegisterEntry();
            IDevice device = ((IReadonlyDeviceService)deviceService).Devices.GetValue(GetDeviceGuid(context));
            IRegister register = AddressHelper.GetRegister(device, item.tSt3fSIdYp(), item.eMF3dp5DiO());
            ApplyFormulaRegister(context, entry, device);
            ApplyDeviceConnectionInfo(context, device, entry, deviceService);

            // Fh9WHRfowB is written only when there is no secondary index, and Convert.ToByte
            // throws OverflowException for counts outside 0–255.
            if (!HasSecondaryIndex(context))
            {
                entry.Fh9WHRfowB = ToByteValue(GetRegisterCount(context));
            }

            // A device with no PLC id counts as neither a tag device nor a struct-tag device, so
            // it always goes through ApplyAddressWidth.
            int? plcId = ((IReadonlyDeviceService)deviceService).GetPLCIdByDeviceId(GetDeviceGuid(context));
            bool isTagDevice = plcId.HasValue
                && CheckIsTagDevice(GetDeviceTagLibrary(GetProjectServices(GetCurrentProject(GetProjectService()))), plcId.Value);
            bool isStructTagDevice = plcId.HasValue
                && CheckIsStructTagDevice(GetDeviceTagLibrary(GetProjectServices(GetCurrentProject(GetProjectService()))), plcId.Value);

            // A plain tag device with bit combine runs neither branch, so d5LWiOV3qq keeps the
            // RegisterEntry's initial value.
            if (isStructTagDevice)
            {
                ApplyStructTags(context, entry, deviceService);
            }
            else if (!isTagDevice || !HasBitCombine(context))
            {
                ApplyAddressWidth(context, entry, register);
            }

            if (isStructTagDevice)
            {
                // Struct-tag values are split into two 16-bit halves. For example, 0x12345 stores
                // 0x2345 in NsyWpJGNfA and 0x1 in LVdWvNegTZ, while values up to 65535 leave
                // LVdWvNegTZ as initialized.
                if (GetRegisterValue(context) > 65535u)
                {
                    entry.NsyWpJGNfA = (ushort)(GetRegisterValue(context) & 65535u);
                    entry.LVdWvNegTZ = (ushort)(GetRegisterValue(context) >> 16);
                }
                else
                {
                    entry.NsyWpJGNfA = (ushort)GetRegisterValue(context);
                }
            }
            else
            {
                entry.NsyWpJGNfA = ResolveRegisterAddress(context, formulaRegistry, device);
                // 65535 marks "no bit offset" when the register has no sub-index. ToUShort throws
                // OverflowException if the bit offset exceeds 65535.
                entry.LVdWvNegTZ = CheckHasSubIndex(register) ? ToUShort(GetBitOffset(context)) : ToUInt16Value(65535);
            }

            entry.S9wWOBrsnh = ToUInt16Value(GetDecimalPlaces(context));

            if (!isStructTagDevice && HasSubAddress(register))
            {
                // Combines the start address with the base address below it. For example, start
                // 10, SubAddrLen 4 and base 3 give 10 × 16 + 3 = 163. Convert.ToUInt32 rounds the
                // double and throws if the result leaves the uint range.
                entry.pX3WCVN5lj = ToUIntValue(GetStartAddress(context) * PowerOf(2d, GetSubAddressLength(register)) + GetBaseAddress(context));
            }
            else
            {
                entry.pX3WCVN5lj = GetStartAddress(context);
            }

            // 65535 again means "not used"; only bit-combined device addresses store their base
            // address, which must fit in 16 bits.
            if (HasBitCombine(context) && GetAddressType(context) == AddressType.Device)
            {
                entry.FGTWBWNvcd = ToUShort(GetBaseAddress(context));
            }
            else
            {
                entry.FGTWBWNvcd = 65535;
            }

            return entry;
        }

        /// <summary>
        /// Starts xQdW7qF9BG at 6 and ORs in option bits: 32768 for BCD/LBCD, then a speed value of
        /// 65536 (Slow), 196608 (Normal) or 655360 (Fast). Any other speed, or none, adds nothing.
        /// </summary>
        private static void ApplyFormulaRegister(object context, object entry, object device)
        {
            var item = (IAddressContext)context;
            var registerEntry = (RegisterEntry)entry;
            registerEntry.xQdW7qF9BG = 6u;

            DataType? dataType = item.oIi3cqQSvK();
            if (dataType.HasValue && (dataType.Value == DataType.BCD || dataType.Value == DataType.LBCD))
            {
                registerEntry.xQdW7qF9BG |= 32768u;
            }

            SpeedType? speed = item.NYt3BnOAs4();
            if (speed.HasValue)
            {
                switch (speed.Value)
                {
                    case SpeedType.Normal:
                        registerEntry.xQdW7qF9BG |= 196608u;
                        break;
                    case SpeedType.Slow:
                        registerEntry.xQdW7qF9BG |= 65536u;
                        break;
                    case SpeedType.Fast:
                        registerEntry.xQdW7qF9BG |= 655360u;
                        break;
                }
            }

            // For formula devices, eMF3dp5DiO() must have a value. Bit 31 is set only for Value
            // and Index register types.
            if (GetDeviceType(device) == DeviceType.Formula)
            {
                FormulaRegisterKey key = item.eMF3dp5DiO().Value;
                if (key.RegisterType == FormulaRegisterType.Value || key.RegisterType == FormulaRegisterType.Index)
                {
                    Torvoto.BitHelper.SetBitOn(ref registerEntry.xQdW7qF9BG, 31);
                }
            }
        }

        /// <summary>
        /// resolver is the device service, cast to IDeviceIdResolver by the helpers. Remote and
        /// Ethernet devices also get a remote id. Device types outside the switch leave XXUWd7hb8l
        /// at its initial value, while local, remote and formula devices get 255.
        /// </summary>
        private static void ApplyDeviceConnectionInfo(object context, object device, object entry, object resolver)
        {
            var registerEntry = (RegisterEntry)entry;
            DeviceType deviceType = GetDeviceType(device);

            if (deviceType == DeviceType.Remote || deviceType == DeviceType.Ethernet)
            {
                registerEntry.uYVWLOaDDi = GetRemoteDeviceId(resolver, GetDeviceGuid(context));
            }

            switch (deviceType)
            {
                case DeviceType.Local:
                case DeviceType.Remote:
                case DeviceType.Formula:
                    registerEntry.XXUWd7hb8l = 255;
                    break;
                case DeviceType.Serial:
                case DeviceType.Fieldbus:
                    registerEntry.XXUWd7hb8l = GetPortId2(resolver, GetDeviceGuid(context));
                    break;
                case DeviceType.Ethernet:
                    // ToUInt16Value throws OverflowException if ComPortId is negative or above
                    // 65535.
                    registerEntry.XXUWd7hb8l = ToUInt16Value(GetComPortId((IEthernetPlcDevice)device));
                    break;
            }
        }

        /// <summary>
        /// Packs the byte size (0, 2 or 4) into the low bits of d5LWiOV3qq and ORs an
        /// addressing-mode flag (16, 32 or 64) above it. For example, B32 with WordAddress gives 4
        /// | 32 = 36.
        /// </summary>
        private static void ApplyAddressWidth(object context, object entry, object register)
        {
            var registerEntry = (RegisterEntry)entry;
            int size;
            AddressWidthType width = GetAddressWidth(register);

            // A bit-combined device address needs a concrete width, so Default throws here, while
            // other addresses map Default to size 0.
            if (GetAddressType(context) == AddressType.Device && HasBitCombine(context))
            {
                switch (width)
                {
                    case AddressWidthType.B16:
                        size = 2;
                        break;
                    case AddressWidthType.B32:
                        size = 4;
                        break;
                    case AddressWidthType.Default:
                        throw new InvalidOperationException("无效的位宽：" + GetAddressWidth(register));
                    default:
                        throw new InvalidOperationException("未知的位宽：" + GetAddressWidth(register));
                }
            }
            else
            {
                switch (width)
                {
                    case AddressWidthType.Default:
                        size = 0;
                        break;
                    case AddressWidthType.B16:
                        size = 2;
                        break;
                    case AddressWidthType.B32:
                        size = 4;
                        break;
                    default:
                        throw new InvalidOperationException("未知的位宽：" + GetAddressWidth(register));
                }
            }

            registerEntry.d5LWiOV3qq = ToByteValue(size);

            switch (GetAddressingMode(register))
            {
                case AddressingModeType.Undefined:
                    break;
                case AddressingModeType.BitAddress:
                    registerEntry.d5LWiOV3qq = (byte)(registerEntry.d5LWiOV3qq | 16);
                    break;
                case AddressingModeType.WordAddress:
                    registerEntry.d5LWiOV3qq = (byte)(registerEntry.d5LWiOV3qq | 32);
                    break;
                case AddressingModeType.BitAccessOfWordAddressing:
                    registerEntry.d5LWiOV3qq = (byte)(registerEntry.d5LWiOV3qq | 64);
                    break;
                default:
                    throw new InvalidOperationException("未知的编址方式：" + GetAddressingMode(register));
            }
        }

        /// <summary>
        /// Finds the struct-tag item whose Name matches oE83GZkbm7() exactly (case-sensitive),
        /// among the tags loaded for the device's port id. It then finds the device register named
        /// after the item's base type, compared case-insensitively.
        /// </summary>
        private static void ApplyStructTags(object context, object entry, object deviceService)
        {
            var registerEntry = (RegisterEntry)entry;
            var item = (IAddressContext)context;

            DeviceStructTagItemUIData tagItem = ((IEnumerable<DeviceStructTagItemUIData>)StructTagCollection.LoadStructTags((int)GetPortId2(deviceService, GetDeviceGuid(item))))
                .FirstOrDefault(x => ((string)x.Name).Equals((string)item.oE83GZkbm7()));

            if (!IsArrayItem(tagItem))
            {
                // Bit 10 of xQdW7qF9BG is set for non-array items even if the register lookup
                // below then fails.
                Torvoto.BitHelper.SetBitOn(ref registerEntry.xQdW7qF9BG, 10);
            }

            // Keeps the text before the first '['. For example, a data type of "WORD[8]" looks up
            // the register "WORD", and a type without '[' is used whole.
            string tagType = ((string[])SplitText(GetItemDataType(tagItem), new char[] { '[' }))[0];

            IRegister register = AddressHelper.GetRegisters(GetDeviceGuid(item), (IReadonlyDeviceService)deviceService)
                .FirstOrDefault(x => ((string)x.Name).Equals(tagType, StringComparison.CurrentCultureIgnoreCase));
            if (register == null)
            {
                // With no matching register, d5LWiOV3qq is left unset for this entry.
                return;
            }

            int size;
            // Unlike ApplyAddressWidth, any width other than B32 or Default, B16 included, falls
            // back to 2 bytes without throwing.
            switch (GetAddressWidth(register))
            {
                case AddressWidthType.B32:
                    size = 4;
                    break;
                case AddressWidthType.Default:
                    size = 0;
                    break;
                default:
                    size = 2;
                    break;
            }

            registerEntry.d5LWiOV3qq = ToByteValue(size);

            switch (GetAddressingMode(register))
            {
                case AddressingModeType.Undefined:
                    break;
                case AddressingModeType.BitAddress:
                    registerEntry.d5LWiOV3qq = (byte)(registerEntry.d5LWiOV3qq | 16);
                    break;
                case AddressingModeType.WordAddress:
                    registerEntry.d5LWiOV3qq = (byte)(registerEntry.d5LWiOV3qq | 32);
                    break;
                case AddressingModeType.BitAccessOfWordAddressing:
                    registerEntry.d5LWiOV3qq = (byte)(registerEntry.d5LWiOV3qq | 64);
                    break;
                default:
                    throw new InvalidOperationException("未知的编址方式：" + GetAddressingMode(register));
            }
        }

        /// <summary>
        /// Formula devices take their 16-bit address from the formula registry keyed by
        /// eMF3dp5DiO(). Other devices use the Id of tSt3fSIdYp(), which throws OverflowException
        /// if it exceeds 65535.
        /// </summary>
        private static ushort ResolveRegisterAddress(object context, object formulaRegistry, object device)
        {
            var item = (IAddressContext)context;
            if (GetDeviceType(device) == DeviceType.Formula)
            {
                return GetFormulaRegisterId2(formulaRegistry, item.eMF3dp5DiO().Value);
            }

            RegisterIdentity identity = item.tSt3fSIdYp().Value;
            return ToUShort(identity.Id);
        }

        /// <summary>
        /// This accessor and those below are thin casts: each converts an object argument to a
        /// fixed interface or class and returns one member, so a wrong argument type throws
        /// InvalidCastException here.
        /// </summary>
        internal static object GetServices(object a)
        {
            return ((BuildContext)a).Services;
        }

        internal static object GetDeviceDefinitions(object a)
        {
            return ((ServiceLocator)a).ScreenStore;
        }

        internal static object GetAddressMap(object a)
        {
            return ((ServiceLocator)a).TagStore;
        }

        internal static object GetRegisterLayout(object a)
        {
            return ((ServiceLocator)a).AddressLabelService;
        }

        internal static object GetFormulaBindings(object a)
        {
            return ((ServiceLocator)a).ReportStore;
        }

        internal static Guid GetDeviceGuid(object a)
        {
            return ((IAddressContext)a).pnQ3l8iB5q();
        }

        internal static bool HasSecondaryIndex(object a)
        {
            return ((IAddressContext)a).vhT3NrhJwo();
        }

        internal static int GetRegisterCount(object a)
        {
            return ((IAddressContext)a).fqD3tCX9yO();
        }

        internal static byte ToByteValue(int a)
        {
            return Convert.ToByte(a);
        }

        /// <summary>
        /// Reads the global HmiServices.ProjectService, so the tag-device checks depend on
        /// whichever project is current when the entry is built.
        /// </summary>
        internal static object GetProjectService()
        {
            return HmiServices.ProjectService;
        }

        internal static object GetCurrentProject(object a)
        {
            return ((IHmiProjectService)a).CurrentProject;
        }

        internal static object GetProjectServices(object a)
        {
            return ((IHmiProject)a).Services;
        }

        internal static object GetDeviceTagLibrary(object a)
        {
            return ((FsServiceContainer)a).DeviceTagLibraryService;
        }

        internal static bool CheckIsTagDevice(object a, int b)
        {
            return ((IReadonlyDeviceTagService)a).IsTagDevice(b);
        }

        internal static bool CheckIsStructTagDevice(object a, int b)
        {
            return ((IReadonlyDeviceTagService)a).IsStructTagDevice(b);
        }

        internal static bool HasBitCombine(object a)
        {
            return ((IAddressContext)a).m0T3s4lMvV();
        }

        internal static uint GetRegisterValue(object a)
        {
            return ((IAddressContext)a).YxN3FK4HSR();
        }

        internal static bool CheckHasSubIndex(object a)
        {
            return ((IRegister)a).HasSubIndex;
        }

        internal static ushort ToUInt16Value(int a)
        {
            return Convert.ToUInt16(a);
        }

        internal static uint GetBitOffset(object a)
        {
            return ((IAddressContext)a).AfY3xhyOyG();
        }

        internal static ushort ToUShort(uint a)
        {
            return Convert.ToUInt16(a);
        }

        internal static int GetDecimalPlaces(object a)
        {
            return ((IAddressContext)a).XWt30LXUbx();
        }

        internal static uint GetStartAddress(object a)
        {
            return ((IAddressContext)a).Ss8349SUd1();
        }

        internal static bool HasSubAddress(object a)
        {
            return ((IRegister)a).HasSubAddr;
        }

        internal static uint GetSubAddressLength(object a)
        {
            return ((IRegister)a).SubAddrLen;
        }

        /// <summary>
        /// Used only with base 2 to scale start addresses by the sub-address length; the double
        /// result is converted back by ToUIntValue.
        /// </summary>
        internal static double PowerOf(double a, double b)
        {
            return Math.Pow(a, b);
        }

        internal static uint GetBaseAddress(object a)
        {
            return ((IAddressContext)a).bbQ3MyeoaB();
        }

        /// <summary>
        /// Convert.ToUInt32 rounds to the nearest integer, halves to even, and throws
        /// OverflowException outside the uint range.
        /// </summary>
        internal static uint ToUIntValue(double a)
        {
            return Convert.ToUInt32(a);
        }

        internal static AddressType GetAddressType(object a)
        {
            return ((IAddressContext)a).cit39Lpy1k();
        }

        internal static DeviceType GetDeviceType(object a)
        {
            return ((IDevice)a).DeviceType;
        }

        internal static ushort GetRemoteDeviceId(object a, Guid b)
        {
            return ((IDeviceIdResolver)a).GetRemoteId(b);
        }

        internal static ushort GetPortId2(object a, Guid b)
        {
            return ((IDeviceIdResolver)a).GetPortId(b);
        }

        internal static int GetComPortId(object a)
        {
            return ((IEthernetPlcDevice)a).ComPortId;
        }

        internal static AddressWidthType GetAddressWidth(object a)
        {
            return ((IRegister)a).AddressWidth;
        }

        internal static AddressingModeType GetAddressingMode(object a)
        {
            return ((IRegister)a).MainAddressingMode;
        }

        internal static bool IsArrayItem(object a)
        {
            return ((DeviceStructTagItemUIData)a).IsArray;
        }

        internal static object GetItemDataType(object a)
        {
            return ((DeviceStructTagItemUIData)a).DataType;
        }

        /// <summary>
        /// Returns a string[] boxed as object; the caller casts it back and reads element 0, which
        /// Split always produces.
        /// </summary>
        internal static object SplitText(object a, object b)
        {
            return ((string)a).Split((char[])b);
        }

        internal static ushort GetFormulaRegisterId2(object a, FormulaRegisterKey b)
        {
            return ((IFormulaRegistry)a).GetFormulaRegisterId(b);
        }
    }
}
