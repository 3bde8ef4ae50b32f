/*
 * Wraps one HMI address, given either directly or through an address label, and exposes its
 * settings through IAddressSettings. For a label address, the constructor looks up the label's
 * address and converts it into new address data. It then fixes that data's type, word count and
 * length, and finds the target register through the device service to learn whether it has a sub
 * index. Next it builds resolvers for the main address and, only when the address uses them, for
 * the station, sub index and index addresses. Accessors read either the label's writable address
 * or the source's raw data, depending on the label flag, through static helpers that cast
 * object-typed values to the needed interface.
 */
namespace AddressViews
{
    using AddressResolution;
    using Torvoto.Annotations;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Components.Parts.Indicator;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.FormulaLibrary;
    using System;
    using System.Runtime.CompilerServices;
    using IAddressInfo = AddressInfos.IAddressInfo;
    using AddressSettings;
    using DeviceTagAccess;
    using VariableTags;
    using HmiDataType = FenviDor.Hmi.DataType;
    using AddressData = FenviDor.Hmi.Models.Address.AddressData;

    /// <summary>
    /// Representation of a PLC Address which consists of a device ID and raw address string.
    /// </summary>
    internal class AddressViewModel : IAddressSettings
    {
        /// <summary>
        /// Kept as object and cast to INewAddress at each use; it is the address passed to the
        /// constructor and is never replaced.
        /// </summary>
        private readonly object sourceAddress;

        /// <summary>
        /// True only when the source is flagged as a label address and also carries a label id, so
        /// a flag without an id is handled as a plain address everywhere.
        /// </summary>
        private readonly bool isLabelAddress;

        /// <summary>
        /// The label's address from the label service, set only for label addresses and null
        /// otherwise; it is cast both to IWritableAddress and to IAddress, so the object returned
        /// by the service must support both.
        /// </summary>
        private readonly object labelAddress;

        /// <summary>
        /// When true, the main resolver's length comes from GetCombinedRegisterCount instead of the
        /// resolved address length; IsBcd reports this flag.
        /// </summary>
        private readonly bool combine;

        /// <summary>
        /// Stored only to be returned by MultiBitCombine; no calculation here reads it.
        /// </summary>
        private readonly MultiBitCombineDataType? multiBitCombineDataType;

        /// <summary>
        /// Used by the combined length calculation and returned by BitCount; it must be non-null
        /// whenever combine is true.
        /// </summary>
        private readonly int? combinedRegisterCount;
        /// <summary>
        /// Resolver for the main address, always assigned by the constructor.
        /// </summary>
        private readonly IAddressInfo mainAddress;
        /// <summary>
        /// Built only when the resolved raw data has a station address and its use flag is set;
        /// null otherwise.
        /// </summary>
        private readonly IAddressInfo stationAddress;
        /// <summary>
        /// Built only when the source uses an index; null otherwise.
        /// </summary>
        private readonly IAddressInfo indexAddress;
        /// <summary>
        /// Built only for a register with a sub index whose sub-index type is Variable; null for
        /// constant sub indexes or missing raw data.
        /// </summary>
        private readonly IAddressInfo subIndexAddress;

        /// <summary>Initializes a new instance of the <see cref="AddressViewModel"/> class.</summary>
        /// <param name="address">The address information model.</param>
        /// <param name="deviceService">The device service.</param>
        /// <param name="addressLabelService">The address label service.</param>
        /// <param name="deviceTagService">The device tag service.</param>
        /// <param name="variableTagService">The variable tag service.</param>
        /// <param name="hasSubIndex">A value indicating whether the data register has sub index.</param>
        /// <param name="combine">Indicates whether to calculate required register count as combined address.</param>
        /// <param name="multiBitCombineDataType">Multi-bit combine data type.</param>
        /// <param name="combinedRegisterCount">Register count used when combine is true.</param>
        /// <param name="useOnlyReadonlyMacroArguments">Whether to use readonly macro arguments instead of using read & write macro argument when MacroArgumentType is Both.</param>
        public AddressViewModel(
            [NotNull] INewAddress address,
            [NotNull] IReadonlyDeviceService deviceService,
            [NotNull] IReadonlyAddressLabelService addressLabelService,
            IDeviceTagService deviceTagService,
            IVariableTagService variableTagService,
            out bool hasSubIndex,
            bool combine = false,
            MultiBitCombineDataType? multiBitCombineDataType = null,
            int? combinedRegisterCount = null,
            bool useOnlyReadonlyMacroArguments = false)
        {
            // The services are checked before the address, so when several arguments are null the
            // exception names deviceService first.
            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }

