/*
 * Packs HMI addresses into two records: a Var, whose _flag bit field and _val word array record
 * which indirections an address uses (station, address reference, offset, sub index) along with
 * its numeric type and width, and a RegPrm, which holds the device, port, server, register id,
 * width and sub-address for one register access. BuildVarWithRegister, BuildVarForAddress and
 * BuildVarForNewAddress each wrap the address, find whether its register has a sub index, and pass
 * both to BuildVarValues. CreateVarForDataType and BuildVarFromAddress instead rewrite the type
 * bits of a Var built by other code. BuildRegPrm calls ApplySpeedType first, because that helper
 * assigns RegPrm._flag outright, then runs the port, width and register-id helpers. For
 * variable-tag devices it ends in ParseTagAddress, and the static TagLibraryCache is shared by
 * every call.
 */
using System;
using System.Configuration;
using System.Linq;
using AddressAccess;
using BuildContexts;
using VarConversion;
using DeviceHosting;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Build.Common.Structs;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using Models;

namespace VariableFactories
{
    using DataType = FenviDor.Hmi.DataType;
    using IReadonlyDeviceService = FenviDor.Hmi.Device.IReadonlyDeviceService;

    internal static partial class RegisterAddressBuilder
    {
        #region property

        /// <summary>
        /// Filled lazily inside BuildRegPrm from the current project's services the first time a
        /// non-default width is needed for a variable tag. It is static, so once it is non-null
        /// every later call in the process reuses it. While no project is open it stays null.
        /// </summary>
        public static object TagLibraryCache;
        #endregion

        #region method

        /// <summary>
        /// Builds the Var head through CalVarHead, then replaces its type and width bits with those
        /// for dataType. Only the numeric types are accepted; String, Bit and any other value throw
        /// InvalidOperationException from the first switch.
        /// </summary>
        public static Var CreateVarForDataType(this object address, object services, DataType dataType, object labelService, object settings, object source, object context)
        {
            Var v = CalVarHead(address, services, labelService, settings, source, context, false);

            // Clears the type field (bits 12-15) and the width field (bits 16-21) before the
            // switches below OR in new bits, so values left by CalVarHead cannot mix with them.
            Torvoto.BitHelper.SetBits(ref v._flag, 12, 4, 0);
            Torvoto.BitHelper.SetBits(ref v._flag, 16, 6, 0);

            // Type code in bits 12-15: unsigned, BCD, hex and binary types set bit 13 (field value
            // 2), signed set bit 12 (1), Float sets both (3) and Double sets bit 14 (4).
            // SetTypeFlags uses the same mapping.
            switch (dataType)
            {
                case DataType.UInt16:
                case DataType.UInt32:
                case DataType.Bcd16:
                case DataType.Bcd32:
                case DataType.Hex16:
                case DataType.Hex32:
                case DataType.Binary16:
                case DataType.Binary32:
                case DataType.UInt64:
                    v._flag |= (0x01 << 13);
                    break;
                case DataType.Int16:
                case DataType.Int32:
                case DataType.Int64:
                    v._flag |= (0x01 << 12);
                    break;
                case DataType.Float:
                    v._flag |= (0x03 << 12);
                    break;
                case DataType.Double:
                    v._flag |= (0x01 << 14);
                    break;
                default:
                    throw new InvalidOperationException("未知的DataType类型" + dataType.ToString());
            }

            // Width flag: 16-bit types set bit 20, 32-bit types set bit 21, and 64-bit types set
            // bit 29. Float matches no case here, so it gets no width bit. SetWidthFlags repeats
            // this mapping.
            switch (dataType)
            {
                case DataType.UInt16:
                case DataType.Int16:
                case DataType.Bcd16:
                case DataType.Hex16:
                case DataType.Binary16:
                    v._flag |= (0x01 << 20);
                    break;
                case DataType.UInt32:
                case DataType.Int32:
                case DataType.Bcd32:
                case DataType.Hex32:
                case DataType.Binary32:
                    v._flag |= (0x01 << 21);
                    break;
                case DataType.Double:
                case DataType.UInt64:
                case DataType.Int64:
                    Torvoto.BitHelper.SetBitOn(ref v._flag, 29);
                    break;
                default:
                    break;
            }

            return v;
        }

        /// <summary>
        /// Takes the services from the build context and builds the Var through
        /// CreateVarFromServices. It then zeroes only the type field (bits 12-15) and leaves the
        /// width bits alone.
        /// </summary>
        public static Var BuildVarFromAddress(this object address, object context)
        {
            // Throws InvalidCastException if context is not a BuildContext or its Services is not
            // a StudioServiceContainer.
            var services = (StudioServiceContainer)((BuildContext)context).Services;

            Var v = (Var)CreateVarFromServices(address, services.GetTempStore(), services.GetHmiProjectBuilder(),
                services.GetAddressLabelService(), services.GetRegisterService(), services.GetTagLibraryUpdater());

            // Afterwards bits 12-15 are zero whatever type the address had.
            Torvoto.BitHelper.SetBits(ref v._flag, 12, 4, 0);

            return v;
        }

