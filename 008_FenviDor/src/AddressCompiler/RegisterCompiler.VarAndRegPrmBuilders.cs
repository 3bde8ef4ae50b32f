/*
 * Builds two compiled records for HMI addresses. A Var packs an operand count into the low bits of
 * _flag, with data kind and width bits above it, and _val holds the id of each address part. A
 * RegPrm describes the device register: flags, server and port, register type byte, register id,
 * width, address and sub-address. The three Create methods wrap an address in a binding or view
 * model and hand it to BuildVar, which turns each address part into an id through the callback b.
 * BuildRegPrm fills a RegPrm through its helpers in a fixed order. Addresses on variable-tag
 * devices take separate branches throughout. CachedServices is static state shared by every call.
 */
using System;
using System.Configuration;
using System.Linq;

using Torvoto;
using Torvoto.Encoding.Conversion;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Build.Common.Structs;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.HMIWizard.Configurations;
using AddressSettings;
using IAddressInfo = AddressInfos.IAddressInfo;
using AddressViews;
using BuildContexts;
using DeviceHosting;
using DeviceTagAccess;
using FormulaRegistries;
using Hmi.AddressBindings;
using RegisterModels;
using VariableTags;

namespace AddressCompiler
{
    internal static partial class RegisterCompiler
    {
        /// <summary>
        /// Holds the variable tag service as an object, and BuildRegPrm casts it to
        /// IReadonlyVariableTagService. BuildRegPrm fills it from the current project only while it
        /// is null, so a value stored once stays in use by every later call until something clears
        /// it.
        /// </summary>
        public static object CachedServices;

        /// <summary>
        /// Takes the Var that tLFZMMXjVV builds and sets its kind and width bits from c. Unsigned
        /// types get 1&lt;&lt;12, signed, BCD, Hex and Binary types get 1&lt;&lt;13, Float gets
        /// 3&lt;&lt;12 and Double gets 1&lt;&lt;14. Width is bit 20 for 16-bit types, bit 21 for
        /// 32-bit types and bit 29 for 64-bit types. For example, Word becomes UInt16 and gets
        /// 0x1000 | 0x100000. Any type outside these lists, such as String or Bool, throws.
        /// </summary>
        public static Var BuildVarForDataType(this object a, object b, DataType c, object f, object g, object i, object o)
        {
            Var p = tLFZMMXjVV(a, b, f, g, i, o, false);
            // Clears the 4-bit kind field at bit 12 and the 6-bit field at bit 16 before the OR
            // steps, so no flags from the built Var mix in. Bit 29 lies outside both cleared
            // fields.
            BitHelper.SetBits(ref p._flag, 12, 4, 0);
            BitHelper.SetBits(ref p._flag, 16, 6, 0);

            // Normalizing first lets an alias such as Real reach the Float case instead of the
            // throwing default.
            c = ToCompiledType(c);
            switch (c)
            {
                case DataType.UInt16:
                case DataType.UInt32:
                case DataType.UInt64:
                    p._flag |= 1u << 12;
                    break;

                case DataType.Int16:
                case DataType.Int32:
                case DataType.BCD16:
                case DataType.BCD32:
                case DataType.Hex16:
                case DataType.Hex32:
                case DataType.Binary16:
                case DataType.Binary32:
                case DataType.Int64:
                    p._flag |= 1u << 13;
                    break;

                case DataType.Float:
                    // Sets bits 12 and 13 together (0x3000), which keeps Float apart from signed
                    // (0x2000) and unsigned (0x1000).
                    p._flag |= 3u << 12;
                    break;

                case DataType.Double:
                    p._flag |= 1u << 14;
                    break;

                default:
                    throw new InvalidOperationException("未知的DataType类型" + c);
            }

            // This switch has no default because every type that passed the first switch is listed
            // in one of its cases.
            switch (c)
            {
                case DataType.Int16:
                case DataType.UInt16:
                case DataType.BCD16:
                case DataType.Hex16:
                case DataType.Binary16:
                    p._flag |= 1u << 20;
                    break;

                case DataType.Int32:
                case DataType.UInt32:
                case DataType.BCD32:
                case DataType.Hex32:
                case DataType.Binary32:
                case DataType.Float:
                    p._flag |= 1u << 21;
                    break;

                case DataType.Double:
                case DataType.Int64:
                case DataType.UInt64:
                    BitHelper.SetBitOn(ref p._flag, 29);
                    break;
            }
            return p;
        }

