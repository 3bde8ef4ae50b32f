using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;

namespace FenviDor.Hmi.Address
{
    /// <summary>
    /// Address rules shared by the search, replace and build code: the combined register id of an
    /// address (width in the upper 16 bits, register id in the lower 16, as RegisterIdentity), the
    /// register an address names on its device, and the sub-address range of a register.
    /// </summary>
    public static class AddressHelper
    {
        public static uint GetRealRegisterId(uint combinedRegisterId)
        {
            return RegisterIdentity.FromCombinedRegisterId(combinedRegisterId).Id;
        }

        public static AddressWidthType GetAddressWidthType(uint combinedRegisterId)
        {
            return RegisterIdentity.FromCombinedRegisterId(combinedRegisterId).AddressWidthType;
        }

        public static uint CombineRegisterId(uint registerId, AddressWidthType addressWidthType)
        {
            return ((uint)addressWidthType << 16) | (registerId & 0xFFFF);
        }

        /// <summary>
        /// Compares two (main, sub) address pairs: the main address first, the sub address only
        /// when the main addresses are equal.
        /// </summary>
        public static bool GreaterThanOrEqual(uint mainAddress, uint subAddress, uint otherMainAddress, uint otherSubAddress)
        {
            return mainAddress > otherMainAddress || (mainAddress == otherMainAddress && subAddress >= otherSubAddress);
        }

        /// <summary>
        /// The highest sub address of a bit address: the last bit of the register's width when a
        /// word register is used as bits, else the last of the 2^subAddressLength positions of the
        /// register's own sub address. Word addresses have no sub address (0).
        /// </summary>
        public static uint GetMaxSubAddress(AddressType addressType, bool useWordRegisterAsBit, AddressWidthType addressWidth, uint subAddressLength)
        {
            if (addressType != AddressType.Bit)
            {
                return 0;
            }

            if (useWordRegisterAsBit)
            {
                switch (addressWidth)
                {
                    case AddressWidthType.Word:
                        return 15;
                    case AddressWidthType.DWord:
                        return 31;
                    case AddressWidthType.QWord:
                        return 63;
                    default:
                        return 0;
                }
            }

            return subAddressLength == 0 ? 0 : (uint)((1UL << (int)subAddressLength) - 1);
        }

        /// <summary>
        /// The register of a device: a recipe device's formula register by its key, any other
        /// device's register by id and width, from the device's configuration.
        /// </summary>
        public static IRegister GetRegister(IDevice device, RegisterIdentity? registerId, FormulaRegisterKey? formulaRegisterId)
        {
            if (device == null)
            {
                throw new ArgumentNullException("device");
            }

            var register = TryGetRegister(device, registerId, formulaRegisterId);
            if (register == null)
            {
                throw new InvalidOperationException("The register is not found on the device.");
            }

            return register;
        }

        public static IRegister TryGetRegister(IDevice device, RegisterIdentity? registerId, FormulaRegisterKey? formulaRegisterId)
        {
            var registers = device.TryGetConfiguration() as IHasRegisters;
            if (registers == null)
            {
                return null;
            }

            if (device.DeviceType == DeviceType.Recipe)
            {
                return formulaRegisterId.HasValue
                    ? registers.Registers.OfType<IFormulaRegister>().FirstOrDefault(r => r.Key.Equals(formulaRegisterId.Value))
                    : null;
            }

            // The device configuration matches the real id; an address may store it combined with its width.
            return registerId.HasValue ? registers.GetRegister(GetRealRegisterId(registerId.Value.Id), registerId.Value.AddressWidthType) : null;
        }

        /// <summary>
        /// The register an address names, on the address's device; null when the device or the
        /// register is not there.
        /// </summary>
        public static IRegister TryGetRegister(IAddress address, IReadonlyDeviceService deviceService)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }

            var device = TryGetDevice(address.DeviceId, deviceService);
            if (device == null)
            {
                return null;
            }

            var registerId = RegisterIdentityOf(address);
            var register = TryGetRegister(device, registerId, address.FormulaRegisterId);
            var registers = device.TryGetConfiguration() as IHasRegisters;
            if (register == null && IsBuildGode && registers != null)
            {
                register = registers.Registers.FirstOrDefault(r => r.RegisterId == registerId.Id);
            }