            if (addressLabelService == null)
            {
                throw new ArgumentNullException("addressLabelService");
            }

            // A null address throws here, before any field that depends on it is set.
            this.sourceAddress = (address ?? throw new ArgumentNullException(nameof(address)));
            this.isLabelAddress = ((INewAddress)this.sourceAddress).IsLabelAddress
                && ((INewAddress)this.sourceAddress).AddressLabelId.HasValue;

            this.combine = combine;
            this.multiBitCombineDataType = multiBitCombineDataType;
            this.combinedRegisterCount = combinedRegisterCount;

            if (isLabelAddress)
            {
                if (((INewAddress)this.sourceAddress).AddressLabelId.HasValue)
                {
                    // Looks up the label by its id in the service's label collection and keeps
                    // only the label's address.
                    this.labelAddress = addressLabelService.Labels.GetValue(((INewAddress)this.sourceAddress).AddressLabelId.Value).Address;
                }
            }

            INewAddress resolvedAddress;
            // Since isLabelAddress already requires an id, this is true exactly for plain
            // addresses, which are used as given; label addresses are replaced by data converted
            // from the label's address, so the rest of the constructor reads the label's raw data.
            if (!this.isLabelAddress || !((INewAddress)this.sourceAddress).AddressLabelId.HasValue)
            {
                resolvedAddress = (INewAddress)sourceAddress;
            }
            else
            {
                var converted = AddressInfoToNewAddress.AddressInfoToNewAddressData((IAddress)(this.labelAddress));
                resolvedAddress = converted;
            }

            if (this.isLabelAddress)
            {
                // For macro label addresses, the source's data type overrides the converted
                // address's type, but only when the source has one; the cast requires the
                // converted object to be AddressData.
                if (resolvedAddress.AddressType == AddressType.Macro)
                {
                    if (address.DataType.HasValue)
                    {
                        ((AddressData)resolvedAddress).DataType = address.DataType;
                    }
                }

                ((IWritableAddress)this.labelAddress).SetWordCount(address.OccupiedWord);

                // After the source's occupied word count is copied onto the label address, the
                // register is looked up for that label address, and its register count, based on
                // the register's address width, becomes the resolved address length.
                var register = AddressHelper.GetRegister((IAddress)this.labelAddress, deviceService);
                int registerCount = AddressHelper.GetRegisterCount((IAddress)this.labelAddress, register.AddressWidth);

                resolvedAddress.SetAddressLength(registerCount);
            }

            // Must run after isLabelAddress and labelAddress are set, because DeviceId,
            // RegisterIdentity and FormulaRegisterKey read them to choose between label and raw
            // data; the result also sets the caller's hasSubIndex flag.
            IRegister targetRegister = AddressHelper.GetRegister(this.DeviceId(), this.RegisterIdentity(), this.FormulaRegisterKey(), deviceService);
            hasSubIndex = targetRegister.HasSubIndex;

            // With combine true, the length is computed from IsReadOnly, the stored count, the
            // register's address width and Index, and casting a null combinedRegisterCount throws
            // InvalidOperationException; otherwise the resolved address's own length is used.
            int addressLength = combine
                ? AddressHelper.GetCombinedRegisterCount(this.IsReadOnly(), (int)combinedRegisterCount, targetRegister.AddressWidth, this.Index())
                : resolvedAddress.AddressLength;

            // For label addresses, the source's own AddressLength replaces the length chosen
            // above, whether it came from the combined count or from the label-derived length.
            if (this.isLabelAddress)
            {
                if (((INewAddress)sourceAddress).AddressLabelId.HasValue)
                {
                    addressLength = ((INewAddress)sourceAddress).AddressLength;
                }
            }

