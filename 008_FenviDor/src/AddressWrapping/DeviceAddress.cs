/*
 * Adapts an IAddress to the IAddressInfo interface. The constructor wraps the incoming address in
 * an AddressWrapper and fixes the register identity and register count once; most other members
 * then read one property from that wrapper, cast back to IAddress. When the target device maps to
 * a PLC id that the device-tag service reports as a tag device, the station number and index come
 * from that device's tag items, matched by the address's tag name. All services are held as object
 * and cast at each use through the static helpers at the end. The hidden flag is the only field
 * that changes after construction.
 */
namespace AddressWrapping
{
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
    using IAddressInfo = AddressInfos.IAddressInfo;
    using DeviceTagAccess;
    using VariableTags;


    internal class DeviceAddress : IAddressInfo
    {
        /// <summary>
        /// Holds the AddressWrapper built in the constructor, not the caller's address; every read
        /// casts it to IAddress.
        /// </summary>
        private readonly object _address;
        private readonly object _deviceService;
        private readonly object _addressLabelService;
        private readonly object _deviceTagService;
        private readonly object _variableTagService;
        /// <summary>
        /// Declared nullable, but both constructor branches assign a value, so RegisterRef never
        /// returns null for an instance built here.
        /// </summary>
        private readonly RegisterIdentity? _registerIdentity;
        private readonly int _registerCount;
        /// <summary>
        /// Starts false and changes only through SetHidden.
        /// </summary>
        private Boolean _isHidden;

        public AddressType AddressType
        {
            get
            {
                return (((IAddress)_address).AddressType);
            }
        }

        public Guid TargetId()
        {
            return ((IAddress)_address).DeviceId;
        }
        public RegisterIdentity? RegisterRef()
        {
            return _registerIdentity;
        }
        public FormulaRegisterKey? FormulaKey()
        {
            // Always returns a value, built from the wrapper's FormulaRegisterId.
            return new FormulaRegisterKey?(((IAddress)_address).FormulaRegisterId);
        }
        public DataType? DataType
        {
            get
            {
                return new DataType?(((IAddress)_address).DataType);
            }
        }

        public SpeedType? SpeedKind()
        {
            return new SpeedType?(((IAddress)_address).Speed);
        }
        /// <summary>
        /// Returns a station number. For a tag device it is the StationNo of the tag item, in the
        /// first device tag whose DeviceId equals the PLC id, whose Name equals the address's tag
        /// name; otherwise it is the address's own StationNo. Enumerable.First throws if no device
        /// tag has that DeviceId.
        /// </summary>
        public Int32 BitOffset()
        {
            // A null PLC id skips the tag lookup and falls through to the address's StationNo.
            Int32? plcId = ((IReadonlyDeviceService)_deviceService).GetPLCIdByDeviceId(TargetId());
            if (plcId != null && IsTagDevice3(_deviceTagService, plcId.Value))
            {
                var tagItem = (from tag in ((IDeviceTagService)_deviceTagService).GetDeviceTags()
                               where tag.DeviceId == plcId.Value
                               select tag).First<IDeviceTagData>().TagItemsData.FirstOrDefault(delegate (IDeviceTagItemData v)
                               { return v.Name.Equals(((IAddress)_address).TagName); });
                // A tag name with no matching item raises IndexOutOfRangeException whose message
                // is the tag name.
                if (tagItem == null)
                {
                    throw new IndexOutOfRangeException(GetTagName(_address));
                }
                return GetTagItemStationNo(tagItem);
            }
            return GetStationNo(_address);
        }
        /// <summary>
        /// Each of these accessors returns one IAddress flag unchanged; the pairing is fixed here,
        /// so IsBitAddress reports UseStationReference and IsReadOnly reports UseByteReference.
        /// </summary>
        public Boolean IsBitAddress()
        {
            return GetUseStationReference(_address);
        }
        public Boolean IsReadOnly()
        {
            return GetUseByteReference(_address);
        }