        /// <summary>
        /// Looks up the register by explicit id and address width instead of by the address alone.
        /// It wraps the address in an AddressProxy that carries useReference, and hands the
        /// register's HasSubIndex to BuildVarValues.
        /// </summary>
        public static Var BuildVarWithRegister(this object address,
                                               Func<AddressHandle, int> resolve,
                                               object deviceService,
                                               object labelService,
                                               object deviceSettings,
                                               object controlSource,
            bool useReference = false, uint registerId = 0, AddressWidthType addressWidth = AddressWidthType.Byte)
        {
            // If no register is found, register.HasSubIndex in the return statement throws
            // NullReferenceException.
            IRegister register = AddressHelper.GetRegisterRegid((IAddress)address, (IReadonlyDeviceService)deviceService, registerId, addressWidth);

            return BuildVarValues(
                new AddressProxy((IWritableAddress)address, (IReadonlyDeviceService)deviceService, (IReadonlyAddressLabelService)labelService,
                    (DeviceSettings)deviceSettings, (ControlSource)controlSource, false, useReference, registerId, addressWidth),
                resolve, labelService, controlSource, register.HasSubIndex);
        }

        /// <summary>
        /// Resolves the register from the address alone and wraps the address in an AddressProxy
        /// with no reference, register id 0 and byte width. Only the isMultiComm flag varies
        /// between calls.
        /// </summary>
        public static Var BuildVarForAddress(this object address,
                                             Func<AddressHandle, int> resolve,
                                             object deviceService,
                                             object labelService,
                                             object deviceSettings,
                                             object controlSource,
            bool isMultiComm = false)
        {
            IRegister register = AddressHelper.GetRegister((IAddress)address, (IReadonlyDeviceService)deviceService);

            return BuildVarValues(
                new AddressProxy((IWritableAddress)address, (IReadonlyDeviceService)deviceService, (IReadonlyAddressLabelService)labelService,
                    (DeviceSettings)deviceSettings, (ControlSource)controlSource, isMultiComm, false, 0u, AddressWidthType.Byte),
                resolve, labelService, controlSource, register.HasSubIndex);
        }

        /// <summary>
        /// Handles INewAddress objects. Here the NewAddressContext constructor itself reports
        /// whether the register has a sub index, so no separate register lookup is done.
        /// </summary>
        public static Var BuildVarForNewAddress(this object address,
                                                Func<AddressHandle, int> resolve,
                                                object deviceService,
                                                object labelService,
                                                object deviceSettings,
                                                object controlSource)
        {
            // Set through the out argument of the constructor below. C# evaluates that argument
            // before BuildVarValues reads hasSubIndex.
            bool hasSubIndex;
            return BuildVarValues(
                new NewAddressContext((INewAddress)address, (IReadonlyDeviceService)deviceService, (IReadonlyAddressLabelService)labelService,
                    (DeviceSettings)deviceSettings, (ControlSource)controlSource, out hasSubIndex, false, (MultiBitCombineDataType?)null, (int?)null, false),
                resolve, labelService, controlSource, hasSubIndex);
        }