        /// <summary>
        /// b must be an IBuildContext. Five of its services are passed with a to BuildAddressValue,
        /// and the result must be a Var or the cast throws.
        /// </summary>
        public static Var BuildVarFromAddress(this object a, object b)
        {
            var services = ((IBuildContext)b).Services;
            object c = BuildAddressValue(a,
                services.RegisterTableService(),
                services.HmiProjectService(),
                services.AddressLabelService(),
                services.DeviceTagLibraryService(),
                services.SessionCache());

            // Only the 4-bit kind field is cleared here; width bits and the operand count stay as
            // BuildAddressValue set them.
            BitHelper.SetBits(ref ((Var)c)._flag, 12, 4, 0);
            return (Var)c;
        }

        /// <summary>
        /// a must implement both IAddress and IWritableAddress, and c must be the device service.
        /// The register is found by p and width t. Its HasSubIndex becomes BuildVar's g, so a
        /// sub-index operand is added only when the register has one. The flag o goes into the
        /// binding's seventh argument.
        /// </summary>
        public static Var CreateVarFromRegId(this object a,
            Func<IAddressInfo, int> b,
            object c,
            object f, object g, object i,
            bool o = false, uint p = 0, AddressWidthType t = AddressWidthType.Word)
        {
            IRegister w = AddressHelper.GetRegisterRegid((IAddress)a, (IReadonlyDeviceService)c, p, t);
            return BuildVar(new AddressBinding((IWritableAddress)a, (IReadonlyDeviceService)c,
                (IReadonlyAddressLabelService)f, (IDeviceTagService)g,
                (IVariableTagService)i, false, o, p, t),
                b, f, i, w.HasSubIndex);
        }

        /// <summary>
        /// Same flow as CreateVarFromRegId, but the register is found without a regid. Here o fills
        /// the binding's sixth argument, with the regid fixed at 0 and the width at Word.
        /// </summary>
        public static Var CreateVarFromAddress(this object a,
            Func<IAddressInfo, int> b,
            object c,
            object f, object g, object i,
            bool o = false)
        {
            IRegister p = AddressHelper.GetRegister((IAddress)a, (IReadonlyDeviceService)c);
            return BuildVar(new AddressBinding((IWritableAddress)a, (IReadonlyDeviceService)c,
                (IReadonlyAddressLabelService)f, (IDeviceTagService)g,
                (IVariableTagService)i, o, false, 0, AddressWidthType.Word),
                b, f, i, p.HasSubIndex);
        }

        /// <summary>
        /// The view model's constructor reports through its out argument whether the new address
        /// has a sub-index, and that value becomes BuildVar's g.
        /// </summary>
        public static Var CreateVarForNewAddress(this object a,
            Func<IAddressInfo, int> b,
            object c,
            object f, object g, object i)
        {
            bool o;
            return BuildVar(new AddressViews.AddressViewModel((INewAddress)a, (IReadonlyDeviceService)c,
                (IReadonlyAddressLabelService)f, (IDeviceTagService)g,
                (IVariableTagService)i, out o, false, default(MultiBitCombineDataType?), default(int?), false),
                b, f, i, o);
        }

        /// <summary>
        /// a must be IAddressSettings. The operand count starts at 2 and gains one each for a bit
        /// address, a multi-bit address, swapping (checked only under multi-bit) and a variable
        /// sub-index when g is true. _val gets count minus one slots. Example: a bit address that
        /// is multi-bit, not swapped and has no sub-index gives count 4, low _flag bits 0x0F04 and
        /// _val = [main, station, index].
        /// </summary>
        public static Var BuildVar(this object a,
            Func<IAddressInfo, int> b,
            object c,
            object f, bool g)
        {
            var settings = (IAddressSettings)a;
            var addressVar = new Var();
            // The starting 2 yields one _val slot, for the base address marked by bits 8 and 9.
            uint nCntVal = 2;

            addressVar._flag |= 1u << 8;
            addressVar._flag |= 1u << 9; // 基础地址

            if (settings.IsBitAddress())
            {
                nCntVal++;
                addressVar._flag |= 1u << 10;
            }
            if (settings.IsMultiBit())
            {
                nCntVal++;
                addressVar._flag |= 1u << 11;

                if (settings.IsSwapped())
                {
                    nCntVal++;
                    addressVar._flag |= 1u << 27;
                }
            }
            if (g && settings.NumberKind() == NumberType.Variable)
            {
                nCntVal++;
                addressVar._flag |= 1u << 28; // 下标地址
            }
            // At most 6, so the count fits in the low bits below bit 8.
            addressVar._flag |= nCntVal;

