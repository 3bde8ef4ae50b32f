/*
 * Presents an IAddress as an AddressItem. Most properties read straight through an AddressWrapper,
 * but when the address's device maps to a PLC that is a tag device, the station number, register
 * identity and main index come from that device's tag list instead. The constructor fixes the
 * register identity and base count once. StationNumber and TagItemIndex repeat the PLC lookup and
 * tag search on every read, matching tags by exact name.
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

namespace AddressTagBinding
{
    class AddressTagBinding2 : AddressItem
    {
        /// <summary>
        /// Built in the constructor from the given address; every pass-through property reads this
        /// wrapper rather than the raw address.
        /// </summary>
        readonly IAddress wrappedAddress;
        readonly IReadonlyDeviceService deviceService;
        readonly IReadonlyAddressLabelService addressLabelService;
        /// <summary>
        /// Consulted only after the device service returns a PLC id for DeviceId.
        /// </summary>
        readonly AddressContext tagContext;
        readonly RegisterIdentity? registerIdentity;
        readonly int baseCount;
        
        public AddressType AddressType
        {
            get
            {
                return wrappedAddress.AddressType;
            }
        }
        
        public Guid DeviceId
        {
            get
            {
                return wrappedAddress.DeviceId;
            }
        }
        
        public RegisterIdentity? RegisterIdentity
        {
            get
            {
                return registerIdentity;
            }
        }
        
        public FormulaRegisterKey? FormulaRegisterKey
        {
            get
            {
                return wrappedAddress.FormulaRegisterId;
            }
        }
        
        public DataType? DataType
        {
            get
            {
                return wrappedAddress.DataType;
            }
        }
        
        public SpeedType? Speed
        {
            get
            {
                return wrappedAddress.Speed;
            }
        }
        
        /// <summary>
        /// Tag devices take the station from the matching tag item; all other addresses use the
        /// wrapped StationNo.
        /// </summary>
        public int StationNumber
        {
            get
            {
                int? plcId = deviceService.GetPLCIdByDeviceId(DeviceId);
                if (plcId.HasValue && tagContext.IsTagDevice(plcId.Value))
                {
                    // First throws InvalidOperationException if no tag group has this PLC id,
                    // while FirstOrDefault yields null when no tag name matches, which the next
                    // check turns into IndexOutOfRangeException.
                    IDeviceTagItemData item = tagContext.GetDeviceTags()
                        .First(t => t.DeviceId == plcId.Value)
                        .TagItemsData
                        .FirstOrDefault(t => t.Name.Equals(wrappedAddress.TagName));
                    if (item == null)
                        throw new IndexOutOfRangeException(wrappedAddress.TagName);
                    return item.StationNo;
                }
                return wrappedAddress.StationNo;
            }
        }
        
        public bool UseStationReference
        {
            get
            {
                return wrappedAddress.UseStationReference;
            }
        }
        
        public bool UseByteReference
        {
            get
            {
                return wrappedAddress.UseByteReference;
            }
        }
        
        /// <summary>
        /// For tag devices this is the tag's zero-based position in the PLC's tag list rather than
        /// a register address; for other addresses it is the wrapped MainAddress.
        /// </summary>
        public uint TagItemIndex
        {
            get
            {
                int? plcId = deviceService.GetPLCIdByDeviceId(DeviceId);
                if (plcId.HasValue && tagContext.IsTagDevice(plcId.Value))
                {
                    // ToList is needed because FindIndex is a List method. If the tag is the third
                    // item, the index is 2.
                    int index = tagContext.GetDeviceTags()
                        .First(t => t.DeviceId == plcId.Value)
                        .TagItemsData
                        .ToList()
                        .FindIndex(t => t.Name.Equals(wrappedAddress.TagName));
                    if (index < 0)
                        throw new IndexOutOfRangeException(wrappedAddress.TagName);
                    return (uint)index;
                }
                return wrappedAddress.MainAddress;
            }
        }
        
        public uint SubAddress
        {
            get
            {
                return wrappedAddress.SubAddress;
            }
        }
        
        public uint SubAddressIndex
        {
            get
            {
                return wrappedAddress.SubAddressIndex;
            }
        }
        
        public int BaseCount
        {
            get
            {
                return baseCount;
            }
        }

        public AddressTagBinding2([NotNull]IAddress address, [NotNull]IReadonlyDeviceService deviceService, [NotNull]IReadonlyAddressLabelService addressLabelService, AddressContext tag, int? baseCount = null)
        {
            if (address == null)
                throw new ArgumentNullException("address");
            if (deviceService == null)
                throw new ArgumentNullException("deviceService");
            if (addressLabelService == null)
                throw new ArgumentNullException("addressLabelService");
            this.deviceService = deviceService;
            this.addressLabelService = addressLabelService;
            tagContext = tag;
            
            wrappedAddress = new AddressWrapper(address, addressLabelService, deviceService, true);
            // DeviceId reads wrappedAddress, so the wrapper must be assigned before this call.
            int? plcId = this.deviceService.GetPLCIdByDeviceId(DeviceId);
            // Tag devices resolve the combined register id from the raw address's tag name; other
            // addresses use the wrapper's RegisterId.
            if (plcId.HasValue && tag.IsTagDevice(plcId.Value))
                registerIdentity = FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(tag.GetRegIdByTagName(address.TagName, plcId.Value));
            else
                registerIdentity = FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(wrappedAddress.RegisterId);
            // The register is fetched even when a base count is supplied, though only its
            // AddressWidth is used, and only in the fallback.
            IRegister register = AddressHelper.GetRegister(wrappedAddress, deviceService);
            // A caller-supplied count wins; otherwise the count is derived from the wrapped
            // address and the register's address width.
            this.baseCount = (baseCount != null) ? (int)baseCount : AddressHelper.GetRegisterCount(wrappedAddress, register.AddressWidth);
        }
    }
}