        /// <summary>
        /// Fills a fresh Var from the address. The low bits of _flag hold an entry count, bits
        /// 8-11, 27 and 28 mark which indirections are present, and _val gets one resolved word per
        /// entry except the first. resolve turns each address part into the number stored in _val.
        /// </summary>
        public static Var BuildVarValues(this object address, Func<AddressHandle, int> resolve, object labelService, object controlSource, bool hasSubIndex)
        {
            var addr = (AddressBase)address;
            Var v = new Var();

            // The count starts at 2 for the base address, and _val is later sized count - 1. With
            // a station, an address reference with offset and a sub index, the count is 2+1+1+1+1
            // = 6, so _val has 5 words.
            uint count = 2;

            // Bits 8 and 9 are set on every Var this method builds.
            v._flag |= (0x01 << 8);
            v._flag |= (0x01 << 9);
            // Each indirection both raises the count and sets its own flag bit: station bit 10,
            // address reference bit 11, offset bit 27, sub index bit 28. An offset is counted only
            // together with an address reference.
            if (addr.UsesStationReference())
            { count++; v._flag |= (0x01 << 10); }

            if (addr.UsesAddressReference())
            {
                count++; v._flag |= (0x01 << 11);
                if (addr.UsesOffset())
                {
                    count++; v._flag |= (0x01 << 27);
                }
            }
            // A sub index is stored only if the register has one and the address has no fixed sub
            // index type (NewSubAddressIndexType is Unknown). The same test is repeated further
            // down when _val is filled.
            if (hasSubIndex && addr.NewSubAddressIndexType() == NumberType.Unknown)
            {
                count++; v._flag |= (0x01 << 28);
            }
            // The count goes into the low bits by OR. It is at most 6 here, so it cannot reach the
            // flag bits from bit 8 up.
            v._flag |= count;

            // For combined bits, the type field gets 2 when the combine type is Less16 and 1
            // otherwise, and the bit count is ORed in from bit 16. Register and bit types are
            // skipped in this case.
            if (addr.IsCombinedBits())
            {
                MultiBitCombineDataType? combineType = addr.MultiBitCombineDataType();
                v._flag |= (uint)((combineType == MultiBitCombineDataType.Less16 ? 2 : 1) << 12);
                v._flag |= (uint)(addr.CombinedBitsCount().Value << 16);
            }
            else
            {
                // Register addresses take their type and width from DataType.Value, which throws
                // if DataType is null. Bit addresses get type code 2 (bit 13) and bit 16. Any
                // other address type leaves both fields empty.
                switch (addr.AddressType)
                {
                    case AddressType.Register:
                        SetTypeFlags(addr.DataType.Value, v);
                        SetWidthFlags(addr.DataType.Value, v);
                        break;
                    case AddressType.Bit:
                        v._flag |= (0x01 << 13);
                        v._flag |= (0x01 << 16);
                        break;
                    default:
                        break;
                }
            }

            // Both the byte reference and the tag byte reference OR their value into _flag from
            // bit 22 up, so the two values would overlap if both apply.
            if (addr.UsesByteReference())
            {
                v._flag |= (addr.SubAddress() << 22);
            }
            if (addr.UsesTagByteReference())
            {
                uint byteOffset = (uint)addr.GetByteOffset();
                v._flag |= (byteOffset << 22);
            }

            // Word order in _val: base, then station if used, then address reference, then offset
            // if used, and the sub index always in the last slot.
            v._val = new uint[(int)count - 1];
            // Every Var stores the resolved base address in _val[0].
            v._val[0] = Convert.ToUInt32(resolve(addr.BaseWrapper));
            int stationIndex = 0;
            if (addr.UsesStationReference())
            {
                stationIndex = 1;
                v._val[stationIndex] = Convert.ToUInt32(resolve(addr.StationWrapper));
            }

            // next is one past the last slot used. Without a station, a reference with offset
            // moves it from 1 to 3, so the reference goes in _val[1] and the offset in _val[2].
            // With a station, each slot moves up by one.
            int next = stationIndex + 1;
            if (addr.UsesAddressReference())
            {
                next++;
                if (addr.UsesOffset())
                {
                    next++;
                    v._val[next - 2] = Convert.ToUInt32(resolve(addr.ReferenceWrapper));
                    // The offset is stored as the first raw word that
                    // ValueConverter2.ToVarFromInt32 produces for it, not as a value from resolve.
                    v._val[next - 1] = ValueConverter2.ToVarFromInt32(addr.Offset())._val[0];
                }
                else
                {
                    v._val[next - 1] = Convert.ToUInt32(resolve(addr.ReferenceWrapper));
                }
            }

            // The condition matches the one that counted the sub index, so its slot exists.
            // Because it was counted last, it is the final element.
            if (hasSubIndex && addr.NewSubAddressIndexType() == NumberType.Unknown)
            {
                v._val[v._val.Length - 1] = Convert.ToUInt32(resolve(addr.SubIndexWrapper));
            }

            return v;
        }

