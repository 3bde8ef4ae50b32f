/*
 * Adapts one INewAddress to the IAddressInfo shape, answering each query from either a label's
 * address or the address's own raw data. The constructor decides once whether the address is a
 * label address, loads that label's address if so, resolves the register from TargetId,
 * RegisterRef and FormulaKey, and fixes the register count. Most accessors then branch the same
 * way: label data when a label is in use, otherwise raw data, with extra lookups for tag devices
 * and variable tag devices. DeviceIndex can flatten a raw main address by adding the register's
 * offset from the device base address, and it keeps the resolved register per device in two static
 * dictionaries shared across instances.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace AddressResolution
{
    class AddressRegisterResolver : AddressInfos.IAddressInfo
    {
        private readonly FenviDor.Hmi.Address.INewAddress _address;
        
        /// <summary>
        /// True only when the address is flagged as a label address and carries a label id; it
        /// picks the label branch in every accessor that has one.
        /// </summary>
        private readonly bool _isLabelAddress;

        /// <summary>
        /// Set only in the constructor when _isLabelAddress is true and left null otherwise, so it
        /// is read only behind that flag.
        /// </summary>
        private readonly FenviDor.Hmi.Address.IAddress _labelAddress;
        
        private readonly FenviDor.Hmi.Device.IReadonlyDeviceService _deviceService;
        
        private readonly FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService _addressLabelService;

        private readonly DeviceTagAccess.IDeviceTagService _deviceTagService;

        private readonly VariableTags.IVariableTagService _variableTagService;
        
        /// <summary>
        /// Comes from the constructor's needFlattern argument (default true); when false,
        /// DeviceIndex returns main addresses without adding the register offset.
        /// </summary>
        private readonly bool _needFlatten;
        
        /// <summary>
        /// Either the caller's fromCount or the count AddressHelper computes from address type,
        /// register width and data type; it never changes after construction.
        /// </summary>
        private readonly int _registerCount;

        /// <summary>
        /// Static, so it is shared by every instance and keyed only by device id. The register
        /// resolved for a device is reused only while later raw addresses on that device refer
        /// to the same register, as recorded in _registerCacheRef.
        /// </summary>
        private static Dictionary<Guid, FenviDor.Hmi.Device.Configuration.IRegister> _registerCache;

        /// <summary>
        /// Holds the RegisterRef that each cached register was resolved for. It is always written
        /// together with _registerCache, so both dictionaries have the same keys.
        /// </summary>
        private static Dictionary<Guid, FenviDor.Hmi.Device.Configuration.RegisterIdentity?> _registerCacheRef;
        
        /// <summary>
        /// Starts from the constructor's isLinkStationAddress argument and can be changed later
        /// through SetIsHidden.
        /// </summary>
        private bool _isHidden;
        

        /// <summary>
        /// Read straight from the wrapped address, so label and plain addresses report the same
        /// type.
        /// </summary>
        public FenviDor.Hmi.Address.AddressType AddressType
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _address.AddressType;
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public Guid TargetId()
        {
            // For a label address the device comes from the label's address, not from the wrapping
            // address.
            if (_isLabelAddress)
            {
                return _labelAddress.DeviceId;
            }
            return _address.Raw.DeviceId.Value;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public FenviDor.Hmi.Device.Configuration.RegisterIdentity? RegisterRef()
        {
            // A label stores one combined register id, which is rebuilt here without a separate
            // width type.
            if (_isLabelAddress)
            {
                return FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(_labelAddress.RegisterId);
            }
            int? plcId = _deviceService.GetPLCIdByDeviceId(_address.Raw.DeviceId.Value);
            // On a tag device the register is looked up by the raw tag name on that PLC, and the
            // raw RegisterId is ignored.
            if (plcId.HasValue && ((FenviDor.Hmi.DeviceTag.IReadonlyDeviceTagService)_deviceTagService).IsTagDevice(plcId.Value))
            {
                return FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(_deviceTagService.GetRegIdByTagName(_address.Raw.TagName, plcId.Value));
            }
            FenviDor.Hmi.Device.Configuration.RegisterIdentity? rawRegisterId = _address.Raw.RegisterId;
            if (rawRegisterId.HasValue)
            {
                // Rebuilds the identity from the stored id alone. If the width type derived that
                // way differs from the stored one, the identity is rebuilt again with the stored
                // width type, so the raw address's width type is the one returned.
                FenviDor.Hmi.Device.Configuration.RegisterIdentity combined = FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(rawRegisterId.Value.Id);
                if (combined.AddressWidthType != rawRegisterId.Value.AddressWidthType)
                {
                    return FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(rawRegisterId.Value.Id, rawRegisterId.Value.AddressWidthType);
                }
                return combined;
            }
            // No label, no tag-device match and no raw register id gives null, which is passed on
            // unchanged to the register lookups and the cache comparison.
            return null;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public FenviDor.Hmi.FormulaLibrary.FormulaRegisterKey? FormulaKey()
        {
            // A label address uses the label's formula register key, otherwise the raw one; either
            // may be null.
            if (_isLabelAddress)
            {
                return _labelAddress.FormulaRegisterId;
            }
            return _address.Raw.FormulaRegisterId;
        }
        
        /// <summary>
        /// Read from the wrapped address with no label branch.
        /// </summary>
        public FenviDor.Hmi.DataType? DataType
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
            get
            {
                return _address.DataType;
            }
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public FenviDor.Hmi.Address.SpeedType? SpeedKind()
        {
            return _address.Speed;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public int BitOffset()
        {
            // A label address returns the label's station number. On a tag device the value is the
            // matching tag's station number, and otherwise it is the raw station number.
            if (_isLabelAddress)
            {
                return _labelAddress.StationNo;
            }
            // The label case has already returned, so TargetId here is the raw device id.
            int? plcConfig = _deviceService.GetPLCIdByDeviceId(TargetId());
            if (plcConfig.HasValue && ((FenviDor.Hmi.DeviceTag.IReadonlyDeviceTagService)_deviceTagService).IsTagDevice(plcConfig.Value))
            {
                // First throws if no tag entry matches the PLC id. A missing tag name leaves null,
                // which is turned into an IndexOutOfRangeException carrying the tag name.
                FenviDor.Hmi.DeviceTag.IDeviceTagItemData deviceTagItemData = _deviceTagService.GetDeviceTags()
                    .First(t => t.DeviceId == plcConfig.Value).TagItemsData
                    .FirstOrDefault(t => t.Name.Equals(_address.Raw.TagName));
                if (deviceTagItemData == null)
                {
                    throw new IndexOutOfRangeException(_address.Raw.TagName);
                }
                return deviceTagItemData.StationNo;
            }
            return _address.Raw.StationNo;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsBitAddress()
        {
            // Returns the station-reference flag of the label address, or the raw
            // UseStationAddress flag.
            if (_isLabelAddress)
            {
                return _labelAddress.UseStationReference;
            }
            return _address.Raw.UseStationAddress;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsReadOnly()
        {
            // Returns the label's UseByteReference flag, or the raw UseWordRegisterAsBit flag.
            if (_isLabelAddress)
            {
                return _labelAddress.UseByteReference;
            }
            return _address.Raw.UseWordRegisterAsBit;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public uint WordOffset()
        {
            // Uses the raw tag name even for label addresses. A null Raw or an empty name gives 0,
            // and so does a name not registered as a variable tag on the target device; otherwise
            // the variable tag id is returned as uint.
            string varTagName = _address.Raw?.TagName;
            if (string.IsNullOrEmpty(varTagName))
            {
                return 0;
            }
            if (((FenviDor.Hmi.DeviceTag.IReadonlyVariableTagService)_variableTagService).IsVariableTagNameExists(varTagName, TargetId()))
            {
                return (uint)_variableTagService.GetVariableTagIdByName(varTagName, TargetId());
            }
            return 0u;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public int Length()
        {
            // Read from the wrapped address with no label branch.
            return _address.IndexPosition;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public string Label()
        {
            // Null when Raw is null, with no label branch.
            return _address.Raw?.TagName;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public uint DeviceIndex()
        {
            // Label addresses use the label's main address, flattened only when _needFlatten is
            // set, the label's device has a shift address and its register resolves. The raw path
            // handles tag devices, variable tag devices, then flattening.
            if (_isLabelAddress)
            {
                if (!_needFlatten)
                {
                    return _labelAddress.MainAddress;
                }
                bool hasShiftAddress = _deviceService.HasShiftAddress(_labelAddress.DeviceId);
                int labelBaseAddress = _deviceService.GetBaseAddressByDeviceId(_labelAddress.DeviceId);
                FenviDor.Hmi.Device.Configuration.IRegister labelRegister = FenviDor.Hmi.Address.AddressHelper.TryGetRegister(_labelAddress, _deviceService);
                if (labelRegister == null)
                {
                    return _labelAddress.MainAddress;
                }
                // Offset of the register start from the device base. With MinAddress 400, base
                // address 100 and MainAddress 5, the label result is 5 + 300 = 305.
                uint offset = labelRegister.MinAddress - (uint)labelBaseAddress;
                if (hasShiftAddress)
                {
                    return _labelAddress.MainAddress + offset;
                }
                return _labelAddress.MainAddress;
            }
            Guid deviceId = _address.Raw.DeviceId.Value;
            int? plcConfig = _deviceService.GetPLCIdByDeviceId(deviceId);
            if (plcConfig.HasValue && ((FenviDor.Hmi.DeviceTag.IReadonlyDeviceTagService)_deviceTagService).IsTagDevice(plcConfig.Value))
            {
                // On a tag device the result is the position of the tag in the device's tag list.
                // For tags [A, B, C] and tag name C this returns 2, and a missing name throws.
                int index = _deviceTagService.GetDeviceTags()
                    .First(t => t.DeviceId == plcConfig.Value).TagItemsData
                    .ToList()
                    .FindIndex(t => t.Name.Equals(_address.Raw.TagName));
                if (index < 0)
                {
                    throw new IndexOutOfRangeException(_address.Raw.TagName);
                }
                return (uint)index;
            }
            // Variable tag devices always keep the raw main address, even when flattening is
            // requested.
            if (plcConfig.HasValue && ((FenviDor.Hmi.DeviceTag.IReadonlyVariableTagService)_variableTagService).IsVariableTagDevice(plcConfig.Value))
            {
                return _address.Raw.MainAddress;
            }
            if (!_needFlatten)
            {
                return _address.Raw.MainAddress;
            }
            bool linkStationAddress = _deviceService.HasShiftAddress(deviceId);
            int baseAddress = _deviceService.GetBaseAddressByDeviceId(deviceId);
            // Without a shift address the raw main address is returned before any register lookup
            // or cache access.
            if (!linkStationAddress)
            {
                return _address.Raw.MainAddress;
            }
            FenviDor.Hmi.Device.Configuration.IRegister register;
            // A null register is cached too, so a register that once failed to resolve keeps
            // returning the unshifted main address.
            FenviDor.Hmi.Device.Configuration.RegisterIdentity? registerRef = RegisterRef();
            // Reuses the cached register only if this device's last lookup was for an equal
            // RegisterRef. Two null refs also compare equal. A different ref triggers a new lookup
            // that replaces both entries for the device.
            if (_registerCache.ContainsKey(deviceId) && Equals(_registerCacheRef[deviceId], registerRef))
            {
                register = _registerCache[deviceId];
            }
            else
            {
                register = FenviDor.Hmi.Address.AddressHelper.TryGetRegister(new FenviDor.Hmi.Models.Address.NewAddressToWriteableAddressAdapter(_address), _deviceService);
                _registerCache[deviceId] = register;
                _registerCacheRef[deviceId] = registerRef;
            }
            if (register == null)
            {
                return _address.Raw.MainAddress;
            }
            // Same shift rule as the label branch: register MinAddress 400, base 100 and raw main
            // address 5 give 305.
            uint shift = register.MinAddress - (uint)baseAddress;
            return _address.Raw.MainAddress + shift;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public uint Index()
        {
            // Label addresses use the label's sub address, others the raw one.
            if (_isLabelAddress)
            {
                return _labelAddress.SubAddress;
            }
            return _address.Raw.SubAddress;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public uint SubIndex()
        {
            // Label addresses use the label's sub address index, others the raw one.
            if (_isLabelAddress)
            {
                return _labelAddress.SubAddressIndex;
            }
            return _address.Raw.SubAddressIndex;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public int Decimals()
        {
            // Returns the register count fixed in the constructor.
            return _registerCount;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsHidden()
        {
            return _isHidden;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public void SetIsHidden(bool value)
        {
            _isHidden = value;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsSigned()
        {
            // Read from the wrapped address with no label branch, returning its UseIndex flag.
            return _address.UseIndex;
        }
        
        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public int Priority()
        {
            // Returns the wrapped address's WordOffset with no label branch.
            return _address.WordOffset;
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        [System.Runtime.CompilerServices.SpecialName]
        public bool IsVisible()
        {
            // Returns the wrapped address's UseTagByteReference flag with no label branch.
            return _address.UseTagByteReference;
        }

        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public AddressRegisterResolver([Torvoto.Annotations.NotNullAttribute] FenviDor.Hmi.Address.INewAddress address, [Torvoto.Annotations.NotNullAttribute] FenviDor.Hmi.Device.IReadonlyDeviceService deviceService, [Torvoto.Annotations.NotNullAttribute] FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService addressLabelService, DeviceTagAccess.IDeviceTagService deviceTagService, VariableTags.IVariableTagService variableTagService, int? fromCount = null, bool needFlattern = true, bool isLinkStationAddress = false)
        {
            // Order matters: _address, _isLabelAddress, _deviceService, _deviceTagService and
            // _labelAddress must all be set before the GetRegister call below, because TargetId,
            // RegisterRef and FormulaKey read them.
            _address = address ?? throw new ArgumentNullException("address");
            _isLabelAddress = _address.IsLabelAddress && _address.AddressLabelId.HasValue;
            _deviceService = deviceService ?? throw new ArgumentNullException("deviceService");
            _addressLabelService = addressLabelService ?? throw new ArgumentNullException("addressLabelService");
            _deviceTagService = deviceTagService;
            // These two services are not null-checked, yet RegisterRef and BitOffset cast and call
            // _deviceTagService, and WordOffset calls _variableTagService.
            _variableTagService = variableTagService;
            _needFlatten = needFlattern;
            if (_isLabelAddress)
            {
                // A label address without AddressLabelId is treated like a plain address.
                _labelAddress = addressLabelService.Labels.GetValue(_address.AddressLabelId.Value).Address;
            }
            // Runs even when fromCount is supplied, so a register is always resolved during
            // construction. Only the count calculation on the next line is skipped in that case.
            FenviDor.Hmi.Device.Configuration.IRegister generateDeviceRegister = FenviDor.Hmi.Address.AddressHelper.GetRegister(TargetId(), RegisterRef(), FormulaKey(), deviceService);
            _registerCount = (fromCount ?? FenviDor.Hmi.Address.AddressHelper.GetRegisterCount(AddressType, generateDeviceRegister.AddressWidth, DataType));
            // Goes through SetIsHidden rather than the field, so the initial state and later
            // updates take the same path.
            SetIsHidden(isLinkStationAddress);
        }

        [System.Runtime.CompilerServices.MethodImplAttribute(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        static AddressRegisterResolver()
        {
            // Created once for the whole type; entries are only ever added or overwritten in
            // DeviceIndex.
            _registerCache = new Dictionary<Guid, FenviDor.Hmi.Device.Configuration.IRegister>();
            _registerCacheRef = new Dictionary<Guid, FenviDor.Hmi.Device.Configuration.RegisterIdentity?>();
        }
    }
}
