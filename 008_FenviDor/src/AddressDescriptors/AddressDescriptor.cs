/*
 * Answers questions about one address (device, register, station, main and sub address, register
 * count). For a label address, most answers come from the label's address, which the constructor
 * looks up once. Otherwise they come from the address's raw data. When the device's PLC id is
 * marked as a tag device by the tag service, the register, station and main address are found by
 * matching the raw tag name against that device's tag items. The constructor must set the label
 * fields before calling DeviceId, RegisterIdentity and FormulaRegisterKey, because those calls
 * read them to find the register used for the default register count.
 */
using System;
using System.Linq;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;

namespace AddressDescriptors
{
    internal class AddressDescriptor : IAddressDescriptor
    {
        private readonly object _address;
        private readonly bool _isLabelAddress;
        /// <summary>
        /// Set only when _isLabelAddress is true and null otherwise, so every read of it sits
        /// behind an _isLabelAddress check.
        /// </summary>
        private readonly object _labelAddress;
        private readonly object _deviceService;
        private readonly object _addressLabelService;
        private readonly object _tagService;
        /// <summary>
        /// When false, ResolvedMainAddress returns the stored main address and skips the register
        /// offset calculation.
        /// </summary>
        private readonly bool _useTagValue;
        /// <summary>
        /// Either the count passed to the constructor or the count derived from the register width
        /// and data type; fixed for the object's lifetime.
        /// </summary>
        private readonly int _registerCount;

        public AddressType AddressType()
        {
            return ((INewAddress)_address).AddressType;
        }

        public Guid DeviceId()
        {
            if (_isLabelAddress)
            {
                return ((IAddress)_labelAddress).DeviceId;
            }
            return ((IAddressRawData)((INewAddress)_address).Raw).DeviceId.Value;
        }

        /// <summary>
        /// Tries each source in turn: the label's combined register id, then the tag device's
        /// register id for the tag name, then the raw register id, and otherwise null.
        /// </summary>
        public RegisterIdentity? RegisterIdentity()
        {
            if (_isLabelAddress)
            {
                return new RegisterIdentity?(FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(((IAddress)_labelAddress).RegisterId));
            }
            // A null PLC id skips the tag lookup, because the && check short-circuits before
            // IsTagDevice is called.
            int? val = ((IReadonlyDeviceService)_deviceService).GetPLCIdByDeviceId(((INewAddress)_address).Raw.DeviceId.Value);
            if (val.HasValue && ((IReadonlyDeviceTagService)_tagService).IsTagDevice(val.Value))
            {
                return new RegisterIdentity?(FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(((AddressContext)_tagService).GetRegIdByTagName(((INewAddress)_address).Raw.TagName, val.Value)));
            }
            RegisterIdentity? registerId = ((INewAddress)_address).Raw.RegisterId;
            if (registerId != null)
            {
                registerId = ((INewAddress)_address).Raw.RegisterId;
                return new RegisterIdentity?(FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(registerId.Value.Id));
            }
            registerId = null;
            return registerId;
        }

        public FormulaRegisterKey? FormulaRegisterKey()
        {
            if (_isLabelAddress)
            {
                return new FormulaRegisterKey?(((IAddress)_labelAddress).FormulaRegisterId);
            }
            return ((INewAddress)_address).Raw.FormulaRegisterId;
        }

        public DataType? DataType()
        {
            return ((INewAddress)_address).DataType;
        }

        public SpeedType? Speed()
        {
            return ((INewAddress)_address).Speed;
        }

        /// <summary>
        /// For a tag device, First throws InvalidOperationException if no tag data has a matching
        /// device id. A tag name that is absent from that device's items throws
        /// IndexOutOfRangeException, with the tag name as the message.
        /// </summary>
        public int StationNo()
        {
            if (_isLabelAddress)
            {
                return ((IAddress)_labelAddress).StationNo;
            }
            PlcLookup lookup = new PlcLookup();
            lookup.Owner = this;
            // DeviceId() takes the raw branch here, since the label case has already returned.
            lookup.plcConfig = ((IReadonlyDeviceService)_deviceService).GetPLCIdByDeviceId(DeviceId());
            if (lookup.plcConfig.HasValue && ((IReadonlyDeviceTagService)_tagService).IsTagDevice(lookup.plcConfig.Value))
            {
                IDeviceTagItemData item = ((AddressContext)_tagService).GetDeviceTags()
                    .First(new Func<IDeviceTagData, bool>(lookup.MatchesDeviceId))
                    .TagItemsData
                    .FirstOrDefault(new Func<IDeviceTagItemData, bool>(lookup.MatchesItemName));
                if (item == null)
                {
                    throw new IndexOutOfRangeException((string)((INewAddress)_address).Raw.TagName);
                }
                return item.StationNo;
            }
            return ((INewAddress)_address).Raw.StationNo;
        }

