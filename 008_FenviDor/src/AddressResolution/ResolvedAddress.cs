/*
 * Resolves an HMI address into concrete device, register and addressing values, taking each value
 * either from the address label it points to or from the address's own raw data. The constructor
 * stores the services, looks up the label once for label addresses, and then calls DeviceId,
 * RegisterIdentity and FormulaKey to find the register and fix the register count, so those
 * methods must work before that count is stored. On devices the tag service reports as tag
 * devices, the station number and main address come from the device's tag list, matched by tag
 * name. The main address can also be shifted by the register's offset from the device base
 * address.
 */
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;
using System;
using System.Linq;

namespace AddressResolution
{
    /// <summary>
    /// All fields are readonly and set in the constructor, so each accessor reads the same stored
    /// state on every call.
    /// </summary>
    class ResolvedAddress : AddressBase
    {
        private readonly INewAddress _address;
        private readonly bool _isLabelAddress;
        /// <summary>
        /// Set only when the address is a label address; stays null otherwise, so every use of it
        /// sits behind a _isLabelAddress check.
        /// </summary>
        private readonly IAddress _labelAddress;
        private readonly IReadonlyDeviceService _deviceService;
        private readonly IReadonlyAddressLabelService _addressLabelService;
        private readonly AddressType2 _deviceTagService;
        /// <summary>
        /// When false, ComputeAddress skips the base-offset translation and returns the stored main
        /// address, except for tag devices on the raw path.
        /// </summary>
        private readonly bool _translateBitOffsetToMainAddress;
        /// <summary>
        /// Either the count passed by the caller or one derived in the constructor from the address
        /// kind, register width and data type.
        /// </summary>
        private readonly int _registerCount;

        public AddressType AddressKind() => _address.AddressType;

        public Guid DeviceId()
        {
            if (_isLabelAddress)
            {
                return _labelAddress.DeviceId;
            }

            // Reading Value throws InvalidOperationException when the raw address has no device
            // id.
            return _address.Raw.DeviceId.Value;
        }

        /// <summary>
        /// Tries three sources in order: the label's combined register id, the register found by
        /// tag name on a tag device, then the raw register id; returns null if none applies.
        /// </summary>
        public RegisterIdentity? RegisterIdentity()
        {
            if (_isLabelAddress)
            {
                return FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(_labelAddress.RegisterId);
            }

            var plcConfig = _deviceService.GetPLCIdByDeviceId(_address.Raw.DeviceId.Value);
            // The tag service is checked through IReadonlyDeviceTagService to see whether this
            // device is a tag device.
            if (plcConfig.HasValue && ((IReadonlyDeviceTagService)_deviceTagService).IsTagDevice(plcConfig.Value))
            {
                return FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(
                    _deviceTagService.GetRegIdByTagName(_address.Raw.TagName, plcConfig.Value));
            }

            var registerId = _address.Raw.RegisterId;
            if (registerId.HasValue)
            {
                return FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(registerId.Value.Id);
            }

            return null;
        }

        public FormulaRegisterKey? FormulaKey()
        {
            if (_isLabelAddress)
            {
                return _labelAddress.FormulaRegisterId;
            }

            return _address.Raw.FormulaRegisterId;
        }

        public DataType? ValueDataType() => _address.DataType;

        public SpeedType? SpeedKind() => _address.Speed;

        public int ResolveStationNo()
        {
            if (_isLabelAddress)
            {
                return _labelAddress.StationNo;
            }

            var plcConfig = _deviceService.GetPLCIdByDeviceId(DeviceId());
            if (plcConfig.HasValue && ((IReadonlyDeviceTagService)_deviceTagService).IsTagDevice(plcConfig.Value))
            {
                // First throws if the device has no tag entry. A missing tag name instead gives
                // null here and is reported below as IndexOutOfRangeException carrying the tag
                // name.
                var item = _deviceTagService.GetDeviceTags()
                    .First(t => t.DeviceId == plcConfig.Value)
                    .TagItemsData.FirstOrDefault(t => t.Name.Equals(_address.Raw.TagName));
                if (item == null)
                {
                    throw new IndexOutOfRangeException(_address.Raw.TagName);
                }

                return item.StationNo;
            }

            return _address.Raw.StationNo;
        }

        public bool UsesStationReference()
        {
            if (_isLabelAddress)
            {
                return _labelAddress.UseStationReference;
            }

            return _address.Raw.UseStationAddress;
        }

        public bool UsesWordRegisterAsBit()
        {
            if (_isLabelAddress)
            {
                return _labelAddress.UseByteReference;
            }

            return _address.Raw.UseWordRegisterAsBit;
        }

        /// <summary>
        /// Reads only raw data, even for label addresses, and returns 0 when there is no raw part.
        /// </summary>
        public uint TagId()
        {
            var raw = _address.Raw;
            if (raw == null)
            {
                return 0;
            }

            return (uint)raw.TagId;
        }