            // In the non-BCD branch, Bit addresses get fixed bits 13 and 16, and Word addresses
            // take kind and width from DataType. Other address types get neither. For Word,
            // DataType.Value throws if the type is null.
            if (!settings.IsBcd())
            {
                AddressType addressType = settings.AddressType;
                if (addressType == AddressType.Bit)
                {
                    addressVar._flag |= 1u << 13;
                    addressVar._flag |= 1u << 16;
                }
                else if (addressType == AddressType.Word)
                {
                    // Kind is applied before width, so an unsupported type throws before any width
                    // bit is written.
                    ApplyDataKindFlags(settings.DataType.Value, addressVar);
                    ApplyDataWidthFlags(settings.DataType.Value, addressVar);
                }
            }
            else
            {
                // BCD addresses get kind 2 (bit 13) when combined bit by bit, otherwise 1 (bit
                // 12). BitCount is shifted up from bit 16, so a count of 8 sets bit 19.
                MultiBitCombineDataType? combine = settings.MultiBitCombine();
                addressVar._flag |= (uint)((combine == MultiBitCombineDataType.BitCombine ? 2 : 1) << 12);
                addressVar._flag |= (uint)(settings.BitCount().Value << 16);
            }
            // Read-only index and visible priority both go into the field from bit 22. If both
            // conditions hold, the two values are OR-ed together.
            if (settings.IsReadOnly())
            {
                addressVar._flag |= settings.Index() << 22;
            }
            if (settings.IsVisible())
            {
                uint priority = (uint)settings.Priority();
                addressVar._flag |= priority << 22;
            }

            // Slot order: base address, then station for a bit address, then index (and precision
            // when swapped) for multi-bit, with the sub-index last.
            addressVar._val = new uint[(int)nCntVal - 1];
            addressVar._val[0] = Convert.ToUInt32(b(settings.MainView())); // 基础地址
            int j = 0;
            if (settings.IsBitAddress())
            {
                j = 1;
                addressVar._val[j] = Convert.ToUInt32(b(settings.StationView()));
            }
            // k marks the end of the slots used so far. Example without a bit address: j=0 and
            // k=1. Multi-bit makes k=2 and puts the index in _val[1]. Swapped makes k=3, with the
            // index in _val[1] and the precision in _val[2]. A bit address shifts each of these
            // slots up by one.
            int k = j + 1;
            if (settings.IsMultiBit())
            {
                k++;
                if (settings.IsSwapped())
                {
                    k++;
                    addressVar._val[k - 2] = Convert.ToUInt32(b(settings.IndexView()));
                    // Only the first value word of the Var that IntToVar builds from the precision
                    // is stored.
                    addressVar._val[k - 1] = VarFactory.IntToVar(settings.Precision())._val[0];
                }
                else
                {
                    addressVar._val[k - 1] = Convert.ToUInt32(b(settings.IndexView()));
                }
            }
            if (g && settings.NumberKind() == NumberType.Variable)
            {
                // The last slot always matches the extra count added at the sub-index check above.
                addressVar._val[addressVar._val.Length - 1] = Convert.ToUInt32(b(settings.SubIndexView())); // 下标
            }
            return addressVar;
        }

        /// <summary>
        /// The project's other names of the compiled types, paired as 008's VariableConverter
        /// (ConvertNumberModel, ConvertVariableData) pairs them: Word and UShort are UInt16, DWord
        /// UInt32, Real and Single the 32-bit float, LReal Double and LWord UInt64.
        /// </summary>
        internal static DataType ToCompiledType(DataType a)
        {
            // Types not listed pass through unchanged, so calling this on an already compiled type
            // returns that type.
            switch (a)
            {
                case DataType.Word:
                case DataType.UShort:
                    return DataType.UInt16;
                case DataType.DWord:
                    return DataType.UInt32;
                case DataType.Real:
                case DataType.Single:
                    return DataType.Float;
                case DataType.LReal:
                    return DataType.Double;
                case DataType.LWord:
                    return DataType.UInt64;
                default:
                    return a;
            }
        }

        /// <summary>
        /// Uses the same width mapping as BuildVarForDataType. Types outside the lists, such as
        /// String and Bool, add no width bit and raise no error.
        /// </summary>
        private static void ApplyDataWidthFlags(DataType a, object b)
        {
            var v = (Var)b;
            switch (ToCompiledType(a))
            {
                case DataType.Int16:
                case DataType.UInt16:
                case DataType.BCD16:
                case DataType.Hex16:
                case DataType.Binary16:
                    v._flag |= 1u << 20;
                    break;

                case DataType.Int32:
                case DataType.UInt32:
                case DataType.BCD32:
                case DataType.Hex32:
                case DataType.Binary32:
                case DataType.Float:
                    v._flag |= 1u << 21;
                    break;

                case DataType.Double:
                case DataType.Int64:
                case DataType.UInt64:
                    v._flag |= 1u << 29;
                    break;
            }
        }