            return register;
        }

        /// <summary>
        /// The register and width an address names: a new-form address's own, else those of its
        /// combined register id.
        /// </summary>
        private static RegisterIdentity RegisterIdentityOf(IAddress address)
        {
            var adapter = address as Models.Address.NewAddressToWriteableAddressAdapter;
            return adapter?.NewAddress.Raw?.RegisterId ?? RegisterIdentity.FromCombinedRegisterId(address.RegisterId);
        }

        /// <summary>
        /// The register an address's raw part names, on its device; null when it names no device,
        /// or the device or the register is not there.
        /// </summary>
        public static IRegister TryGetRegister(IAddressRawData raw, IReadonlyDeviceService deviceService)
        {
            if (raw == null)
            {
                throw new ArgumentNullException("raw");
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }

            var device = raw.DeviceId.HasValue ? TryGetDevice(raw.DeviceId.Value, deviceService) : null;
            return device == null ? null : TryGetRegister(device, raw.RegisterId, raw.FormulaRegisterId);
        }

        public static IRegister GetRegister(IAddress address, IReadonlyDeviceService deviceService)
        {
            var register = TryGetRegister(address, deviceService);
            if (register == null)
            {
                throw new InvalidOperationException("The register of the address is not found.");
            }

            return register;
        }

        /// <summary>
        /// An address value as the register writes it: octal, decimal or upper-case hexadecimal.
        /// </summary>
        public static string GetAddressHexValue(this uint value, HexType hexType)
        {
            switch (hexType)
            {
                case HexType.Oct:
                    return Convert.ToString(value, 8);
                case HexType.Hex:
                    return value.ToString("X");
                default:
                    return value.ToString();
            }
        }

        /// <summary>
        /// The build's cache: set by the build at its start (the project being built and its tag
        /// services) and cleared at its end. While a project is set, the devices looked up by
        /// TryGetRegister are kept in deviceListCache.
        /// </summary>
        public static IHmiProject currentProjectObj;
        public static IDeviceTagLibraryService deviceTagLibraryServiceObj;
        public static IVariableTagLibraryService variableTagLibraryServiceObj;
        public static readonly Dictionary<Guid, IDevice> deviceListCache = new Dictionary<Guid, IDevice>();

        /// <summary>
        /// The register id of a device's G-code path register (the PLC configuration's GcodePath),
        /// and whether the G-code path address is being built: its register id then carries no
        /// width, and the register is found by id alone.
        /// </summary>
        public static uint GCodeValue;
        public static bool IsBuildGode;

        /// <summary>
        /// The main-address range of the search running in the search pad.
        /// </summary>
        public static SearchRangeModel _searchRangeModel = new SearchRangeModel();

        /// <summary>
        /// The ids of the open project's variable-tag devices (DeviceService.VariableTagDevices), which
        /// the G-code editor's and the web camera's addresses leave out: those devices hold named tags,
        /// not registers, and the MQTT monitor points refuse them the same way. Empty when no project
        /// is open.
        /// </summary>
        public static List<Guid> NeedIgnoredDevice()
        {
            var project = HmiServices.ProjectService.CurrentProject;
            var devices = project == null ? null : project.Services.DeviceService.VariableTagDevices;
            return devices == null ? new List<Guid>() : devices.Select(device => device.Id).ToList();
        }

        private static IDevice TryGetDevice(Guid deviceId, IReadonlyDeviceService deviceService)
        {
            if (currentProjectObj == null)
            {
                return deviceService.Devices.TryGetValue(deviceId);
            }

            lock (deviceListCache)
            {
                IDevice device;
                if (!deviceListCache.TryGetValue(deviceId, out device))
                {
                    device = deviceService.Devices.TryGetValue(deviceId);
                    if (device != null)
                    {
                        deviceListCache[deviceId] = device;
                    }
                }

                return device;
            }
        }

        /// <summary>
        /// The registers of a device; none when the device is not there or has no registers.
        /// </summary>
        public static IEnumerable<IRegister> GetRegisters(Guid deviceId, IReadonlyDeviceService deviceService)
        {
            var device = TryGetDevice(deviceId, deviceService);
            var registers = device == null ? null : device.TryGetConfiguration() as IHasRegisters;
            return registers == null ? Enumerable.Empty<IRegister>() : registers.Registers;
        }

        public static IRegister GetRegister(Guid deviceId, RegisterIdentity? registerId, FormulaRegisterKey? formulaRegisterId, IReadonlyDeviceService deviceService)
        {
            var device = TryGetDevice(deviceId, deviceService);
            if (device == null)
            {
                throw new InvalidOperationException("The device is not found.");
            }

            return GetRegister(device, registerId, formulaRegisterId);
        }

        /// <summary>
        /// The register of the given id and width on the address's device.
        /// </summary>
        public static IRegister GetRegisterRegid(IAddress address, IReadonlyDeviceService deviceService, uint registerId, AddressWidthType addressWidthType)
        {
            return GetRegister(address.DeviceId, new RegisterIdentity(registerId, addressWidthType), address.FormulaRegisterId, deviceService);
        }

        /// <summary>
        /// The registers an address takes up: its words (bits, for a bit address; at least one)
        /// on a register of the given width, counted whole; a bit register, or a word register
        /// used as bits, takes one register a bit or word.
        /// </summary>
        public static int GetRegisterCount(IAddress address, AddressWidthType addressWidthType)
        {
            var count = address.AddressType == AddressType.Bit ? address.BitCount : address.WordCount;
            if (count <= 0)
            {
                count = 1;
            }

            if (addressWidthType == AddressWidthType.Bit || address.UseByteReference)
            {
                return count;
            }

            var wordCount = addressWidthType.GetWordCount();
            return (count + wordCount - 1) / wordCount;
        }

        /// <summary>
        /// The registers a value of the data type takes up: one for a bit address, else the data
        /// type's words over the register's, at least one.
        /// </summary>
        public static int GetRegisterCount(AddressType addressType, AddressWidthType addressWidthType, DataType? dataType)
        {
            if (addressType == AddressType.Bit || dataType == null)
            {
                return 1;
            }

            var registerWords = addressWidthType.GetWordCount();
            var dataWords = dataType.Value.GetWordCount();
            return dataWords >= registerWords ? dataWords / registerWords : 1;
        }

        /// <summary>
        /// The registers that bitCount combined bits take up from the bit subAddress of the first
        /// one: one a bit on bit registers, else as many registers of the width as the bits reach.
        /// </summary>
        public static int GetCombinedRegisterCount(bool useBitReference, int bitCount, AddressWidthType addressWidthType, uint subAddress)
        {
            if (addressWidthType == AddressWidthType.Bit)
            {
                return bitCount;
            }

            var bits = addressWidthType.GetWordCount() * 16;
            var firstBit = useBitReference ? (int)subAddress : 0;
            return (firstBit + bitCount + bits - 1) / bits;
        }

        /// <summary>
        /// The address units that occupiedWordCount words take up on a register of the addressing
        /// mode: 16 a word for bit addressing, 2 for byte, 1 for word; DWord and QWord registers
        /// hold 2 and 4 words each (rounded up).
        /// </summary>
        public static uint GetNextAddressOffsetByOccupiedWordCount(AddressingModeType addressingMode, uint occupiedWordCount)
        {
            switch (addressingMode)
            {
                case AddressingModeType.Bit:
                    return occupiedWordCount * 16;
                case AddressingModeType.Byte:
                    return occupiedWordCount * 2;
                case AddressingModeType.DWord:
                    return (occupiedWordCount + 1) / 2;
                case AddressingModeType.QWord:
                    return (occupiedWordCount + 3) / 4;
                default:
                    return occupiedWordCount;
            }
        }

        /// <summary>
        /// Whether an address on the register has a sub address: a bit of a word register used
        /// as bits, or a register with its own sub address.
        /// </summary>
        public static bool HasSubAddress(IRegister register, AddressType addressType, bool useByteReference)
        {
            return (addressType == AddressType.Bit && useByteReference) || register.HasSubAddr;
        }

        /// <summary>
        /// Whether addresses on a device of the type carry a station number: those of a PLC.
        /// </summary>
        public static bool HasStation(DeviceType deviceType)
        {
            return deviceType == DeviceType.COM || deviceType == DeviceType.EthernetPLC || deviceType == DeviceType.InternetPLC;
        }

        /// <summary>
        /// The input mask of an address whose largest value is maximum: one letter a digit of it
        /// in its base (D decimal, O octal, H hexadecimal), e.g. "DDDD" for 9999.
        /// </summary>
        public static string GetAddressFormat(uint maximum, HexType hexType)
        {
            var letter = hexType == HexType.Oct ? 'O' : hexType == HexType.Hex ? 'H' : 'D';
            return new string(letter, GetAddressHexValue(maximum, hexType).Length);
        }

        /// <summary>
        /// The abbreviation of a new-style address, as the address editor shows it: the label's
        /// name for a label address, PLC name and tag for a tag address, else the register's name,
        /// its sub index, the main address (plus offset) and the sub address in the register's
        /// bases, and the index address in brackets. "??" when the label, device or register is
        /// not there. A recipe address shows its recipe address text.
        /// </summary>
        public static string GetAbbreviation(this INewAddress address, IReadonlyDeviceService deviceService, IReadonlyAddressLabelService addressLabelService,
            uint offset = 0, bool isFormula = false, string recipeAddress = "")
        {
            if (isFormula && !string.IsNullOrEmpty(recipeAddress))
            {
                return recipeAddress;
            }

            if (address.IsLabelAddress)
            {
                return GetLabelAbbreviation(address.AddressLabelId ?? Guid.Empty, addressLabelService);
            }

            var raw = address.Raw;
            if (raw == null || raw.DeviceId == null)
            {
                return Unresolved;
            }

            var index = address.UseIndex && address.IndexAddress != null
                ? GetAbbreviation(address.IndexAddress, deviceService, addressLabelService)
                : null;
            var subIndex = raw.NewSubAddressIndexType == NumberType.Variable && raw.NewSubAddressIndex != null
                ? GetAbbreviation(raw.NewSubAddressIndex, deviceService, addressLabelService)
                : null;
            return GetRegisterAbbreviation(deviceService, raw.DeviceId.Value, raw.RegisterId, raw.FormulaRegisterId, raw.TagName,
                address.AddressType, raw.UseWordRegisterAsBit, raw.MainAddress + offset, raw.SubAddress, raw.SubAddressIndex, subIndex,
                index, address.UseOffset, address.Offset);
        }

        /// <summary>
        /// The abbreviation of an address, by the same rule as the new-style one.
        /// </summary>
        public static string GetAbbreviation(IAddress address, IReadonlyDeviceService deviceService, IReadonlyAddressLabelService addressLabelService)
        {
            if (address.IsLabelAddress)
            {
                return GetLabelAbbreviation(address.AddressLabelId, addressLabelService);
            }

            var index = address.UseAddressReference && address.AddressReference != null
                ? GetAbbreviation(address.AddressReference, deviceService, addressLabelService)
                : null;
            var subIndex = address.NewSubAddressIndexType == NumberType.Variable && address.NewSubAddressIndex != null
                ? GetAbbreviation(address.NewSubAddressIndex, deviceService, addressLabelService)
                : null;
            return GetRegisterAbbreviation(deviceService, address.DeviceId, RegisterIdentityOf(address),
                address.FormulaRegisterId, address.TagName, address.AddressType, address.UseByteReference, address.MainAddress,
                address.SubAddress, address.SubAddressIndex, subIndex, index, address.UseOffset, address.Offset);
        }

        private const string Unresolved = "??";

        private static string GetLabelAbbreviation(Guid labelId, IReadonlyAddressLabelService addressLabelService)
        {
            var label = addressLabelService == null ? null : addressLabelService.Labels.TryGetValue(labelId);
            return label == null ? Unresolved : label.Name;
        }

        private static string GetRegisterAbbreviation(IReadonlyDeviceService deviceService, Guid deviceId, RegisterIdentity? registerId,
            FormulaRegisterKey? formulaRegisterId, string tagName, AddressType addressType, bool useWordRegisterAsBit, uint mainAddress,
            uint subAddress, uint subAddressIndex, string subAddressIndexAbbreviation, string indexAbbreviation, bool useOffset, int offset)
        {
            var device = TryGetDevice(deviceId, deviceService);
            if (device == null)
            {
                return Unresolved;
            }

            if (device.DeviceType != DeviceType.Recipe && !string.IsNullOrEmpty(tagName) && deviceService.IsVariableTagDevice(deviceId))
            {
                var configuration = device.TryGetConfiguration();
                return (configuration == null ? string.Empty : configuration.Name + ".") + tagName;
            }

            var register = TryGetRegister(device, registerId, formulaRegisterId);
            if (register == null)
            {
                return Unresolved;
            }

            var bitOfWord = addressType == AddressType.Bit && useWordRegisterAsBit;
            var sb = new StringBuilder(register.Name);
            sb.Append(bitOfWord ? ".B" : string.Empty);
            if (register.HasSubIndex)
            {
                sb.Append(subAddressIndexAbbreviation == null
                    ? GetAddressHexValue(subAddressIndex, register.SubIndexType)
                    : "_" + subAddressIndexAbbreviation);
                sb.Append(":");
            }

            var indexed = !string.IsNullOrEmpty(indexAbbreviation);
            sb.Append(indexed ? "(" : string.Empty);
            sb.Append(GetAddressHexValue(mainAddress, register.MainType));
            if (bitOfWord || register.HasSubAddr)
            {
                sb.Append(".").Append(GetAddressHexValue(subAddress, register.SubType));
            }

            if (indexed)
            {
                sb.Append("+").Append(indexAbbreviation);
                sb.Append(useOffset ? "+" + offset : string.Empty);
                sb.Append(")");
            }

            return sb.ToString();
        }
    }
}