            // The main resolver gets the resolved address and the final length; the station, sub
            // index and index resolvers below pass null in that position.
            mainAddress = new AddressRegisterResolver(
                        resolvedAddress,
                        deviceService,
                        addressLabelService,
                        deviceTagService,
                        variableTagService,
                        addressLength,
                        true,
                        useOnlyReadonlyMacroArguments);

            // The null-conditional guards against missing raw data, so an address without raw data
            // gets no station resolver.
            stationAddress = (resolvedAddress.Raw?.StationAddress != null && resolvedAddress.Raw.UseStationAddress)
                ? new AddressRegisterResolver(
                    resolvedAddress.Raw.StationAddress,
                    deviceService,
                    addressLabelService,
                    deviceTagService,
                    variableTagService,
                    null,
                    true,
                    useOnlyReadonlyMacroArguments)
                : null;

            // Depends on hasSubIndex from the register lookup above, so it has to be built after
            // that lookup.
            subIndexAddress = (resolvedAddress.Raw != null && hasSubIndex && resolvedAddress.Raw.NewSubAddressIndexType == NumberType.Variable)
                ? new AddressRegisterResolver(
                    resolvedAddress.Raw.NewSubAddressIndex,
                    deviceService,
                    addressLabelService,
                    deviceTagService,
                    variableTagService,
                    null,
                    true,
                    useOnlyReadonlyMacroArguments)
                : null;

            // The index address's data type is normalized before its resolver is built, so the
            // resolver sees the normalized type; this changes the index address object held by the
            // source.
            if (((INewAddress)sourceAddress).UseIndex)
            {
                if (((INewAddress)sourceAddress).IndexAddress != null)
                {
                    this.NormalizeIndexDataType(((INewAddress)sourceAddress).IndexAddress);
                }
            }

            // Uses the source's UseIndex flag even for label addresses.
            indexAddress = ((INewAddress)sourceAddress).UseIndex
                ? new AddressRegisterResolver(
                    ((INewAddress)sourceAddress).IndexAddress,
                    deviceService,
                    addressLabelService,
                    deviceTagService,
                    variableTagService,
                    null,
                    true,
                    useOnlyReadonlyMacroArguments)
                : null;
        }

