/*
 * Adapts a writable HMI address to the address-settings interface, with all state set once in the
 * constructor. The constructor rejects a null address, device service or label service, then wraps
 * the address and builds device-address views for the main address and, when their flags are set,
 * for the station reference, the address reference and the sub-index. Scalar members read a
 * property of the wrapper on each call, while the view members return the views stored at
 * construction, which may be null.
 */
using System;

namespace Hmi.AddressBindings
{
    internal class AddressBinding : AddressSettings.IAddressSettings
    {
        /// <summary>
        /// The wrapper is held as object, so each forwarding member casts it back to IAddress on
        /// every call. The result is the named wrapper property, whatever the member is called: for
        /// example IsReadOnly returns UseByteReference.
        /// </summary>
        public FenviDor.Hmi.Address.AddressType AddressType => ((FenviDor.Hmi.Address.IAddress)this.wrappedAddress).AddressType;
        public FenviDor.Hmi.DataType? DataType => ((FenviDor.Hmi.Address.IAddress)this.wrappedAddress).DataType;
        public bool IsReadOnly() => ((FenviDor.Hmi.Address.IAddress)this.wrappedAddress).UseByteReference;
        public uint Index() => ((FenviDor.Hmi.Address.IAddress)this.wrappedAddress).SubAddress;
        public bool IsBitAddress() => ((FenviDor.Hmi.Address.IAddress)this.wrappedAddress).UseStationReference;
        public bool IsMultiBit() => ((FenviDor.Hmi.Address.IAddress)this.wrappedAddress).UseAddressReference;
        public bool IsBcd() => ((FenviDor.Hmi.Address.IAddress)this.wrappedAddress).IsCombinedBits;
        public FenviDor.Hmi.MultiBitCombineDataType? MultiBitCombine() => ((FenviDor.Hmi.Address.IAddress)this.wrappedAddress).MultiBitCombineDataType;
        public int? BitCount() => ((FenviDor.Hmi.Address.IAddress)this.wrappedAddress).CombinedBitsCount;
        /// <summary>
        /// Views are returned exactly as built; StationView and IndexView are null when the address
        /// had UseStationReference or UseAddressReference off.
        /// </summary>
        public AddressInfos.IAddressInfo MainView() => this.mainView;
        public AddressInfos.IAddressInfo StationView() => this.stationView;
        public AddressInfos.IAddressInfo IndexView() => this.addressReferenceView;
        public int Priority() => ((FenviDor.Hmi.Address.IAddress)this.wrappedAddress).WordOffset;
        public bool IsVisible() => ((FenviDor.Hmi.Address.IAddress)this.wrappedAddress).UseTagByteReference;
        public bool IsSwapped() => ((FenviDor.Hmi.Address.IAddress)this.wrappedAddress).UseOffset;
        public int Precision() => ((FenviDor.Hmi.Address.IAddress)this.wrappedAddress).Offset;
        public FenviDor.Hmi.NumberType NumberKind() => ((FenviDor.Hmi.Address.IAddress)this.wrappedAddress).NewSubAddressIndexType;

        /// <summary>
        /// Holds the AddressWrapper built in the constructor; it is the only source for the scalar
        /// members.
        /// </summary>
        private readonly object wrappedAddress;
        private readonly AddressInfos.IAddressInfo mainView;
        private readonly AddressInfos.IAddressInfo stationView;
        private readonly AddressInfos.IAddressInfo addressReferenceView;
        private readonly AddressInfos.IAddressInfo subIndexView;

        /// <summary>
        /// Null unless the register check in the constructor passed.
        /// </summary>
        public AddressInfos.IAddressInfo SubIndexView() => this.subIndexView;

        public AddressBinding(
          FenviDor.Hmi.Address.IWritableAddress address,
          [Torvoto.Annotations.NotNull] FenviDor.Hmi.Device.IReadonlyDeviceService deviceService,
          [Torvoto.Annotations.NotNull] FenviDor.Hmi.AddressLabel.IReadonlyAddressLabelService addressLabelService,
          DeviceTagAccess.IDeviceTagService deviceTagService,
          VariableTags.IVariableTagService variableTagService,
          bool wrapFlag = false,
          bool useRegisterId = false,
          uint registerId = 0,
          FenviDor.Hmi.Device.Configuration.AddressWidthType addressWidthType = FenviDor.Hmi.Device.Configuration.AddressWidthType.Auto)
        {
            // Only these three arguments are checked; deviceTagService and variableTagService may
            // be null and are passed on unchanged to every view.
            if (address == null)
                throw new ArgumentNullException(nameof(address));
            if (deviceService == null)
                throw new ArgumentNullException(nameof(deviceService));
            if (addressLabelService == null)
                throw new ArgumentNullException(nameof(addressLabelService));

            // The fourth wrapper argument is always true, and wrapFlag is forwarded.
            this.wrappedAddress = new FenviDor.Hmi.Address.AddressWrapper(address, addressLabelService, deviceService, true, wrapFlag);

            // Only the main view and the sub-index view receive wrapFlag, useRegisterId,
            // registerId and addressWidthType; the station and reference views below use false,
            // false, 0 and Auto.
            this.mainView = new AddressWrapping.DeviceAddress(address, deviceService, addressLabelService, deviceTagService, variableTagService, new int?(), wrapFlag, useRegisterId, registerId, addressWidthType);
            this.stationView = address.UseStationReference ? new AddressWrapping.DeviceAddress(address.StationAddress, deviceService, addressLabelService, deviceTagService, variableTagService, new int?(), false, false, 0U, FenviDor.Hmi.Device.Configuration.AddressWidthType.Auto) : null;
            this.addressReferenceView = address.UseAddressReference ? new AddressWrapping.DeviceAddress(address.AddressReference, deviceService, addressLabelService, deviceTagService, variableTagService, new int?(), false, false, 0U, FenviDor.Hmi.Device.Configuration.AddressWidthType.Auto) : null;

            // The register is resolved only to decide whether a sub-index view is built.
            FenviDor.Hmi.Device.Configuration.IRegister register;
            if (useRegisterId)
            {
                // useRegisterId takes precedence, so a label address is resolved by register id
                // here, not through its label.
                register = FenviDor.Hmi.Address.AddressHelper.GetRegisterRegid(address, deviceService, registerId, addressWidthType);
            }
            else if (address.IsLabelAddress)
            {
                // A label id with no matching label leaves the register null, so no sub-index view
                // is built.
                FenviDor.Hmi.AddressLabel.IAddressLabel addressLabel = addressLabelService.Labels.TryGetValue(address.AddressLabelId);
                register = addressLabel != null ? FenviDor.Hmi.Address.AddressHelper.GetRegister(addressLabel.Address, deviceService) : null;
            }
            else
            {
                // Plain addresses resolve their register directly from the address.
                register = FenviDor.Hmi.Address.AddressHelper.GetRegister(address, deviceService);
            }

            // Sub-index view exists only when a register was resolved, that register has a
            // sub-index, the address carries a sub-address index, and the index type is Variable;
            // any other index type leaves it null.
            this.subIndexView = register != null && register.HasSubIndex && address.NewSubAddressIndex != null && address.NewSubAddressIndexType == FenviDor.Hmi.NumberType.Variable ? new AddressWrapping.DeviceAddress(address.NewSubAddressIndex, deviceService, addressLabelService, deviceTagService, variableTagService, new int?(), wrapFlag, useRegisterId, registerId, addressWidthType) : null;
        }
    }
}