        /// <summary>
        /// Uses the same tag-device test and lookup as BitOffset, but yields the zero-based
        /// position of the matching tag item: if the third item matches, the result is 2. Other
        /// devices return the address's MainAddress.
        /// </summary>
        public UInt32 DeviceIndex()
        {
            Int32? plcId = ((IReadonlyDeviceService)_deviceService).GetPLCIdByDeviceId(TargetId());
            if (plcId != null && IsTagDevice3(_deviceTagService, plcId.Value))
            {
                int tagIndex = (from tag in ((IDeviceTagService)_deviceTagService).GetDeviceTags()
                                where tag.DeviceId == plcId.Value
                                select tag).First<IDeviceTagData>().TagItemsData.ToList().FindIndex(delegate (IDeviceTagItemData v)
                                { return v.Name.Equals(((IAddress)_address).TagName); });
                // FindIndex gives -1 when no name matches, so the unsigned cast below is reached
                // only with a real position.
                if (tagIndex < 0)
                {
                    throw new IndexOutOfRangeException(GetTagName(_address));
                }
                return ((UInt32)tagIndex);
            }
            return GetMainAddress(_address);
        }
        /// <summary>
        /// Returns non-zero only when the address has a non-empty tag name that exists as a
        /// variable tag on the target device; then it returns that tag's id cast to UInt32. A null
        /// or empty tag name skips both service calls and gives 0.
        /// </summary>
        public UInt32 WordOffset()
        {
            if (!string.IsNullOrEmpty(GetTagName(_address)) && IsVariableTagNameExists3(_variableTagService, GetTagName(_address), TargetId()))
            {
                return (UInt32)GetVariableTagId(_variableTagService, GetTagName(_address), TargetId());
            }
            return 0U;
        }
        public Int32 Length()
        {
            return GetIndexPosition(_address);
        }
        public UInt32 Index()
        {
            return GetSubAddress(_address);
        }
        public UInt32 SubIndex()
        {
            return GetSubAddressIndex(_address);
        }

        /// <summary>
        /// Returns the register count fixed in the constructor rather than anything read from the
        /// address.
        /// </summary>
        public Int32 Decimals()
        {
            return _registerCount;
        }

        public String Label()
        {
            return GetTagName(_address);
        }
        public Int32 Priority()
        {
            return GetWordOffset(_address);
        }
        public Boolean IsVisible()
        {
            return GetUseTagByteReference(_address);
        }
        public Boolean IsSigned()
        {
            return GetUseAddressReference(_address);
        }
        public Boolean IsHidden()
        {
            return _isHidden;
        }
        public void SetHidden(Boolean value)
        {
            _isHidden = value;
        }

        /// <summary>
        /// The address, device service and label service must be non-null. The device-tag service
        /// is called directly whenever the device has a PLC id and the combined-register option is
        /// off, so it must be non-null in that case.
        /// </summary>
        public DeviceAddress([NotNull] IAddress address, [NotNull] IReadonlyDeviceService deviceService, [NotNull] IReadonlyAddressLabelService addressLabelService, IDeviceTagService deviceTagService, IVariableTagService variableTagService, Int32? registerCount = null, Boolean wrapperOption = false, Boolean useCombinedRegisterId = false, UInt32 combinedRegisterId = 0, AddressWidthType addressWidth = AddressWidthType.Word)
        {
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }
            // The address is checked before these assignments, so a null address is reported first
            // even if other arguments are also null.
            _deviceService = deviceService ?? throw new ArgumentNullException("deviceService");
            _addressLabelService = addressLabelService ?? throw new ArgumentNullException("addressLabelService");
            _deviceTagService = deviceTagService;
            _variableTagService = variableTagService;
            // This must run before the PLC lookup below, because TargetId reads the device id
            // through _address.
            _address = new AddressWrapper(address, addressLabelService, deviceService, true, wrapperOption);
            Int32? plcId = ((IReadonlyDeviceService)_deviceService).GetPLCIdByDeviceId(TargetId());
            // With the combined option, the register identity comes from combinedRegisterId and
            // addressWidth, and neither the tag service nor the address's RegisterId is used.
            if (useCombinedRegisterId)
            {
                _registerIdentity = new RegisterIdentity?(RegisterIdentity.FromCombinedRegisterId(combinedRegisterId, addressWidth));
            }
            else
            {
                // For a tag device, the register id is looked up by the caller's tag name on that
                // PLC; for any other device, the wrapper's RegisterId is used.
                _registerIdentity = new RegisterIdentity?
                 (plcId != null &&
                  deviceTagService.IsTagDevice(plcId.Value)?
                    RegisterIdentity.FromCombinedRegisterId(deviceTagService.GetRegIdByTagName(address.TagName, plcId.Value)) :
                    RegisterIdentity.FromCombinedRegisterId(((IAddress)_address).RegisterId));
            }