        /// <inheritdoc />
        /// <summary>Gets the address type.</summary>
        public AddressType AddressType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return GetAddressType(this.sourceAddress);
            }
        }

        /// <inheritdoc />
        /// <summary>Gets the data type.</summary>
        public DataType? DataType
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get
            {
                return ((INewAddress)this.sourceAddress).DataType;
            }
        }

        /// <inheritdoc />
        /// <summary>Gets the device id.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Guid DeviceId()
        {
            // Label addresses take the device id from the label's writable address; plain
            // addresses read it from the raw data, where DeviceId must have a value or Value
            // throws InvalidOperationException.
            if (this.isLabelAddress)
            {
                return GetDeviceId(this.labelAddress);
            }

            return ((IAddressRawData)GetRaw(this.sourceAddress)).DeviceId.Value;
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the register identity.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public RegisterIdentity? RegisterIdentity()
        {
            // Both branches turn a combined register id into a RegisterIdentity; a plain address
            // without a register id yields null, and its Raw must be non-null to reach that check.
            if (this.isLabelAddress)
            {
                return FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(((IWritableAddress)this.labelAddress).RegisterId);
            }

            var registerId = ((INewAddress)this.sourceAddress).Raw.RegisterId;
            if (registerId.HasValue)
            {
                return FenviDor.Hmi.Device.Configuration.RegisterIdentity.FromCombinedRegisterId(registerId.Value.Id);
            }

            return null;
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the formula register key, that gets value of the data register.
        /// </summary>
        /// <returns>The key of formula register.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public FormulaRegisterKey? FormulaRegisterKey()
        {
            // Label addresses return the label's formula register id; plain addresses return the
            // one on the source's raw data.
            if (this.isLabelAddress)
            {
                return ((IWritableAddress)this.labelAddress).FormulaRegisterId;
            }

            return ((INewAddress)this.sourceAddress).Raw.FormulaRegisterId;
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets a value indicating whether use the byte address of the word register.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsReadOnly()
        {
            // Returns the label's UseByteReference flag or the raw UseWordRegisterAsBit flag; the
            // constructor passes this value into the combined register count.
            if (this.isLabelAddress)
            {
                return GetUseByteReference(this.labelAddress);
            }

            return GetUseWordRegisterAsBit(GetRaw(this.sourceAddress));
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the sub-index address.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public uint Index()
        {
            // Returns the label's SubAddress or the raw SubAddress; this value also feeds the
            // combined register count in the constructor.
            if (this.isLabelAddress)
            {
                return GetWritableSubAddress(this.labelAddress);
            }

            return GetRawSubAddress(GetRaw(this.sourceAddress));
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets a value indicating whether use the station address.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsBitAddress()
        {
            // Returns the label's UseStationReference flag or the raw UseStationAddress flag.
            if (this.isLabelAddress)
            {
                return GetUseStationReference(this.labelAddress);
            }

            return GetUseStationAddress(GetRaw(this.sourceAddress));
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets a value indicating whether use index.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsMultiBit()
        {
            // Read from the source even for label addresses; it is the same flag that decides
            // whether the index resolver exists.
            return GetUseIndex(this.sourceAddress);
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets a value indicating whether the register count is calculated as combined address.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsBcd()
        {
            // Returns the combine argument given to the constructor, unchanged.
            return this.combine;
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the multi-bit combine data type.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public MultiBitCombineDataType? MultiBitCombine()
        {
            return this.multiBitCombineDataType;
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the register count used when combine is true.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int? BitCount()
        {
            return this.combinedRegisterCount;
        }

        /// <inheritdoc />
        /// <summary>Gets source address.</summary>
        /// <returns>Source address.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IAddressInfo MainView()
        {
            // Never null once the constructor has finished.
            return this.mainAddress;
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the source address of station.
        /// </summary>
        /// <returns>Source address of station.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IAddressInfo StationView()
        {
            // Null when the raw data has no station address or its use flag is off.
            return this.stationAddress;
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the source address of index.
        /// </summary>
        /// <returns>Source address of index.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IAddressInfo IndexView()
        {
            // Null when the source does not use an index.
            return this.indexAddress;
        }

        /// <inheritdoc />
        /// <summary>Gets a value indicating whether use offset.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsSwapped()
        {
            // This and the next three accessors read the source address directly and ignore the
            // label address.
            return GetUseOffset(this.sourceAddress);
        }

        /// <inheritdoc />
        /// <summary>Gets the offset value, which is only used to address in the same assignment.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Precision()
        {
            // Returns the source's Offset value.
            return GetOffset(this.sourceAddress);
        }

        /// <inheritdoc />
        /// <summary>Gets the word offset value, which is only used to address in the same assignment.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public int Priority()
        {
            // Returns the source's WordOffset value.
            return GetWordOffset(this.sourceAddress);
        }

        /// <inheritdoc />
        /// <summary>Gets a value indicating whether use tag byte.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public bool IsVisible()
        {
            return GetUseTagByteReference(this.sourceAddress);
        }

        /// <inheritdoc />
        /// <summary>Gets the sub-address index type.</summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public NumberType NumberKind()
        {
            // When the source has no raw data but is a label address, the sub-address index type
            // comes from the label's address, converted again into new address data; for example,
            // a label whose converted raw data has type Variable returns Variable. A plain address
            // without raw data reports Constant.
            if (GetRaw(this.sourceAddress) == null
                && this.isLabelAddress
                && ((INewAddress)this.sourceAddress).AddressLabelId.HasValue)
            {
                var labelNewAddress = (INewAddress)ToNewAddress(this.labelAddress);
                return GetNewSubAddressIndexType(GetRaw(labelNewAddress));
            }

            if (GetRaw(this.sourceAddress) == null)
            {
                return NumberType.Constant;
            }

            return GetNewSubAddressIndexType(GetRaw(this.sourceAddress));
        }

        /// <inheritdoc />
        /// <summary>
        /// Gets the source address of the sub-address index.
        /// </summary>
        /// <returns>The address.</returns>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IAddressInfo SubIndexView()
        {
            // Null unless the register has a sub index of Variable type.
            return this.subIndexAddress;
        }

        /// <summary>
        /// Maps the index address's data type to a signed type: UInt and Int become Int, ULong and
        /// Long become Long, and any other value becomes Short. An address with no data type is
        /// left untouched, and the address must be an AddressData instance for the assignment to
        /// succeed.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private void NormalizeIndexDataType(
            [NotNull] INewAddress address)
        {
            var dataType = address.DataType;
            if (!dataType.HasValue)
            {
                return;
            }

            switch (dataType.Value)
            {
                case HmiDataType.UInt:
                case HmiDataType.Int:
                    ((AddressData)address).DataType = HmiDataType.Int;
                    break;
                case HmiDataType.ULong:
                case HmiDataType.Long:
                    ((AddressData)address).DataType = HmiDataType.Long;
                    break;
                default:
                    ((AddressData)address).DataType = HmiDataType.Short;
                    break;
            }
        }

        /// <summary>
        /// Each static helper below casts an object-typed address to one interface and reads one
        /// member; an object of another type throws InvalidCastException.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static AddressType GetAddressType(object a)
        {
            return ((INewAddress)a).AddressType;
        }

        /// <summary>
        /// Reads the device id from a label-side writable address.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Guid GetDeviceId(object a)
        {
            return ((IWritableAddress)a).DeviceId;
        }

        /// <summary>
        /// Returns the raw data as object, which can be null; NumberKind checks for this.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object GetRaw(object a)
        {
            return ((INewAddress)a).Raw;
        }

        /// <summary>
        /// Label-side counterpart of GetUseWordRegisterAsBit, used by IsReadOnly.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseByteReference(object a)
        {
            return ((IWritableAddress)a).UseByteReference;
        }

        /// <summary>
        /// Raw-data counterpart of GetUseByteReference.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseWordRegisterAsBit(object a)
        {
            return ((IAddressRawData)a).UseWordRegisterAsBit;
        }

        /// <summary>
        /// Reads the sub address from a label-side writable address.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetWritableSubAddress(object a)
        {
            return ((IWritableAddress)a).SubAddress;
        }

        /// <summary>
        /// Reads the sub address from raw data, which must be non-null.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static uint GetRawSubAddress(object a)
        {
            return ((IAddressRawData)a).SubAddress;
        }

        /// <summary>
        /// Label-side counterpart of GetUseStationAddress.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseStationReference(object a)
        {
            return ((IWritableAddress)a).UseStationReference;
        }

        /// <summary>
        /// Raw-data flag that IsBitAddress returns for plain addresses.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseStationAddress(object a)
        {
            return ((IAddressRawData)a).UseStationAddress;
        }

        /// <summary>
        /// Same UseIndex flag the constructor checks before building the index resolver.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseIndex(object a)
        {
            return ((INewAddress)a).UseIndex;
        }

        /// <summary>
        /// Read from the source address only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseOffset(object a)
        {
            return ((INewAddress)a).UseOffset;
        }

        /// <summary>
        /// Read from the source address only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetOffset(object a)
        {
            return ((INewAddress)a).Offset;
        }

        /// <summary>
        /// Read from the source address only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static int GetWordOffset(object a)
        {
            return ((INewAddress)a).WordOffset;
        }

        /// <summary>
        /// Read from the source address only.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static bool GetUseTagByteReference(object a)
        {
            return ((INewAddress)a).UseTagByteReference;
        }

        /// <summary>
        /// Converts a label's IAddress into new address data; NumberKind calls this each time it
        /// needs the label's raw data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static object ToNewAddress(object a)
        {
            return AddressInfoToNewAddress.AddressInfoToNewAddressData((IAddress)a);
        }

        /// <summary>
        /// Reads the sub-address index type from raw data; the caller must pass non-null raw data.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static NumberType GetNewSubAddressIndexType(object a)
        {
            return ((IAddressRawData)a).NewSubAddressIndexType;
        }
    }
}
