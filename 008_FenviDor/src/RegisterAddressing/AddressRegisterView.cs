/*
 * Presents one HMI address as a register view, reading its device, register, station and address
 * fields either from an address label or from the address's own raw data. The constructor decides
 * once whether the address is a label address, fetches the label's address when it is, and works
 * out the register count; most getters then branch on that choice. For non-label addresses the
 * device's PLC id selects further paths: tag devices take register, station and address from their
 * tag list, variable-tag devices keep the raw address, and other devices may have a register shift
 * added. A static per-device cache, shared by all instances, holds the last register looked up for
 * that shift.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DeviceTagContracts;
using Torvoto.Annotations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.DeviceTag;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;
using ItemSources;
using kcgt134uLF2iu1nIswP;

namespace RegisterAddressing
{
    internal class AddressRegisterView : AddressHandle
    {
        #region Fields

        /// <summary>
        /// The wrapped address; its Raw data is read whenever the address is not a label address.
        /// </summary>
        private readonly INewAddress _address;
        /// <summary>
        /// Fixed at construction from the address; decides whether getters read _labelAddress or
        /// _address.Raw.
        /// </summary>
        private readonly bool _isLabelAddress;
        /// <summary>
        /// Set only in the constructor and only for label addresses; stays null otherwise.
        /// </summary>
        private readonly IAddress _labelAddress;
        private readonly IReadonlyDeviceService _deviceService;
        private readonly IReadonlyAddressLabelService _addressLabelService;
        private readonly DeviceSettings _deviceSettings;
        /// <summary>
        /// Answers variable-tag questions: whether a device is a variable-tag device and how a tag
        /// name maps to an id.
        /// </summary>
        private readonly ControlSource _variableTagService;
        /// <summary>
        /// When false, RegisterAddress returns the stored main address with no register shift,
        /// except on tag devices, which still return the tag index.
        /// </summary>
        private readonly bool _applyShiftAddress;
        /// <summary>
        /// Either the count passed to the constructor or one derived from the register's address
        /// width and data type.
        /// </summary>
        private readonly int _registerCount;
        private bool _isReadOnly;

        #endregion

        #region Static Fields

        /// <summary>
        /// Paired with AddressLabelsForTagsRef by device id: holds the register last resolved for a
        /// device, or null when none was found.
        /// </summary>
        private static readonly Dictionary<Guid, IRegister> AddressLabelsForTags;

        /// <summary>
        /// Holds the register identity that the cached register of the same device was resolved
        /// for, so a change of identity forces a new lookup.
        /// </summary>
        private static readonly Dictionary<Guid, RegisterIdentity?> AddressLabelsForTagsRef;

        #endregion

        #region Properties

        /// <summary>
        /// AddressType, DataType, Speed, IndexPosition, UseIndex, WordOffset, TagName and
        /// UsesTagByteReference read the wrapped address itself, even for label addresses.
        /// </summary>
        public AddressType AddressType => _address.AddressType;

        public Guid DeviceId
        {
            get
            {
                if (_isLabelAddress)
                {
                    return _labelAddress.DeviceId;
                }

                // Non-label addresses must carry a device id; reading Value on an empty nullable
                // throws InvalidOperationException.
                return _address.Raw.DeviceId.Value;
            }
        }

        public RegisterIdentity? RegisterIdentity
        {
            // Label addresses decode the label's combined register id; tag devices look the id up
            // by tag name; other addresses decode the raw id and return null when it has none.
            get
            {
                if (_isLabelAddress)
                {
                    return FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(_labelAddress.RegisterId);
                }

                int? plcId = _deviceService.GetPLCIdByDeviceId(_address.Raw.DeviceId.Value);

                if (plcId.HasValue && _deviceSettings.IsTagDevice(plcId.Value))
                {
                    return FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(_deviceSettings.GetRegIdByTagName(_address.Raw.TagName, plcId.Value));
                }

                RegisterIdentity? rawRegisterId = _address.Raw.RegisterId;

                if (!rawRegisterId.HasValue)
                {
                    return null;
                }

                RegisterIdentity combinedRegisterId = FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(rawRegisterId.Value.Id);

                // When decoding the combined id gives a different width type than the raw identity
                // carries, the raw width type is passed in so it wins over the decoded one.
                if (combinedRegisterId.AddressWidthType != rawRegisterId.Value.AddressWidthType)
                {
                    return FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(rawRegisterId.Value.Id, rawRegisterId.Value.AddressWidthType);
                }

                return FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(rawRegisterId.Value.Id);
            }
        }

        public FormulaRegisterKey? FormulaRegisterKey
        {
            get { return _isLabelAddress ? _labelAddress.FormulaRegisterId : _address.Raw.FormulaRegisterId; }
        }

        public DataType? DataType => _address.DataType;

        public SpeedType? Speed
        {
            get { return _address.Speed; }
        }

        public int StationNo
        {
            get
            {
                if (_isLabelAddress)
                {
                    return _labelAddress.StationNo;
                }

                int? plcId = _deviceService.GetPLCIdByDeviceId(DeviceId);

                if (!plcId.HasValue || !_deviceSettings.IsTagDevice(plcId.Value))
                {
                    return _address.Raw.StationNo;
                }

                // First throws when the device settings hold no tag list for this PLC id; a tag
                // name missing from that list throws IndexOutOfRangeException with the tag name as
                // message.
                IDeviceTagItemData tagItemData = _deviceSettings.GetDeviceTags()
                    .First(t => t.DeviceId == plcId.Value).TagItemsData
                    .FirstOrDefault(t => t.Name.Equals(_address.Raw.TagName));

                if (tagItemData == null)
                {
                    throw new IndexOutOfRangeException(_address.Raw.TagName);
                }

                return tagItemData.StationNo;
            }
        }

        public bool UsesStationReference
        {
            get
            {
                if (_isLabelAddress)
                {
                    return _labelAddress.UseStationReference;
                }

                return _address.Raw.UseStationAddress;
            }
        }

        public bool UsesByteReference
        {
            get
            {
                if (_isLabelAddress)
                {
                    return _labelAddress.UseByteReference;
                }

                return _address.Raw.UseWordRegisterAsBit;
            }
        }

        public uint VariableTagId
        {
            get
            {
                string tagName = _address.Raw?.TagName;

                // Returns 0 when the raw address has no tag name or the name is not known for
                // DeviceId, which for a label address is the label's device.
                if (string.IsNullOrEmpty(tagName) || !_variableTagService.IsVariableTagNameExists(tagName, DeviceId))
                {
                    return 0;
                }

                return (uint)_variableTagService.GetVariableTagIdByName(tagName, DeviceId);
            }
        }

        public int IndexPosition => _address.IndexPosition;

        public string TagName => _address.Raw?.TagName;

        public uint RegisterAddress
        {
            get
            {
                if (_isLabelAddress)
                {
                    if (!_applyShiftAddress)
                    {
                        return _labelAddress.MainAddress;
                    }

                    // With shift enabled on a label address, the register's minimum address minus
                    // the device base address is added when the device has a shift address.
                    // Example: MainAddress 10, MinAddress 1000, base 800 gives 10 + 200 = 210.
                    bool hasShiftAddress = _deviceService.HasShiftAddress(_labelAddress.DeviceId);
                    int shiftDeviceAddress = _deviceService.GetBaseAddressByDeviceId(_labelAddress.DeviceId);
                    // The register is looked up even when the device has no shift address; a null
                    // register falls back to the plain main address.
                    IRegister register = AddressHelper.TryGetRegister(_labelAddress, _deviceService);

                    if (register == null)
                    {
                        return _labelAddress.MainAddress;
                    }

                    uint adjustedMinAddress = register.MinAddress - (uint)shiftDeviceAddress;

                    if (hasShiftAddress)
                    {
                        return _labelAddress.MainAddress + adjustedMinAddress;
                    }

                    return _labelAddress.MainAddress;
                }

                Guid deviceId = _address.Raw.DeviceId.Value;
                int? plcId = _deviceService.GetPLCIdByDeviceId(deviceId);

                if (plcId.HasValue && _deviceSettings.IsTagDevice(plcId.Value))
                {
                    // On tag devices the address is the zero-based position of the tag in the
                    // device's tag list, so the third tag gives 2, whatever _applyShiftAddress
                    // says.
                    int tagIndex = _deviceSettings.GetDeviceTags()
                        .First(t => t.DeviceId == plcId.Value).TagItemsData
                        .ToList()
                        .FindIndex(t => t.Name.Equals(_address.Raw.TagName));

                    if (tagIndex < 0)
                    {
                        throw new IndexOutOfRangeException(_address.Raw.TagName);
                    }

                    return (uint)tagIndex;
                }

                // Variable-tag devices use the raw main address unshifted.
                if (plcId.HasValue && _variableTagService.IsVariableTagDevice(plcId.Value))
                {
                    return _address.Raw.MainAddress;
                }

                if (!_applyShiftAddress)
                {
                    return _address.Raw.MainAddress;
                }

                bool deviceHasShiftAddress = _deviceService.HasShiftAddress(deviceId);
                int shiftAddress = _deviceService.GetBaseAddressByDeviceId(deviceId);

                if (!deviceHasShiftAddress)
                {
                    return _address.Raw.MainAddress;
                }

                IRegister register2;

                // Static cache keyed by device id: the register found for an address on a device
                // is reused, in every instance, only while later addresses on that device refer to
                // the same register, and a null result is cached as well.
                RegisterIdentity? registerRef = RegisterIdentity;
                if (!AddressLabelsForTags.ContainsKey(deviceId) || !Equals(AddressLabelsForTagsRef[deviceId], registerRef))
                {
                    // The adapter hands the wrapped address to TryGetRegister; the result and the
                    // identity it was resolved for are written together so both caches stay in
                    // step.
                    register2 = AddressHelper.TryGetRegister(new NewAddressToWriteableAddressAdapter(_address), _deviceService);
                    AddressLabelsForTags[deviceId] = register2;
                    AddressLabelsForTagsRef[deviceId] = registerRef;
                }
                else
                {
                    register2 = AddressLabelsForTags[deviceId];
                }

                if (register2 == null)
                {
                    return _address.Raw.MainAddress;
                }

                // Same shift as the label path. Example: MainAddress 5, MinAddress 2000, base 1000
                // gives 5 + 1000 = 1005.
                uint adjustedMinAddress2 = register2.MinAddress - (uint)shiftAddress;
                return _address.Raw.MainAddress + adjustedMinAddress2;
            }
        }

        public uint SubAddress
        {
            get
            {
                if (_isLabelAddress)
                {
                    return _labelAddress.SubAddress;
                }

                return _address.Raw.SubAddress;
            }
        }

        public uint SubAddressIndex
        {
            get
            {
                if (_isLabelAddress)
                {
                    return _labelAddress.SubAddressIndex;
                }

                return _address.Raw.SubAddressIndex;
            }
        }

        public int RegisterCount
        {
            get { return _registerCount; }
        }

        /// <summary>
        /// The only mutable state on an instance; set from the constructor argument but writable
        /// afterwards.
        /// </summary>
        public bool IsReadOnly
        {
            get { return _isReadOnly; }
            set { _isReadOnly = value; }
        }

        public bool UseIndex
        {
            get { return _address.UseIndex; }
        }

        public int WordOffset
        {
            get { return _address.WordOffset; }
        }

        public bool UsesTagByteReference { get { return _address.UseTagByteReference; } }

        #endregion

        #region Constructors

        /// <summary>
        /// Throws ArgumentNullException for a null address, device service or label service; device
        /// settings and the variable-tag service are stored as given.
        /// </summary>
        public AddressRegisterView([NotNull] INewAddress address, [NotNull] IReadonlyDeviceService deviceService, [NotNull] IReadonlyAddressLabelService addressLabelService, DeviceSettings deviceSettings, ControlSource variableTagService, int? registerCount = null, bool applyShiftAddress = true, bool isReadOnly = false)
        {
            _address = address ?? throw new ArgumentNullException(nameof(address));
            _isLabelAddress = _address.IsLabelAddress;
            _deviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            _addressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
            _deviceSettings = deviceSettings;
            _variableTagService = variableTagService;
            _applyShiftAddress = applyShiftAddress;

            // _labelAddress must be set before DeviceId, RegisterIdentity and FormulaRegisterKey
            // are read below, because all three read it for label addresses.
            if (_isLabelAddress)
            {
                var allParams = addressLabelService.Labels;
                // AddressLabelId must have a value here; the label is looked up in the service's
                // label collection and only its address is kept.
                _labelAddress = allParams.GetValue(_address.AddressLabelId.Value).Address;
            }

            var register = AddressHelper.GetRegister(DeviceId, RegisterIdentity, FormulaRegisterKey, deviceService);
            // The right side of ?? runs only when no count was given, so register.AddressWidth is
            // read only in that case.
            _registerCount = registerCount ?? AddressHelper.GetRegisterCount(AddressType, register.AddressWidth, DataType);

            IsReadOnly = isReadOnly;
        }

        static AddressRegisterView()
        {
            // Creates the two device caches once for the type, before any instance uses them.
            AddressLabelsForTags = new Dictionary<Guid, IRegister>();
            AddressLabelsForTagsRef = new Dictionary<Guid, RegisterIdentity?>();
        }

        #endregion
    }
}