            // With the combined option, the count comes from the given addressWidth and any
            // registerCount argument is ignored.
            if (useCombinedRegisterId)
            {
                _registerCount = AddressHelper.GetRegisterCount((IAddress)_address, addressWidth);
                return;
            }

            // The register is fetched even when a count is supplied, since its AddressWidth is
            // needed only in the fallback.
            IRegister register = AddressHelper.GetRegister((IAddress)_address, deviceService);
            Int32? requestedCount = registerCount;
            // An explicit count wins: registerCount 4 gives 4. With null, the count is derived
            // from the register's AddressWidth.
            _registerCount = ((requestedCount != null) ? requestedCount.GetValueOrDefault() : AddressHelper.GetRegisterCount((IAddress)_address, register.AddressWidth));
        }

        /// <summary>
        /// Each helper below casts its object argument to the needed interface, so an argument of
        /// another type throws InvalidCastException.
        /// </summary>
        internal static bool IsTagDevice3(object deviceTagService, int plcId)
        {
            return ((IReadonlyDeviceTagService)deviceTagService).IsTagDevice(plcId);
        }

        internal static string GetTagName(object address)
        {
            return ((IAddress)address).TagName;
        }

        internal static int GetTagItemStationNo(object tagItem)
        {
            return ((IDeviceTagItemData)tagItem).StationNo;
        }

        internal static int GetStationNo(object address)
        {
            return ((IAddress)address).StationNo;
        }

        internal static bool GetUseStationReference(object address)
        {
            return ((IAddress)address).UseStationReference;
        }

        internal static bool GetUseByteReference(object address)
        {
            return ((IAddress)address).UseByteReference;
        }

        internal static uint GetMainAddress(object address)
        {
            return ((IAddress)address).MainAddress;
        }

        /// <summary>
        /// The existence check casts to the read-only variable tag interface, while the id lookup
        /// below needs IVariableTagService.
        /// </summary>
        internal static bool IsVariableTagNameExists3(object variableTagService, string tagName, Guid deviceId)
        {
            return ((IReadonlyVariableTagService)variableTagService).IsVariableTagNameExists(tagName, deviceId);
        }

        internal static int GetVariableTagId(object variableTagService, string tagName, Guid deviceId)
        {
            return ((IVariableTagService)variableTagService).GetVariableTagIdByName(tagName, deviceId);
        }

        internal static int GetIndexPosition(object address)
        {
            return ((IAddress)address).IndexPosition;
        }

        internal static uint GetSubAddress(object address)
        {
            return ((IAddress)address).SubAddress;
        }

        internal static uint GetSubAddressIndex(object address)
        {
            return ((IAddress)address).SubAddressIndex;
        }

        internal static int GetWordOffset(object address)
        {
            return ((IAddress)address).WordOffset;
        }

        internal static bool GetUseTagByteReference(object address)
        {
            return ((IAddress)address).UseTagByteReference;
        }

        internal static bool GetUseAddressReference(object address)
        {
            return ((IAddress)address).UseAddressReference;
        }
    }
}