        /// <summary>
        /// String and Bool pass with no kind bits, and any other unlisted type throws.
        /// </summary>
        private static void ApplyDataKindFlags(DataType a, object b)
        {
            var v = (Var)b;
            switch (ToCompiledType(a))
            {
                case DataType.Float:
                    v._flag |= 3u << 12;
                    break;

                case DataType.Int16:
                case DataType.Int32:
                case DataType.BCD16:
                case DataType.BCD32:
                case DataType.Hex16:
                case DataType.Hex32:
                case DataType.Binary16:
                case DataType.Binary32:
                case DataType.Int64:
                    v._flag |= 1u << 13;
                    break;

                case DataType.Double:
                    v._flag |= 1u << 14;
                    break;

                case DataType.UInt16:
                case DataType.UInt32:
                case DataType.UInt64:
                    v._flag |= 1u << 12;
                    break;

                case DataType.String:
                case DataType.Bool:
                    break;

                default:
                    throw new InvalidOperationException("未知的DataType类型" + a);
            }
        }

        /// <summary>
        /// 获取变量标签解析结果
        /// </summary>
        public static RegPrm BuildRegPrm(this object a, object b, object c, object f, object g, object i, bool o = false)
        {
            // a must be IAddressInfo, b the device service (also used as a model service), c the
            // formula registry, g the device tag service and i the variable tag service. Flags are
            // written first because ApplyRegisterFlags overwrites _flag. The port comes next, then
            // the register type, register id, width, address and sub-address.
            var address = (IAddressInfo)a;
            var deviceService = (IReadonlyDeviceService)b;
            var p = new RegPrm();
            IDevice t = deviceService.Devices.GetValue(address.TargetId());
            IRegister w = AddressHelper.GetRegister(t, address.RegisterRef(), address.FormulaKey());

            // Flags and port are set before the null check below, so an address whose register
            // cannot be found still returns a RegPrm carrying them and _plcNo.
            ApplyRegisterFlags(a, p, t);
            ApplyDeviceRegister(a, t, p, b);
            if (!address.IsBitAddress())
            {
                // Convert.ToByte throws when the bit offset is above 255.
                p._plcNo = Convert.ToByte(address.BitOffset());
            }
            if (w == null)
            {
                return p;
            }

            // With no PLC id, both tag checks are false and the address takes the plain device
            // path.
            int? x = deviceService.GetPLCIdByDeviceId(address.TargetId());
            bool isTagDevice = x.HasValue && ((IReadonlyDeviceTagService)g).IsTagDevice(x.Value);
            bool isVariableTag = x.HasValue && ((IReadonlyVariableTagService)i).IsVariableTagDevice(x.Value);

            // Variable-tag addresses take their register type from the tag's data type. For other
            // addresses it comes from the register's width, except read-only addresses on tag
            // devices, which leave _regType unset here.
            if (isVariableTag)
            {
                ApplyRegisterIdentity(a, p, b);
            }
            else if (!isTagDevice || !address.IsReadOnly())
            {
                ApplyAddressingModeRegister(a, p, w);
            }

            string label = address.Label();

            // On a plain device the id comes from ResolveRegId, and the sub-id is the SubIndex or
            // 65535 when the register has none. A variable-tag address with no label on the G code
            // register uses GCodeValue. Otherwise the word offset is split: 0x12345 gives _regId
            // 0x2345 and _subRegId 1.
            if (!isVariableTag)
            {
                p._regId = ResolveRegId(a, c, t);
                p._subRegId = w.HasSubIndex ? Convert.ToUInt16(address.SubIndex()) : Convert.ToUInt16(65535);
            }
            else if (string.IsNullOrEmpty(label) && address.RegisterRef().Value.Id == AddressHelper.GCodeValue)
            {
                p._regId = (ushort)AddressHelper.GCodeValue;
            }
            else
            {
                uint id = address.WordOffset();
                if (id <= 0xFFFF)
                {
                    p._regId = (ushort)id;
                }
                else
                {
                    p._regId = (ushort)(id & 0xFFFF);
                    p._subRegId = (ushort)(id >> 16);
                }
            }

            if (!isVariableTag)
            {
                p._width = Convert.ToUInt16(address.Length());
            }
            else if (string.IsNullOrEmpty(label) && address.RegisterRef().Value.Id == AddressHelper.GCodeValue)
            {
                // The G code case uses a fixed width of 256 regardless of the address length.
                p._width = Convert.ToUInt16(256);
            }
            else
            {
                object data;
                if (VariableTagManagerV2.Instance.IsNewVariableTagDriver(address.TargetId()))
                {
                    data = VariableTagManagerV2.Instance.GetVariableTagDataByTagName(address.TargetId(), label);
                }
                else
                {
                    data = VariableTagManager.Instance.GetVariableTagDataByTagName(address.TargetId(), label);
                }
                var tagData = (VariableTagItemData)data;

                if (address.IsHidden())
                {
                    p._width = Convert.ToUInt16(address.Length());
                }
                else
                {
                    // by is the number of words in one unit of the tag register: 1 for Bit and
                    // Word, 2 for DWord, 4 for QWord. It stays 1 when tag data, the service or the
                    // register is missing.
                    int by = 1;
                    if (tagData != null)
                    {
                        // The variable tag library service is kept in a static field, which the
                        // build sets at its start and clears at its end (BuildCacheLoader); outside
                        // a build it is looked up from the current project, and it stays null when
                        // no project is open.
                        if (CachedServices == null)
                        {
                            object project = HmiServices.ProjectService.CurrentProject;
                            object services = null;
                            if (project != null)
                            {
                                services = ((IHmiProject)project).Services.VariableTagLibraryService;
                            }
                            CachedServices = services;
                        }
                        if (string.IsNullOrEmpty(tagData.DataType))
                        {
                            // The address's type is written into the tag data object the manager
                            // returned, so that object keeps it after this call.
                            tagData.DataType = address.DataType.ToString();
                        }

                        var tagRegister = CachedServices == null ? null : (IRegister)((IReadonlyVariableTagService)CachedServices)
                            .GetRegisterByVariableTagItemDataType(address.TargetId(), tagData.DataType);
                        if (tagRegister != null)
                        switch (tagRegister.AddressWidth)
                        {
                            case AddressWidthType.Bit:
                                by = 1;
                                break;
                            case AddressWidthType.Word:
                                by = 1;
                                break;
                            case AddressWidthType.DWord:
                                by = 2;
                                break;
                            case AddressWidthType.QWord:
                                by = 4;
                                break;
                        }
                    }

                    // size is the value's length in words, using the register default when the
                    // address has no type. String uses Length, and unlisted types leave size 0,
                    // which gives width 0.
                    int size = 0;
                    switch (ToCompiledType(address.DataType ?? w.DefaultDataType))
                    {
                        case DataType.Int16:
                        case DataType.UInt16:
                        case DataType.BCD16:
                        case DataType.Hex16:
                        case DataType.Binary16:
                        case DataType.Bool:
                            size = 1;
                            break;

                        case DataType.Int32:
                        case DataType.UInt32:
                        case DataType.BCD32:
                        case DataType.Float:
                        case DataType.Hex32:
                        case DataType.Binary32:
                            size = 2;
                            break;

                        case DataType.Double:
                        case DataType.Int64:
                        case DataType.UInt64:
                            size = 4;
                            break;

                        case DataType.String:
                            size = address.Length();
                            break;
                    }
                    // Ceiling division of words by unit size. Double (4) on a DWord register gives
                    // 2; Int32 (2) on a QWord register gives 0 with remainder 2, so 1.
                    p._width = Convert.ToUInt16(size % by == 0 ? size / by : size / by + 1);
                }
            }

            if (!isVariableTag)
            {
                if (w.HasSubAddr)
                {
                    // Packs the device index above SubAddrLen bits of the index. With SubAddrLen
                    // 4, DeviceIndex 3 and Index 5, the result is 3*16+5 = 53.
                    p._addr = Convert.ToUInt32(address.DeviceIndex() * Math.Pow(2d, w.SubAddrLen) + address.Index());
                }
                else
                {
                    p._addr = address.DeviceIndex();
                }
            }

            // Sub-address is the priority for visible addresses and the index for read-only bit
            // addresses. Otherwise it is 255 for variable tags and 65535 for other devices.
            if (address.IsVisible())
            {
                p._subAddr = Convert.ToUInt16(address.Priority());
            }
            else if (address.IsReadOnly() && address.AddressType == AddressType.Bit)
            {
                p._subAddr = Convert.ToUInt16(address.Index());
            }
            else
            {
                p._subAddr = isVariableTag ? (ushort)255 : (ushort)65535;
            }

            if (isVariableTag)
            {
                ApplyRegPrmMetadata(a, p, i);
            }
            else
            {
                // For plain devices the high byte is forced to 255, so priority 3 becomes 0xFF03.
                // Variable tags may instead receive a device index there from ApplyRegPrmMetadata.
                BitHelper.SetBits(ref p._subAddr, 8, 8, 255);
            }
            return p;
        }