        public bool UsesStationReference()
        {
            if (_isLabelAddress)
            {
                return ((IAddress)_labelAddress).UseStationReference;
            }
            return ((INewAddress)_address).Raw.UseStationAddress;
        }

        public bool UsesByteReference()
        {
            if (_isLabelAddress)
            {
                return ((IAddress)_labelAddress).UseByteReference;
            }
            return ((IAddressRawData)((INewAddress)_address).Raw).UseWordRegisterAsBit;
        }

        /// <summary>
        /// Returns 0 when Raw is null, so callers can't tell a missing raw block apart from a tag
        /// id of 0.
        /// </summary>
        public uint TagId()
        {
            object raw = ((INewAddress)_address).Raw;
            if (raw == null)
            {
                return 0;
            }
            return (uint)((IAddressRawData)raw).TagId;
        }

        public string TagName()
        {
            // Unlike the other raw accessors, this one and TagId check Raw for null before reading
            // it.
            object raw = ((INewAddress)_address).Raw;
            if (raw == null)
            {
                return null;
            }
            return (string)((IAddressRawData)raw).TagName;
        }

        /// <summary>
        /// Resolves the main address to use. If _useTagValue is true, the device has a shift
        /// address and a register is found, the value is moved by register.MinAddress minus the
        /// device base address. For example, base 100, MinAddress 400 and stored main address 5
        /// give 5 + 300 = 305.
        /// </summary>
        public uint ResolvedMainAddress()
        {
            if (_isLabelAddress)
            {
                IAddress label = (IAddress)_labelAddress;
                if (!_useTagValue)
                {
                    return label.MainAddress;
                }
                bool labelHasShift = ((IReadonlyDeviceService)_deviceService).HasShiftAddress(label.DeviceId);
                int labelBaseAddress = ((IReadonlyDeviceService)_deviceService).GetBaseAddressByDeviceId(label.DeviceId);
                IRegister labelRegister = (IRegister)AddressHelper.TryGetRegister(label, (IReadonlyDeviceService)_deviceService);
                if (labelRegister == null)
                {
                    return label.MainAddress;
                }
                // The offset is computed in uint arithmetic, but it is only applied when the
                // device has a shift address.
                uint labelOffset = labelRegister.MinAddress - (uint)labelBaseAddress;
                if (labelHasShift)
                {
                    return label.MainAddress + labelOffset;
                }
                return label.MainAddress;
            }

            IAddressRawData raw = ((INewAddress)_address).Raw;
            TagLookup lookup = new TagLookup();
            lookup.Owner = this;
            lookup.plcConfig = ((IReadonlyDeviceService)_deviceService).GetPLCIdByDeviceId(raw.DeviceId.Value);
            // For a tag device the result is not the stored main address but the zero-based
            // position of the tag in that device's item list. For example, a tag that is third in
            // the list yields 2.
            if (lookup.plcConfig.HasValue && ((IReadonlyDeviceTagService)_tagService).IsTagDevice(lookup.plcConfig.Value))
            {
                int index = ((AddressContext)_tagService).GetDeviceTags()
                    .First(new Func<IDeviceTagData, bool>(lookup.MatchesDeviceIndex))
                    .TagItemsData
                    .ToList()
                    .FindIndex(new Predicate<IDeviceTagItemData>(lookup.MatchesItemTagName));
                // FindIndex returns -1 when no item name matches, and this is turned into an
                // exception carrying the tag name.
                if (index < 0)
                {
                    throw new IndexOutOfRangeException((string)raw.TagName);
                }
                return (uint)index;
            }
            // Struct tag devices keep the raw main address unchanged, even when _useTagValue is
            // true.
            if (lookup.plcConfig.HasValue && ((IReadonlyDeviceTagService)_tagService).IsStructTagDevice(lookup.plcConfig.Value))
            {
                return raw.MainAddress;
            }
            if (!_useTagValue)
            {
                return raw.MainAddress;
            }
            bool hasShift = ((IReadonlyDeviceService)_deviceService).HasShiftAddress(raw.DeviceId.Value);
            int baseAddress = ((IReadonlyDeviceService)_deviceService).GetBaseAddressByDeviceId(raw.DeviceId.Value);
            // The adapter lets the raw address go through the same TryGetRegister lookup as a
            // label address.
            IRegister register = (IRegister)AddressHelper.TryGetRegister(new NewAddressToWriteableAddressAdapter((INewAddress)_address), (IReadonlyDeviceService)_deviceService);
            if (register == null)
            {
                return raw.MainAddress;
            }
            uint offset = register.MinAddress - (uint)baseAddress;
            if (hasShift)
            {
                return raw.MainAddress + offset;
            }
            return raw.MainAddress;
        }