        /// <summary>
        /// Fills a RegPrm for one address. The steps are: flags and speed, then port and server,
        /// then station number, then register type, then register id, width and address, then
        /// sub-address, and for variable-tag devices the tag index data. Without a matching
        /// register it stops after the first three.
        /// </summary>
        public static RegPrm BuildRegPrm(this object address, object deviceService, object formulaResolver, object labelService,
            object tagDeviceService, object variableTagService,
     bool useReference = false)
        {
            var handle = (AddressHandle)address;
            RegPrm regPrm = new RegPrm();

            Guid deviceId = handle.GetIdentifier();
            IDevice device = ((IReadonlyDeviceService)deviceService).Devices.GetValue(deviceId);
            IRegister register = AddressHelper.GetRegister(device, handle.GetRegisterIdentity(), handle.GetFormulaKey());

            // This call must come first: ApplySpeedType assigns _flag = 6, which would erase any
            // flag bits set before it.
            ApplySpeedType(handle, regPrm, device);
            ApplyPortAndServer(handle, device, regPrm, deviceService);

            // The PLC number is taken from the sort order only when there is no station reference.
            if (!handle.UsesStationReference())
            {
                regPrm._plcNo = Convert.ToByte(handle.GetSortOrder());
            }

            // Without a register, the returned RegPrm has only its flags, port, server and
            // possibly its PLC number filled in.
            if (register == null)
                return regPrm;

            // A device without a PLC id counts as neither a tag device nor a variable-tag device.
            int? plcId = ((IReadonlyDeviceService)deviceService).GetPLCIdByDeviceId(deviceId);
            bool isTagDevice = plcId.HasValue && ((IReadonlyDeviceTagService)tagDeviceService).IsTagDevice(plcId.Value);
            bool isVariableTagDevice = plcId.HasValue && ((IReadonlyVariableTagService)variableTagService).IsVariableTagDevice(plcId.Value);

            // Variable-tag devices take their register type from the tag's own register. Tag
            // devices addressed by byte reference get no register type here. Every other device
            // takes it from the address's register.
            if (isVariableTagDevice)
            {
                ApplyTagRegister(handle, regPrm, deviceService);
            }
            else if (!(isTagDevice && handle.UsesByteReference()))
            {
                ApplyWidthSettings(handle, regPrm, register);
            }

            // Non-variable-tag devices use the register id, the ordinal as sub-register id (65535
            // when the register has no sub index), and the channel as width.
            if (!isVariableTagDevice)
            {
                regPrm._regId = GetRegisterId(handle, formulaResolver, device);
                regPrm._subRegId = register.HasSubIndex ? Convert.ToUInt16(handle.GetOrdinal()) : Convert.ToUInt16(65535);

                regPrm._width = Convert.ToUInt16(handle.GetChannel());

                // With a sub-address, the main address is shifted left by SubAddrLen bits and the
                // sub-address added. For example, size 10, SubAddrLen 4 and sub-address 3 give
                // 10*16+3 = 163.
                if (register.HasSubAddr)
                {
                    regPrm._addr = Convert.ToUInt32(handle.GetSize() * Math.Pow(2d, register.SubAddrLen) + handle.SubAddress());
                }
                else
                {
                    regPrm._addr = handle.GetSize();
                }
            }
            else
            {
                string tagName = (string)handle.GetLabel();
                // The GCode case is an address with no tag name whose register id equals
                // AddressHelper.GCodeValue. It gets that value as its register id and a fixed
                // width of 256.
                bool isGCode = string.IsNullOrEmpty(tagName) && handle.GetRegisterIdentity().Value.Id == AddressHelper.GCodeValue;

                if (isGCode)
                {
                    regPrm._regId = (ushort)AddressHelper.GCodeValue;
                }
                else
                {
                    // The raw value is split into 16-bit halves when it does not fit in one:
                    // 0x00030005 gives _regId 5 and _subRegId 3. At 65535 or below, _subRegId is
                    // not set in this branch.
                    uint rawAddress = handle.GetFlags();
                    if (rawAddress <= 65535u)
                    {
                        regPrm._regId = (ushort)rawAddress;
                    }
                    else
                    {
                        regPrm._regId = (ushort)(rawAddress & 65535u);
                        regPrm._subRegId = (ushort)(rawAddress >> 16);
                    }
                }

                if (isGCode)
                {
                    regPrm._width = Convert.ToUInt16(256);
                }
                else
                {
                    object tagDataObject;
                    if (VariableTagManagerV2.Instance.IsNewVariableTagDriver(deviceId))
                        tagDataObject = VariableTagManagerV2.Instance.GetVariableTagDataByTagName(deviceId, tagName);
                    else
                        tagDataObject = VariableTagManager.Instance.GetVariableTagDataByTagName(deviceId, tagName);
                    VariableTagItemData tagData = (VariableTagItemData)tagDataObject;

                    // A default tag uses the channel as its width. Otherwise the width is the data
                    // length divided by the unit size of the tag's register, rounded up.
                    if (handle.GetIsDefault())
                    {
                        regPrm._width = Convert.ToUInt16(handle.GetChannel());
                    }
                    else
                    {
                        int unitWidth = 1;
                        if (tagData != null)
                        {
                            // The lookup is done only when the cache is still null. If no project
                            // is open, the cache stays null until a later call.
                            if (TagLibraryCache == null)
                            {
                                object project = ((IHmiProjectService)HmiServices.ProjectService).CurrentProject;
                                TagLibraryCache = project != null
                                    ? ((FsServiceContainer)((IHmiProject)project).Services).VariableTagLibraryService
                                    : null;
                            }

                            // When the tag data has no type text, the handle's data type is
                            // written into the tag data before the register lookup that follows.
                            if (string.IsNullOrEmpty(tagData.DataType))
                            {
                                tagData.DataType = handle.DataType.ToString();
                            }

                            var tagRegister = (IRegister)((IReadonlyVariableTagService)TagLibraryCache).GetRegisterByVariableTagItemDataType(deviceId, tagData.DataType);
                            // Unit size: Bit and Byte registers count 1, WORD 2, DWORD 4. It stays
                            // 1 for any other width, or when the tag data was not found.
                            switch (tagRegister.AddressWidth)
                            {
                                case AddressWidthType.Bit:
                                case AddressWidthType.Byte:
                                    unitWidth = 1;
                                    break;
                                case AddressWidthType.WORD:
                                    unitWidth = 2;
                                    break;
                                case AddressWidthType.DWORD:
                                    unitWidth = 4;
                                    break;
                                default:
                                    break;
                            }
                        }

                        DataType? addressDataType = handle.DataType;
                        // When the address has no data type of its own, the register's default
                        // type decides the length.
                        DataType dataType = addressDataType.HasValue ? addressDataType.Value : register.DefaultDataType;

                        int length;
                        // Length per type: 1 for 16-bit types and Bit, 2 for 32-bit types and
                        // Float, 4 for 64-bit types and Double, the channel count for String, and
                        // 0 for any other type.
                        switch (dataType)
                        {
                            case DataType.UInt16:
                            case DataType.Int16:
                            case DataType.Bcd16:
                            case DataType.Hex16:
                            case DataType.Binary16:
                            case DataType.Bit:
                                length = 1;
                                break;
                            case DataType.UInt32:
                            case DataType.Int32:
                            case DataType.Bcd32:
                            case DataType.Float:
                            case DataType.Hex32:
                            case DataType.Binary32:
                                length = 2;
                                break;
                            case DataType.Double:
                            case DataType.UInt64:
                            case DataType.Int64:
                                length = 4;
                                break;
                            case DataType.String:
                                length = handle.GetChannel();
                                break;
                            default:
                                length = 0;
                                break;
                        }

                        // Rounds the division up. Length 4 with unit 2 gives 2. Length 1 with unit
                        // 4 gives 0 plus 1, so 1. Length 0 gives 0.
                        if (length % unitWidth == 0)
                        {
                            regPrm._width = Convert.ToUInt16(length / unitWidth);
                        }
                        else
                        {
                            regPrm._width = Convert.ToUInt16(length / unitWidth + 1);
                        }
                    }
                }
            }

            // The low byte of _subAddr is chosen in order: tag byte offset, then the sub-address
            // of a bit addressed by byte, then 255 for variable-tag devices, otherwise 65535.
            if (handle.UsesTagByteReference())
            {
                regPrm._subAddr = Convert.ToUInt16(handle.GetByteOffset());
            }
            else if (handle.UsesByteReference() && handle.AddressType == AddressType.Bit)
            {
                regPrm._subAddr = Convert.ToUInt16(handle.SubAddress());
            }
            else if (isVariableTagDevice)
            {
                regPrm._subAddr = 255;
            }
            else
            {
                regPrm._subAddr = 65535;
            }

            // Non-variable devices always end with 255 in bits 8-15 of _subAddr. For example, a
            // byte offset of 3 becomes 0xFF03, and 65535 is left as it is. Variable-tag devices
            // instead may get an array size in that byte from ParseTagAddress.
            if (isVariableTagDevice)
            {
                ParseTagAddress(handle, regPrm, variableTagService);
            }
            else
            {
                // Sets bits 8-15 of _subAddr to 255.
                Torvoto.BitHelper.SetBits(ref regPrm._subAddr, 8, 8, 255);
            }

            return regPrm;
        }