        /// <summary>
        /// Resets _flag to 6 (bits 1 and 2), then adds bit 15 for BCD types, a speed pattern in
        /// bits 16 to 19, and bit 31 for recipe system registers. Example: BCD16 at Normal speed on
        /// a non-recipe device gives 6 | 0x8000 | 0x30000 = 0x38006.
        /// </summary>
        private static void ApplyRegisterFlags(object a, object b, object c)
        {
            var address = (IAddressInfo)a;
            var regPrm = (RegPrm)b;

            regPrm._flag = 6u;

            DataType? dataType = address.DataType;
            if (dataType.HasValue && (dataType.Value == DataType.BCD16 || dataType.Value == DataType.BCD32))
            {
                regPrm._flag |= 1u << 15;
            }

            SpeedType? speedType = address.SpeedKind();
            if (speedType.HasValue)
            {
                switch (speedType.Value)
                {
                    case SpeedType.Normal:
                        regPrm._flag |= 3u << 16;
                        break;

                    case SpeedType.Slow:
                        regPrm._flag |= 1u << 16;
                        break;

                    case SpeedType.Fast:
                        // Each speed writes a different pattern in bits 16 to 19; Normal sets
                        // both bits 16 and 17.
                        regPrm._flag |= (1u << 17) | (1u << 19);
                        break;
                }
            }

            if (((IDevice)c).DeviceType == DeviceType.Recipe)
            {
                // FormulaKey().Value throws for a recipe device address that has no formula key.
                FormulaRegisterKey key = address.FormulaKey().Value;
                if (key.RegisterType == FormulaRegisterType.System || key.RegisterType == FormulaRegisterType.AdditionalSystem)
                {
                    BitHelper.SetBitOn(ref regPrm._flag, 31); // 只读
                }
            }
        }

