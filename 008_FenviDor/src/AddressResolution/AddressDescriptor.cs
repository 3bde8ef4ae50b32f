/*
 * Wraps a writable address so its settings can be read through one descriptor object, and builds
 * child descriptors for the addresses it refers to. The constructor checks its arguments, wraps
 * the address in an AddressWrapper, and then creates child descriptors for the address itself, its
 * station address, its address reference and its sub-index address. The self descriptor is always
 * built; the others only when the address's flags or its resolved register call for them. The
 * property getters and static helpers take plain objects and cast them to the address, label or
 * register interfaces at each call.
 */
namespace AddressResolution
{
    using System;
    using Torvoto.Annotations;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Device.Configuration;

    internal partial class AddressDescriptor : DescriptorBase
    {
        /// <summary>
        /// Stored as object and cast to IAddress by each getter, so the AddressWrapper held here
        /// must implement IAddress or those getters throw InvalidCastException.
        /// </summary>
        private readonly object wrappedAddress;

        private readonly IAddressDescriptor
            selfDescriptor;

        /// <summary>
        /// Null unless the address reported UseStationReference when the constructor ran.
        /// </summary>
        private readonly IAddressDescriptor
            stationAddressDescriptor;

        /// <summary>
        /// Null unless the address reported UseAddressReference when the constructor ran.
        /// </summary>
        private readonly IAddressDescriptor
            addressReferenceDescriptor;

        private readonly IAddressDescriptor
            subIndexDescriptor;

        public AddressType AddressType
        {
            // The flag and value getters read the wrapper on every call, while the child
            // descriptors are fixed in the constructor, so this class does not keep the two in
            // step.
            get { return GetAddressType(wrappedAddress); }
        }

        public DataType? DataType
        {
            get { return ((IAddress)wrappedAddress).DataType; }
        }

        public bool UsesByteReference
        {
            get { return GetUseByteReference(wrappedAddress); }
        }

        public uint SubAddress
        {
            get { return GetSubAddress(wrappedAddress); }
        }

        public bool UsesStationReference
        {
            get { return GetUseStationReference(wrappedAddress); }
        }

        public bool UsesAddressReference
        {
            get { return GetUseAddressReference(wrappedAddress); }
        }

        public bool IsCombinedBits
        {
            get { return GetIsCombinedBits(wrappedAddress); }
        }

        public MultiBitCombineDataType? MultiBitCombineDataType
        {
            get { return ((IAddress)wrappedAddress).MultiBitCombineDataType; }
        }

        public int? CombinedBitsCount
        {
            get { return ((IAddress)wrappedAddress).CombinedBitsCount; }
        }

        public IAddressDescriptor SelfDescriptor
        {
            get { return selfDescriptor; }
        }

        public IAddressDescriptor StationAddressDescriptor
        {
            get { return stationAddressDescriptor; }
        }

        public IAddressDescriptor AddressReferenceDescriptor
        {
            get { return addressReferenceDescriptor; }
        }

        public bool UsesOffset
        {
            get { return GetUseOffset(wrappedAddress); }
        }

        public int Offset
        {
            get { return ((IAddress)wrappedAddress).Offset; }
        }

        public NumberType NewSubAddressIndexType
        {
            get { return GetNewSubAddressIndexType(wrappedAddress); }
        }

        public IAddressDescriptor SubIndexDescriptor
        {
            get { return subIndexDescriptor; }
        }

        public AddressDescriptor(
            IWritableAddress address,
            [NotNull] IReadonlyDeviceService deviceService,
            [NotNull] IReadonlyAddressLabelService addressLabelService,
            AddressContext context)
        {
            // Runs before the null checks, so base initialisation happens even when the
            // constructor then throws ArgumentNullException.
            InitializeBase(this);
            if (address == null)
            {
                throw new ArgumentNullException("address");
            }

            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }

            if (addressLabelService == null)
            {
                throw new ArgumentNullException("addressLabelService");
            }

            // The wrapper takes the label service before the device service, the reverse of the
            // order the ChildAddressDescriptor calls use.
            wrappedAddress = new AddressWrapper((IAddress)address, addressLabelService,
                deviceService, true);
            // Built from the unwrapped address, with null as the last argument, as for every child
            // descriptor here.
            selfDescriptor = new ChildAddressDescriptor(address, deviceService,
                addressLabelService, context, null);
            // The flag is read through IWritableAddress on the raw address, whereas the
            // UsesStationReference property reads it through the wrapper.
            stationAddressDescriptor = IsWritableStationReference(address)
                ? new ChildAddressDescriptor(
                    (IAddress)GetStationAddress(address),
                    deviceService, addressLabelService, context,
                    null)
                : null;
            addressReferenceDescriptor = GetUseAddressReference(address)
                ? new ChildAddressDescriptor(
                    (IAddress)GetAddressReference(address), deviceService, addressLabelService,
                    context, null)
                : null;