        /// <summary>
        /// Like TagId, ignores the label and returns null when there is no raw part.
        /// </summary>
        public string TagName()
        {
            var raw = _address.Raw;
            if (raw == null)
            {
                return null;
            }

            return raw.TagName;
        }

        /// <summary>
        /// For label and plain raw addresses, adds the register's offset from the device base
        /// address only when translation is on, a register is found and the device has shift
        /// addressing. Otherwise it returns the stored main address.
        /// </summary>
        public uint ComputeAddress()
        {
            if (_isLabelAddress)
            {
                if (!_translateBitOffsetToMainAddress)
                {
                    return _labelAddress.MainAddress;
                }

                bool hasShiftAddress = _deviceService.HasShiftAddress(_labelAddress.DeviceId);
                int baseAddress = _deviceService.GetBaseAddressByDeviceId(_labelAddress.DeviceId);
                var labelRegister = (IRegister)AddressHelper.TryGetRegister(_labelAddress, _deviceService);
                if (labelRegister == null)
                {
                    return _labelAddress.MainAddress;
                }

                // Example: register MinAddress 100 and base address 0 give offset 100, so main
                // address 5 resolves to 105 when the device has shift addressing.
                uint labelOffset = labelRegister.MinAddress - (uint)baseAddress;
                if (hasShiftAddress)
                {
                    return _labelAddress.MainAddress + labelOffset;
                }

                return _labelAddress.MainAddress;
            }

            var plcConfig = _deviceService.GetPLCIdByDeviceId(_address.Raw.DeviceId.Value);
            if (plcConfig.HasValue && ((IReadonlyDeviceTagService)_deviceTagService).IsTagDevice(plcConfig.Value))
            {
                // On tag devices the address is the tag's position in the device's tag list, so
                // the third tag resolves to 2.
                var index = _deviceTagService.GetDeviceTags()
                    .First(t => t.DeviceId == plcConfig.Value).TagItemsData
                    .ToList().FindIndex(t => t.Name.Equals(_address.Raw.TagName));
                if (index < 0)
                {
                    throw new IndexOutOfRangeException(_address.Raw.TagName);
                }

                return (uint)index;
            }

            // Struct tag devices keep the raw main address and never get the offset translation.
            if (plcConfig.HasValue && ((IReadonlyDeviceTagService)_deviceTagService).IsStructTagDevice(plcConfig.Value))
            {
                return _address.Raw.MainAddress;
            }

            if (!_translateBitOffsetToMainAddress)
            {
                return _address.Raw.MainAddress;
            }

            bool skipWord = _deviceService.HasShiftAddress(_address.Raw.DeviceId.Value);
            int baseWord = _deviceService.GetBaseAddressByDeviceId(_address.Raw.DeviceId.Value);
            // The raw address is wrapped in an adapter so it can take the same register lookup as
            // a label address.
            var register = (IRegister)AddressHelper.TryGetRegister(new NewAddressToWriteableAddressAdapter(_address), _deviceService);
            if (register == null)
            {
                return _address.Raw.MainAddress;
            }

            uint offset = register.MinAddress - (uint)baseWord;
            if (skipWord)
            {
                return _address.Raw.MainAddress + offset;
            }

            return _address.Raw.MainAddress;
        }

        public uint SubAddress()
        {
            if (_isLabelAddress)
            {
                return _labelAddress.SubAddress;
            }

            return _address.Raw.SubAddress;
        }

        public uint SubAddressIndex()
        {
            if (_isLabelAddress)
            {
                return _labelAddress.SubAddressIndex;
            }

            return _address.Raw.SubAddressIndex;
        }

        public int RegisterCount() => _registerCount;

        public ResolvedAddress([NotNull] INewAddress address,
            [NotNull] IReadonlyDeviceService deviceService,
            [NotNull] IReadonlyAddressLabelService addressLabelService,
            AddressType2 deviceTagService,
            int? registerCount = null, bool translateBitOffsetToMainAddress = true)
        {
            _address = address ?? throw new ArgumentNullException(nameof(address));
            _isLabelAddress = _address.IsLabelAddress;

            _deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            _addressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
            _deviceTagService = deviceTagService;
            _translateBitOffsetToMainAddress = translateBitOffsetToMainAddress;

            // The label must be loaded before the register lookup below, because DeviceId,
            // RegisterIdentity and FormulaKey read _labelAddress for label addresses.
            if (_isLabelAddress)
            {
                _labelAddress = addressLabelService.Labels.GetValue(_address.AddressLabelId.Value).Address;
            }

            var register = AddressHelper.GetRegister(DeviceId(), RegisterIdentity(), FormulaKey(), deviceService);

            // A caller-supplied count, even 0, takes precedence; the register found above is used
            // only when no count is given.
            _registerCount = registerCount ?? AddressHelper.GetRegisterCount(AddressKind(), register.AddressWidth, ValueDataType());
        }
    }
}