        /// <summary>
        /// f is cast to IDeviceModelService for the server and port lookups. Ethernet HMI devices
        /// get both a server id and port 255. Ethernet PLCs get a server id and their device's
        /// ComPortId. Device types not named here leave _portNo unset.
        /// </summary>
        private static void ApplyDeviceRegister(object a, object b, object c, object f)
        {
            var address = (IAddressInfo)a;
            var regPrm = (RegPrm)c;
            DeviceType g = ((IDevice)b).DeviceType;

            if (g == DeviceType.EthernetHMI || g == DeviceType.EthernetPLC)
            {
                regPrm._serverId = ((IDeviceModelService)f).GetRemoteId(address.TargetId());
            }

            if (g == DeviceType.Local || g == DeviceType.Recipe || g == DeviceType.EthernetHMI)
            {
                regPrm._portNo = 255;
            }
            else if (g == DeviceType.COM || g == DeviceType.InternetPLC)
            {
                regPrm._portNo = ((IDeviceModelService)f).GetPortId(address.TargetId());
            }
            else if (g == DeviceType.EthernetPLC)
            {
                var i = (IEthernetPlcDevice)b;
                regPrm._portNo = Convert.ToUInt16(i.ComPortId);
            }
        }

        /// <summary>
        /// The low bits of _regType hold the register width in bytes (0, 2, 4 or 8), and the high
        /// bits the addressing mode (0x10 byte, 0x20 word, 0x40 DWord, 0x80 QWord). A DWord
        /// register addressed by words gives 4 | 0x20 = 0x24.
        /// </summary>
        private static void ApplyAddressingModeRegister(object a, object b, object c)
        {
            var address = (IAddressInfo)a;
            var regPrm = (RegPrm)b;
            var register = (IRegister)c;
            int size;
            AddressWidthType width = register.AddressWidth;

            // Read-only bit addresses need a register at least one word wide, so a Bit-width
            // register throws here instead of giving size 0.
            if (address.AddressType == AddressType.Bit && address.IsReadOnly())
            {
                switch (width)
                {
                    case AddressWidthType.Word:
                        size = 2;
                        break;

                    case AddressWidthType.DWord:
                        size = 4;
                        break;

                    case AddressWidthType.QWord:
                        size = 8;
                        break;

                    case AddressWidthType.Bit:
                        throw new InvalidOperationException("无效的位宽：" + width);

                    default:
                        throw new InvalidOperationException("未知的位宽：" + width);
                }
            }
            else
            {
                switch (width)
                {
                    case AddressWidthType.Bit:
                        size = 0;
                        break;

                    case AddressWidthType.Word:
                        size = 2;
                        break;

                    case AddressWidthType.DWord:
                        size = 4;
                        break;

                    case AddressWidthType.QWord:
                        size = 8;
                        break;

                    default:
                        throw new InvalidOperationException("未知的位宽：" + width);
                }
            }

            regPrm._regType = Convert.ToByte(size);

            switch (register.MainAddressingMode)
            {
                case AddressingModeType.Bit:
                    break;

                case AddressingModeType.Byte:
                    regPrm._regType = (byte)(regPrm._regType | 0x10);
                    break;

                case AddressingModeType.Word:
                    regPrm._regType = (byte)(regPrm._regType | 0x20);
                    break;

                case AddressingModeType.DWord:
                    regPrm._regType = (byte)(regPrm._regType | 0x40);
                    break;

                case AddressingModeType.QWord:
                    regPrm._regType = (byte)(regPrm._regType | 0x80);
                    break;

                default:
                    throw new InvalidOperationException("未知的编址方式：" + register.MainAddressingMode);
            }
        }