        #endregion
        #region private method

        /// <summary>
        /// Sets the width bit on a Var: bit 20 for 16-bit types, bit 21 for 32-bit and bit 29 for
        /// 64-bit and Double. Float, String, Bit and any other type leave the width bits unchanged.
        /// </summary>
        private static void SetWidthFlags(DataType dataType, object v)
        {
            switch (dataType)
            {
                case DataType.UInt16:
                case DataType.Int16:
                case DataType.Bcd16:
                case DataType.Hex16:
                case DataType.Binary16:
                    ((Var)v)._flag |= (0x01 << 20);
                    break;
                case DataType.Double:
                case DataType.UInt64:
                case DataType.Int64:
                    ((Var)v)._flag |= (0x01 << 29);
                    break;
                case DataType.UInt32:
                case DataType.Int32:
                case DataType.Bcd32:
                case DataType.Hex32:
                case DataType.Binary32:
                    ((Var)v)._flag |= (0x01 << 21);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Sets the type field of a Var with the same codes as CreateVarForDataType. The difference
        /// is that String and Bit pass through without any type bits, and only other unlisted types
        /// throw.
        /// </summary>
        private static void SetTypeFlags(DataType dataType, object v)
        {
            switch (dataType)
            {
                case DataType.UInt16:
                case DataType.UInt32:
                case DataType.Bcd16:
                case DataType.Bcd32:
                case DataType.Hex16:
                case DataType.Hex32:
                case DataType.Binary16:
                case DataType.Binary32:
                case DataType.UInt64:
                    ((Var)v)._flag |= (0x01 << 13);
                    break;
                case DataType.Int16:
                case DataType.Int32:
                case DataType.Int64:
                    ((Var)v)._flag |= (0x01 << 12);
                    break;
                case DataType.Float:
                    ((Var)v)._flag |= (0x03 << 12);
                    break;
                case DataType.Double:
                    ((Var)v)._flag |= (0x01 << 14);
                    break;
                case DataType.String:
                case DataType.Bit:
                    break;
                default:
                    throw new InvalidOperationException("未知的DataType类型" + dataType.ToString());
            }
        }

        /// <summary>
        /// Starts RegPrm._flag at 6, then adds bit 15 for BCD types and a speed code from bit 16
        /// up. CIR devices addressing an Input or Output formula register also get bit 31.
        /// </summary>
        private static void ApplySpeedType(object address, object regPrmObject, object device)
        {
            var handle = (AddressHandle)address;
            var regPrm = (RegPrm)regPrmObject;

            // Assigned, not ORed, so anything set in _flag before this call is discarded.
            regPrm._flag = 6u;

            DataType? dataType = handle.DataType;
            if (dataType == DataType.Bcd16 || dataType == DataType.Bcd32)
            {
                regPrm._flag |= (0x01 << 15);
            }

            // Speed codes from bit 16: Accurate 3, Standard 1, Fast 10. If there is no speed type,
            // or it is unlisted, nothing is added.
            SpeedType? speedType = handle.GetSpeedType();
            if (speedType.HasValue)
            {
                switch (speedType.Value)
                {
                    case SpeedType.Accurate:
                        regPrm._flag |= (0x03 << 16);
                        break;
                    case SpeedType.Standard:
                        regPrm._flag |= (0x01 << 16);
                        break;
                    case SpeedType.Fast:
                        regPrm._flag |= (0x0a << 16);
                        break;
                    default:
                        break;
                }
            }

            // For CIR devices GetFormulaKey().Value is read, so a CIR address with no formula key
            // throws InvalidOperationException here.
            if (((IDevice)device).DeviceType == DeviceType.CIR)
            {
                FormulaRegisterKey formulaKey = handle.GetFormulaKey().Value;
                if (formulaKey.RegisterType == FormulaRegisterType.Input || formulaKey.RegisterType == FormulaRegisterType.Output)
                {
                    Torvoto.BitHelper.SetBitOn(ref regPrm._flag, 31);
                }
            }
        }

        /// <summary>
        /// Sets the server id for Ethernet and S7 devices and the port number by device type. For
        /// device types not listed, _portNo keeps the value it already had.
        /// </summary>
        private static void ApplyPortAndServer(object address, object device, object regPrmObject, object modelHolder)
        {
            var regPrm = (RegPrm)regPrmObject;
            Guid deviceId = ((AddressHandle)address).GetIdentifier();
            DeviceType deviceType = ((IDevice)device).DeviceType;

            // The same object serves as the device service and the IModelHolder that maps a device
            // id to its remote and port ids.
            if (deviceType == DeviceType.Ethernet || deviceType == DeviceType.S7)
            {
                regPrm._serverId = ((IModelHolder)modelHolder).GetRemoteId(deviceId);
            }

            // Local, Ethernet and CIR devices get port 255. Serial and Fieldbus take the port
            // mapped to the device. S7 uses the COM port id of the Ethernet PLC device.
            switch (deviceType)
            {
                case DeviceType.Local:
                case DeviceType.Ethernet:
                case DeviceType.CIR:
                    regPrm._portNo = 255;
                    break;
                case DeviceType.Serial:
                case DeviceType.Fieldbus:
                    regPrm._portNo = ((IModelHolder)modelHolder).GetPortId(deviceId);
                    break;
                case DeviceType.S7:
                    regPrm._portNo = Convert.ToUInt16(((IEthernetPlcDevice)device).ComPortId);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Encodes the register's address width in the low bits of _regType (Bit 0, Byte 2, WORD 4,
        /// DWORD 8) and ORs in one bit for the addressing mode. For example, a WORD register with
        /// Channel addressing gives 4 | 0x10 = 0x14.
        /// </summary>
        private static void ApplyWidthSettings(object address, object regPrmObject, object registerObject)
        {
            var handle = (AddressHandle)address;
            var regPrm = (RegPrm)regPrmObject;
            var register = (IRegister)registerObject;

            int regType;
            // A bit addressed inside a byte needs a register wider than a bit, so a Bit-wide
            // register throws here instead of giving 0.
            if (handle.AddressType == AddressType.Bit && handle.UsesByteReference())
            {
                switch (register.AddressWidth)
                {
                    case AddressWidthType.Bit:
                        throw new InvalidOperationException("无效的位宽：" + register.AddressWidth.ToString());
                    case AddressWidthType.Byte:
                        regType = 2;
                        break;
                    case AddressWidthType.WORD:
                        regType = 4;
                        break;
                    case AddressWidthType.DWORD:
                        regType = 8;
                        break;
                    default:
                        throw new InvalidOperationException("未知的位宽：" + register.AddressWidth.ToString());
                }
            }
            else
            {
                switch (register.AddressWidth)
                {
                    case AddressWidthType.Bit:
                        regType = 0;
                        break;
                    case AddressWidthType.Byte:
                        regType = 2;
                        break;
                    case AddressWidthType.WORD:
                        regType = 4;
                        break;
                    case AddressWidthType.DWORD:
                        regType = 8;
                        break;
                    default:
                        throw new InvalidOperationException("未知的位宽：" + register.AddressWidth.ToString());
                }
            }

            regPrm._regType = Convert.ToByte(regType);

            // Addressing mode bits: Channel 0x10, Module 0x20, Circle 0x40, Rack 0x80, None
            // nothing. An unknown mode throws InvalidOperationException.
            switch (register.MainAddressingMode)
            {
                case AddressingModeType.Module:
                    regPrm._regType |= (0x20);
                    break;
                case AddressingModeType.Circle:
                    regPrm._regType |= (0x40);
                    break;
                case AddressingModeType.None:
                    break;
                case AddressingModeType.Channel:
                    regPrm._regType |= (0x10);
                    break;
                case AddressingModeType.Rack:
                    regPrm._regType |= (0x80);
                    break;
                default:
                    throw new InvalidOperationException("未知的编址方式：" + register.MainAddressingMode.ToString());
            }
        }

        /// <summary>
        /// Sets _regType for a variable-tag address from the register named by the tag's data type.
        /// GCode addresses get a fixed 0x22. If no register matches, _regType is left as it was.
        /// </summary>
        private static void ApplyTagRegister(object address, object regPrmObject, object deviceService)
        {
            var handle = (AddressHandle)address;
            var regPrm = (RegPrm)regPrmObject;

            string tagName = (string)handle.GetLabel();
            // Same GCode test as in BuildRegPrm. It gives 2 | 0x20 = 0x22 and skips the tag lookup
            // entirely.
            if (string.IsNullOrEmpty(tagName) && handle.GetRegisterIdentity().Value.Id == AddressHelper.GCodeValue)
            {
                regPrm._regType = Convert.ToByte(2);
                regPrm._regType |= (0x20);
                return;
            }

            Guid deviceId = handle.GetIdentifier();
            object tagDataObject;
            // Devices on the new tag driver are read through VariableTagManagerV2 and all others
            // through VariableTagManager. BuildRegPrm makes the same choice.
            if (VariableTagManagerV2.Instance.IsNewVariableTagDriver(deviceId))
                tagDataObject = VariableTagManagerV2.Instance.GetVariableTagDataByTagName(deviceId, tagName);
            else
                tagDataObject = VariableTagManager.Instance.GetVariableTagDataByTagName(deviceId, tagName);
            VariableTagItemData tagData = (VariableTagItemData)tagDataObject;

            // Only the text before the first '[' names the register, so a type such as "INT[10]"
            // looks up "INT". A missing tag or type gives null, and then no register matches.
            string tagType = tagData?.DataType?.Split('[')[0];
            IRegister register = AddressHelper.GetRegisters(deviceId, (IReadonlyDeviceService)deviceService)
                .FirstOrDefault(r => r.Name.Equals(tagType, StringComparison.CurrentCultureIgnoreCase));
            // Without a matching register, _regType keeps its earlier value.
            if (register == null)
                return;

            int regType;
            // Unlike ApplyWidthSettings, an unknown width falls back to 2 instead of throwing.
            switch (register.AddressWidth)
            {
                case AddressWidthType.Bit:
                    regType = 0;
                    break;
                case AddressWidthType.Byte:
                    regType = 2;
                    break;
                case AddressWidthType.WORD:
                    regType = 4;
                    break;
                case AddressWidthType.DWORD:
                    regType = 8;
                    break;
                default:
                    regType = 2;
                    break;
            }
            regPrm._regType = Convert.ToByte(regType);

            // Addresses with a tag byte reference keep only the width code and get no
            // addressing-mode bit.
            if (handle.UsesTagByteReference())
                return;

            switch (register.MainAddressingMode)
            {
                case AddressingModeType.Rack:
                    regPrm._regType |= (0x80);
                    break;
                case AddressingModeType.None:
                    break;
                case AddressingModeType.Channel:
                    regPrm._regType |= (0x10);
                    break;
                case AddressingModeType.Circle:
                    regPrm._regType |= (0x40);
                    break;
                case AddressingModeType.Module:
                    regPrm._regType |= (0x20);
                    break;
                default:
                    throw new InvalidOperationException("未知的编址方式：" + register.MainAddressingMode.ToString());
            }
        }

        /// <summary>
        /// CIR devices get their register id from the formula resolver using the address's formula
        /// key. Every other device uses the register identity's Id, which Convert.ToUInt16 rejects
        /// if it is above 65535.
        /// </summary>
        private static ushort GetRegisterId(object address, object formulaResolver, object device)
        {
            var handle = (AddressHandle)address;

            if (((IDevice)device).DeviceType == DeviceType.CIR)
            {
                return ((IFormulaResolver)formulaResolver).GetFormulaRegisterId(handle.GetFormulaKey().Value);
            }

            return Convert.ToUInt16(handle.GetRegisterIdentity().Value.Id);
        }

        /// <summary>
        /// Adds the array-index data for a variable tag: the dimension bits in _flag, the element
        /// index or array size in _addr, a cached name pattern for the indexed position, and for
        /// arrays the size in the high bytes of _subAddr and _subRegId. Any exception is logged and
        /// swallowed, so regPrm keeps whatever had been written before the failure.
        /// </summary>
        private static void ParseTagAddress(object address, object regPrmObject, object variableTagService)
        {
            RegPrm regPrm = (RegPrm)regPrmObject;
            try
            {
                var handle = (AddressHandle)address;
                int dimension = handle.GetOffset();
                // The dimension must fit the 4-bit field written at bit 11 below. Outside 0-15,
                // nothing in regPrm changes.
                if (dimension < 0 || dimension > 15)
                    return;

                int patternDimension = dimension;
                Guid deviceId = handle.GetIdentifier();
                string tagName = (string)handle.GetLabel();
                // The same object is used both as the ControlSource that builds and caches
                // patterns and as the tag service that looks up the tag.
                var controlSource = (ControlSource)variableTagService;

                var tagData = (VariableTagItemData)((IReadonlyVariableTagService)variableTagService).GetVariableTagByName(tagName, deviceId);

                // A locked scalar tag given as a RegisterEntry has its offset raised by one on the
                // handle itself. For example, offset 0 becomes 1, so such a tag never reaches the
                // dimension-0 branches below.
                if (tagData != null && !tagData.IsArray && handle.GetIsLocked())
                {
                    var entry = handle as RegisterEntry;
                    if (entry != null)
                    {
                        entry.SetOffset(entry.GetOffset() + 1);
                    }
                }

                dimension = handle.GetOffset();

                // Bit 10 marks a scalar tag at dimension 0.
                if (dimension == 0 && tagData != null && !tagData.IsArray)
                {
                    Torvoto.BitHelper.SetBitOn(ref regPrm._flag, 10);
                }

                // Locked handles store the dimension in bits 11-14 of _flag.
                if (handle.GetIsLocked())
                {
                    Torvoto.BitHelper.SetBits(ref regPrm._flag, 11, 4, dimension);
                }

                bool supportMultiArray;
                // A missing or unparsable VariableTagSupportMultiArray setting counts as false and
                // takes the else branch.
                if (bool.TryParse(ConfigurationManager.AppSettings["VariableTagSupportMultiArray"], out supportMultiArray) && supportMultiArray)
                {
                    // A whole array at dimension 0 uses its size as the address and skips the
                    // pattern and size steps.
                    if (dimension == 0 && tagData != null && tagData.IsArray)
                    {
                        regPrm._addr = handle.GetSize();
                        return;
                    }

                    if (!handle.GetIsLocked())
                        return;

                    // The pattern is built with the dimension as it was before any increment
                    // above. The callback sets _addr only when the index text parses as an
                    // integer.
                    string pattern = controlSource.GetTagPattern(deviceId, tagName, patternDimension, (indexStr) =>
                    {
                        int index;
                        if (int.TryParse(indexStr, out index))
                        {
                            regPrm._addr = (uint)index;
                        }
                    });

                    if (!string.IsNullOrEmpty(pattern))
                    {
                        controlSource.CacheTagNamesForIndexPosition(pattern, deviceId);
                    }
                }
                else
                {
                    // At dimension 0 nothing is indexed: arrays use their size as the address,
                    // scalars leave _addr alone, and both return here.
                    if (dimension == 0)
                    {
                        if (tagData != null && tagData.IsArray)
                        {
                            regPrm._addr = handle.GetSize();
                        }
                        return;
                    }

                    // Picks the name segment that is dimension places from the end. For
                    // "a[1].b[2].c" at dimension 1, parts[3-1-1] is "b[2]", so _addr becomes 2.
                    // Names with no more segments than the dimension are skipped.
                    string[] parts = tagName.Split('.');
                    if (parts.Length > dimension)
                    {
                        string part = parts[parts.Length - dimension - 1];

                        int index;
                        if (int.TryParse(part.Remove(part.LastIndexOf("]")).Substring(part.LastIndexOf("[") + 1), out index))
                        {
                            regPrm._addr = (uint)index;
                        }

                        // Rebuilds the name with the chosen segment's index replaced by "[\d+]",
                        // giving "a[1].b[\d+].c" in the example above. A segment without brackets
                        // makes Remove throw, and the catch below logs that exception.
                        string[] names = tagName.Split('.');
                        for (int i = 0; i < parts.Length; i++)
                        {
                            names[i] = i == parts.Length - dimension - 1
                                ? parts[parts.Length - dimension - 1].Remove(part.LastIndexOf("[")) + "[\\d+]"
                                : parts[i];
                        }

                        // Escapes the brackets and anchors the whole name, giving
                        // "^a\[1\].b\[\d+\].c$" for the example, and caches the names of this
                        // index position under that pattern.
                        string patternStr = string.Concat("^", string.Join(".", names).Replace("[", "\\[").Replace("]", "\\]"), "$");
                        controlSource.CacheTagNamesForIndexPosition(patternStr, deviceId);
                    }
                }

                // The size bytes are written only for array tags with a nonzero size.
                if (handle.GetSize() == 0u)
                    return;
                if (tagData == null || !tagData.IsArray)
                    return;

                int size = (int)handle.GetSize();
                // Sizes of 256 or more are split: 300 puts 44 in bits 8-15 of _subAddr and 1 in
                // bits 8-15 of _subRegId. Smaller sizes fill only the _subAddr byte.
                if (handle.GetSize() >= 256u)
                {
                    Torvoto.BitHelper.SetBits(ref regPrm._subAddr, 8, 8, size % 256);
                    Torvoto.BitHelper.SetBits(ref regPrm._subRegId, 8, 8, size / 256);
                }
                else
                {
                    Torvoto.BitHelper.SetBits(ref regPrm._subAddr, 8, 8, size);
                }
            }
            catch (Exception ex)
            {
                // Logs the failure with the exception and returns normally, so BuildRegPrm still
                // returns its RegPrm.
                IoC.Resolve<ILoggingService>().Error("编译变量标签索引地址失败。", ex);
            }
        }

        #endregion private method
    }
}