            // The register decides whether a sub-index descriptor is needed; it stays null when a
            // label address names no known label.
            object register;
            if (IsLabelAddress(address))
            {
                // If no label has this id, the register becomes null and no sub-index descriptor
                // is created.
                IAddressLabel label = addressLabelService.Labels.TryGetValue(
                    GetAddressLabelId(address));
                // For a label address, the register comes from the label's own address rather than
                // from the address being described.
                register = label != null
                    ? GetRegister(GetLabelAddress(label), deviceService)
                    : null;
            }
            else
            {
                register = GetRegister(address, deviceService);
            }

            // A null register passes the cast as null; a non-null result that is not an IRegister
            // throws InvalidCastException here.
            var registerCfg = (IRegister)register;
            // The sub-index descriptor is built only when the register resolved, reports
            // HasSubIndex, and the address's NewSubAddressIndexType is Variable (the sub-index is
            // read from an address). If any of these fails, SubIndexDescriptor stays null.
            subIndexDescriptor = registerCfg != null && HasSubIndex(registerCfg)
                && GetWritableNewSubAddressIndexType(address)
                == NumberType.Variable
                ? new ChildAddressDescriptor((IAddress)GetNewSubAddressIndex(address),
                    deviceService, addressLabelService, context,
                    null)
                : null;
        }

        /// <summary>
        /// Each helper casts its argument and then reads a member, so a null argument throws
        /// NullReferenceException and an object of the wrong type throws InvalidCastException.
        /// </summary>
        internal static AddressType GetAddressType(object a)
        {
            return ((IAddress)a).AddressType;
        }

        internal static bool GetUseByteReference(object a)
        {
            return ((IAddress)a).UseByteReference;
        }

        internal static uint GetSubAddress(object a)
        {
            return ((IAddress)a).SubAddress;
        }

        internal static bool GetUseStationReference(object a)
        {
            return ((IAddress)a).UseStationReference;
        }

        internal static bool GetUseAddressReference(object a)
        {
            return ((IAddress)a).UseAddressReference;
        }

        internal static bool GetIsCombinedBits(object a)
        {
            return ((IAddress)a).IsCombinedBits;
        }

        internal static bool GetUseOffset(object a)
        {
            return ((IAddress)a).UseOffset;
        }

        internal static int GetOffset(object a)
        {
            return ((IAddress)a).Offset;
        }

        internal static NumberType GetNewSubAddressIndexType(object a)
        {
            return ((IAddress)a)
                .NewSubAddressIndexType;
        }

        /// <summary>
        /// Reads the same flag as GetUseStationReference, but through IWritableAddress, so the
        /// argument must implement that interface.
        /// </summary>
        internal static bool IsWritableStationReference(object a)
        {
            return ((IWritableAddress)a).UseStationReference;
        }

        internal static object GetStationAddress(object a)
        {
            return ((IAddress)a).StationAddress;
        }

        internal static object GetAddressReference(object a)
        {
            return ((IAddress)a).AddressReference;
        }

        internal static bool IsLabelAddress(object a)
        {
            return ((IWritableAddress)a).IsLabelAddress;
        }

        /// <summary>
        /// Delegates to AddressHelper.GetRegister, casting the second argument to
        /// IReadonlyDeviceService, so callers must pass the device service.
        /// </summary>
        internal static object GetRegister(object a, object b)
        {
            return AddressHelper.GetRegister(
                (IAddress)a,
                (IReadonlyDeviceService)b);
        }

        internal static Guid GetAddressLabelId(object a)
        {
            return ((IWritableAddress)a).AddressLabelId;
        }

        /// <summary>
        /// The returned object is passed to GetRegister, which casts it to IAddress.
        /// </summary>
        internal static object GetLabelAddress(object a)
        {
            return ((IAddressLabel)a).Address;
        }

        internal static bool HasSubIndex(object a)
        {
            return ((IRegister)a)
                .HasSubIndex;
        }

        /// <summary>
        /// The constructor compares this against NumberType.Variable to decide whether the
        /// sub-index comes from another address.
        /// </summary>
        internal static NumberType GetWritableNewSubAddressIndexType(object a)
        {
            return ((IWritableAddress)a).NewSubAddressIndexType;
        }

        /// <summary>
        /// This address supplies the sub-index value and becomes the source of SubIndexDescriptor.
        /// </summary>
        internal static object GetNewSubAddressIndex(object a)
        {
            return ((IAddress)a).NewSubAddressIndex;
        }
    }
}