        /// <summary>
        /// For a variable tag, finds the device register whose name equals the tag's data type
        /// before any '['. The register type is then built from it as in
        /// ApplyAddressingModeRegister, except that unknown widths default to 2 and visible
        /// addresses get no mode bits.
        /// </summary>
        private static void ApplyRegisterIdentity(object a, object b, object c)
        {
            var address = (IAddressInfo)a;
            var regPrm = (RegPrm)b;
            var filter = new RegisterNameFilter();

            if (string.IsNullOrEmpty(address.Label()) && address.RegisterRef().Value.Id == AddressHelper.GCodeValue)
            {
                // The G code case writes a fixed type of 2 | 0x20 = 0x22 without looking up any
                // tag.
                regPrm._regType = Convert.ToByte(2);
                regPrm._regType = (byte)(regPrm._regType | 0x20);
                return;
            }

            ((IDeviceModelService)c).GetPortId(address.TargetId());

            object data;
            if (VariableTagManagerV2.Instance.IsNewVariableTagDriver(address.TargetId()))
            {
                data = VariableTagManagerV2.Instance.GetVariableTagDataByTagName(address.TargetId(), address.Label());
            }
            else
            {
                data = VariableTagManager.Instance.GetVariableTagDataByTagName(address.TargetId(), address.Label());
            }
            var tagData = (VariableTagItemData)data;

            // Only the part before the first '[' is kept, so an array type such as "INT[10]"
            // matches a register named "INT". Missing tag data leaves tagType null.
            filter.tagType = tagData == null || tagData.DataType == null
                ? null
                : tagData.DataType.Split(new char[] { '[' })[0];

            IRegister register = AddressHelper.GetRegisters(address.TargetId(), (IReadonlyDeviceService)c)
                .FirstOrDefault(filter.MatchesName);
            // With no matching register, _regType keeps whatever value it had before this call.
            if (register == null)
            {
                return;
            }

            int size;
            switch (register.AddressWidth)
            {
                case AddressWidthType.Bit:
                    size = 0;
                    break;

                case AddressWidthType.Word:
                    size = 2;
                    break;

                case AddressWidthType.DWord:
                    size = 4;
                    break;

                case AddressWidthType.QWord:
                    size = 8;
                    break;

                default:
                    size = 2;
                    break;
            }
            regPrm._regType = Convert.ToByte(size);

            if (address.IsVisible())
            {
                return;
            }

            switch (register.MainAddressingMode)
            {
                case AddressingModeType.Bit:
                    break;

                case AddressingModeType.Byte:
                    regPrm._regType = (byte)(regPrm._regType | 0x10);
                    break;

                case AddressingModeType.Word:
                    regPrm._regType = (byte)(regPrm._regType | 0x20);
                    break;

                case AddressingModeType.DWord:
                    regPrm._regType = (byte)(regPrm._regType | 0x40);
                    break;

                case AddressingModeType.QWord:
                    regPrm._regType = (byte)(regPrm._regType | 0x80);
                    break;

                default:
                    throw new InvalidOperationException("未知的编址方式：" + register.MainAddressingMode);
            }
        }

        /// <summary>
        /// Recipe devices map the formula key through the registry, and other devices use the
        /// register reference id. Convert.ToUInt16 throws for ids above 65535.
        /// </summary>
        private static ushort ResolveRegId(object a, object b, object c)
        {
            var address = (IAddressInfo)a;
            if (((IDevice)c).DeviceType == DeviceType.Recipe)
            {
                return ((IFormulaRegistry)b).GetFormulaRegisterId(address.FormulaKey().Value);
            }
            return Convert.ToUInt16(address.RegisterRef().Value.Id);
        }