        public uint SubAddress()
        {
            if (_isLabelAddress)
            {
                return ((IAddress)_labelAddress).SubAddress;
            }
            return ((IAddressRawData)((INewAddress)_address).Raw).SubAddress;
        }

        public uint SubAddressIndex()
        {
            if (_isLabelAddress)
            {
                return ((IAddress)_labelAddress).SubAddressIndex;
            }
            return ((IAddressRawData)((INewAddress)_address).Raw).SubAddressIndex;
        }

        public int RegisterCount()
        {
            return this._registerCount;
        }

        /// <summary>
        /// address, deviceService and addressLabelService are null-checked, but tagService is
        /// stored as given.
        /// </summary>
        public AddressDescriptor([NotNull] INewAddress address, [NotNull] IReadonlyDeviceService deviceService, [NotNull] IReadonlyAddressLabelService addressLabelService, AddressContext tagService, int? registerCount = null, bool useTagValue = true)
        {
            this._address = address ?? throw new ArgumentNullException("address");
            // This must be set before the label lookup and the accessor calls below, since they
            // branch on it.
            this._isLabelAddress = ((INewAddress)_address).IsLabelAddress;
            this._deviceService = deviceService ?? throw new ArgumentNullException("deviceService");
            this._addressLabelService = addressLabelService ?? throw new ArgumentNullException("addressLabelService");
            this._tagService = tagService;
            this._useTagValue = useTagValue;
            if (_isLabelAddress)
            {
                // AddressLabelId.Value throws InvalidOperationException if the id is null. The
                // label's address is resolved once here and reused by every label branch.
                _labelAddress = addressLabelService.Labels.GetValue(((INewAddress)_address).AddressLabelId.Value).Address;
            }
            // This runs after _labelAddress is assigned, so label addresses resolve their device
            // and register from the label rather than from raw data.
            IRegister register = AddressHelper.GetRegister(DeviceId(), RegisterIdentity(), FormulaRegisterKey(), deviceService);
            int? val = registerCount;
            // An explicit registerCount wins. Otherwise the count is derived from the address
            // type, the register's address width and the data type, which requires GetRegister to
            // have returned a register.
            this._registerCount = val ?? AddressHelper.GetRegisterCount(AddressType(), register.AddressWidth, DataType());
        }

        /// <summary>
        /// Holds the PLC id and the owning descriptor so that StationNo can pass instance methods
        /// as predicates that compare against the owner's raw tag name.
        /// </summary>
        private sealed class PlcLookup
        {
            public int? plcConfig;

            public AddressDescriptor Owner;

            internal bool MatchesDeviceId(IDeviceTagData t)
            {
                // Callers only invoke this after checking plcConfig.HasValue, so .Value does not
                // throw here.
                return t.DeviceId == this.plcConfig.Value;
            }

            internal bool MatchesItemName(IDeviceTagItemData t)
            {
                // string.Equals(string) is ordinal and case-sensitive, so tag names must match
                // exactly.
                return ((string)t.Name).Equals((string)((INewAddress)this.Owner._address).Raw.TagName);
            }
        }

        /// <summary>
        /// Same captured state as PlcLookup, used by ResolvedMainAddress's FindIndex search, which
        /// needs a Predicate rather than a Func.
        /// </summary>
        private sealed class TagLookup
        {
            public int? plcConfig;

            public AddressDescriptor Owner;

            internal bool MatchesDeviceIndex(IDeviceTagData t)
            {
                return t.DeviceId == this.plcConfig.Value;
            }

            internal bool MatchesItemTagName(IDeviceTagItemData t)
            {
                return ((string)t.Name).Equals((string)((INewAddress)this.Owner._address).Raw.TagName);
            }
        }
    }
}