        /// <summary>
        /// Length is treated as an index depth from 0 to 15; anything outside that range returns
        /// with no change. Any exception is logged and swallowed, so the RegPrm keeps whatever
        /// fields were already set.
        /// </summary>
        private static void ApplyRegPrmMetadata(object a, object b, object c)
        {
            var address = (IAddressInfo)a;
            var regPrm = (RegPrm)b;
            var binder = new ArrayIndexBinder();
            binder.regPrm = regPrm;

            try
            {
                int length = address.Length();
                if (length < 0 || length > 15)
                {
                    return;
                }

                var tagData = ((IReadonlyVariableTagService)c)
                    .GetVariableTagByName(address.Label(), address.TargetId());

                if (tagData != null && !tagData.IsArray && address.IsSigned())
                {
                    var descriptor = a as RegisterDescriptor;
                    if (descriptor != null)
                    {
                        // The descriptor's length grows by one for scalar signed tags, while the
                        // local length keeps the value read earlier.
                        descriptor.SetLength(descriptor.Length() + 1);
                    }
                }

                if (address.Length() == 0 && tagData != null && !tagData.IsArray)
                {
                    BitHelper.SetBitOn(ref regPrm._flag, 10);
                }
                if (address.IsSigned())
                {
                    // The 4-bit field at bit 11 holds the depth, which the 0 to 15 range check
                    // keeps within four bits.
                    BitHelper.SetBits(ref regPrm._flag, 11, 4, address.Length());
                }

                bool multiArray;
                // The setting selects the service-based pattern path; a missing or unparsable
                // value falls back to parsing the label here.
                if (bool.TryParse(ConfigurationManager.AppSettings["VariableTagSupportMultiArray"], out multiArray) && multiArray)
                {
                    if (address.Length() == 0 && tagData != null && tagData.IsArray)
                    {
                        regPrm._addr = address.DeviceIndex();
                        return;
                    }
                    if (!address.IsSigned())
                    {
                        return;
                    }

                    // The service calls binder.BindIndex with the index text, and the binder
                    // writes any integer it parses into _addr.
                    string tagPattern = ((IVariableTagService)c).GetTagPattern(address.TargetId(), address.Label(), length, binder.BindIndex);
                    if (!string.IsNullOrEmpty(tagPattern))
                    {
                        ((IVariableTagService)c).CacheTagNamesForIndexPosition(tagPattern, address.TargetId());
                    }
                }
                else
                {
                    if (address.Length() == 0)
                    {
                        if (tagData != null && tagData.IsArray)
                        {
                            regPrm._addr = address.DeviceIndex();
                        }
                        return;
                    }

                    // The dot-separated part at position parts.Length - Length - 1 carries the
                    // array index. For label "A[3].B.C" with Length 2, position is 0 and _addr
                    // becomes 3. The cached pattern is ^A\[\d+\].B.C$, where the dots stay
                    // unescaped. A part with no ']' throws and lands in the catch below.
                    string[] parts = address.Label().Split(new char[] { '.' });
                    if (parts.Length > address.Length())
                    {
                        int position = parts.Length - address.Length() - 1;
                        string indexPart = parts[position];

                        int index = 0;
                        if (int.TryParse(indexPart.Remove(indexPart.LastIndexOf("]")).Substring(indexPart.LastIndexOf("[") + 1), out index))
                        {
                            regPrm._addr = (uint)index;
                        }

                        // 下标位置替换为数字匹配，生成标签名正则
                        string[] patternParts = address.Label().Split(new char[] { '.' });
                        for (int k = 0; k < parts.Length; k++)
                        {
                            patternParts[k] = k == position
                                ? parts[position].Remove(indexPart.LastIndexOf("[")) + "[\\d+]"
                                : parts[k];
                        }
                        string pattern = "^" + string.Join(".", patternParts).Replace("[", "\\[").Replace("]", "\\]") + "$";
                        ((IVariableTagService)c).CacheTagNamesForIndexPosition(pattern, address.TargetId());
                    }
                }

                // The device index of an array tag is written only when it is nonzero. Below 256
                // it goes into the high byte of _subAddr. Otherwise 300, for example, puts 44 in
                // that byte and 1 in the high byte of _subRegId.
                if (address.DeviceIndex() == 0 || tagData == null || !tagData.IsArray)
                {
                    return;
                }

                int deviceIndex = (int)address.DeviceIndex();
                if (address.DeviceIndex() >= 256)
                {
                    BitHelper.SetBits(ref regPrm._subAddr, 8, 8, deviceIndex % 256);
                    BitHelper.SetBits(ref regPrm._subRegId, 8, 8, deviceIndex / 256);
                }
                else
                {
                    BitHelper.SetBits(ref regPrm._subAddr, 8, 8, deviceIndex);
                }
            }
            catch (Exception ex)
            {
                IoC.Resolve<ILoggingService>().Error("编译变量标签索引地址失败。", ex);
            }
        }

        /// <summary>
        /// Predicate for FirstOrDefault. It compares register names case-insensitively under the
        /// current culture, and a null tagType matches no register.
        /// </summary>
        private sealed class RegisterNameFilter
        {
            public string tagType;

            internal bool MatchesName(IRegister x)
            {
                return x.Name.Equals(tagType, StringComparison.CurrentCultureIgnoreCase);
            }
        }

        /// <summary>
        /// Callback target for GetTagPattern that holds the RegPrm being built. A non-numeric index
        /// string leaves _addr as it was.
        /// </summary>
        private sealed class ArrayIndexBinder
        {
            public RegPrm regPrm;

            internal void BindIndex(string indexStr)
            {
                int addr;
                if (int.TryParse(indexStr, out addr))
                {
                    regPrm._addr = (uint)addr;
                }
            }
        }
    }
}
