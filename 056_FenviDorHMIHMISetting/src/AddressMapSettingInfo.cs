/*
 * Holds one editable address-map entry as a CSLA business object backed by an
 * AddressMapSettingData record. Load copies the record's fields into registered properties and
 * builds the MapAddress child through the resolver, bound to the device and label services it
 * receives. Those services are kept for Reload and for the business rule, so Load must run before
 * either of them. After loading, setting AddressType through its property fires AddressTypeRule,
 * which replaces MapAddress with a fresh bit or UShort word address.
 */
namespace FenviDor.HMI.HMISetting {
    using System;
    using System.ComponentModel;
    using Csla;
    using Csla.Rules;
    using CommonRules = Csla.Rules.CommonRules;
    using Torvoto.Annotations;
    using Torvoto.Infrastructure;
    using FenviDor.Hmi;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Hmi.Models.AddrMap;
    using FenviDor.Models.HMI;
    using FenviDor.Model;

    public class AddressMapSettingInfo
        : DataModelBase<AddressMapSettingInfo, AddressMapSettingData> {
        /// <summary>
        /// Creates the NewAddressInfo instances for MapAddress, both in Load and in
        /// AddressTypeRule.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Set only by Load, which rejects a null service.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }
        public IAddressLabelService AddressLabelService { get; private set; }

        public static readonly PropertyInfo<string> DescriptionProperty = RegisterProperty<string>(c => c.Description);
        public string Description {
            get { return this.GetProperty(DescriptionProperty); }
            set { this.SetProperty(DescriptionProperty, value); }
        }


        public static readonly PropertyInfo<AddressType> AddressTypeProperty = RegisterProperty<AddressType>(c => c.AddressType);
        public AddressType AddressType {
            get { return this.GetProperty(AddressTypeProperty); }
            set { this.SetProperty(AddressTypeProperty, value); }
        }

        #region ReadWriteType

        public static readonly PropertyInfo<ReadWriteType> ReadWriteTypeProperty = RegisterProperty<ReadWriteType>(c => c.ReadWriteType);
        public ReadWriteType ReadWriteType {
            get { return this.GetProperty(ReadWriteTypeProperty); }
            set { this.SetProperty(ReadWriteTypeProperty, value); }
        }

        #endregion

        #region RegId

        public static readonly PropertyInfo<uint> RegIdProperty = RegisterProperty<uint>(c => c.RegId);
        public uint RegId {
            get { return this.GetProperty(RegIdProperty); }
            set { this.SetProperty(RegIdProperty, value); }
        }

        #endregion

        #region MainAddress

        public static readonly PropertyInfo<int> MainAddressProperty = RegisterProperty<int>(c => c.MainAddress);
        public int MainAddress {
            get { return this.GetProperty(MainAddressProperty); }
            set { this.SetProperty(MainAddressProperty, value); }
        }

        #endregion

        #region Length

        public static readonly PropertyInfo<int> LengthProperty = RegisterProperty<int>(c => c.Length);
        public int Length {
            get { return this.GetProperty(LengthProperty); }
            set { this.SetProperty(LengthProperty, value); }
        }

        #endregion

        #region MapAddress

        /// <summary>
        /// Registered as a child, so CSLA folds its dirty and valid state into this object's.
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> MapAddressProperty = RegisterProperty<NewAddressInfo>(c => c.MapAddress, RelationshipTypes.Child);
        public NewAddressInfo MapAddress {
            get { return this.GetProperty(MapAddressProperty); }
            set { this.SetProperty(MapAddressProperty, value); }
        }

        #endregion

        #region ByteOrderDecimal

        /// <summary>
        /// Both byte-order values are kept as ints, but AddressMapBinHelper writes each one as a
        /// single byte and throws for values outside 0–255.
        /// </summary>
        public static readonly PropertyInfo<int> WordByteOrderProperty = RegisterProperty<int>(c => c.WordByteOrder);
        public int WordByteOrder {
            get { return this.GetProperty(WordByteOrderProperty); }
            set { this.SetProperty(WordByteOrderProperty, value); }
        }

        #endregion


        #region ByteOrderDWord

        public static readonly PropertyInfo<int> DWordByteOrderProperty = RegisterProperty<int>(c => c.DWordByteOrder);
        public int DWordByteOrder {
            get { return this.GetProperty(DWordByteOrderProperty); }
            set { this.SetProperty(DWordByteOrderProperty, value); }
        }

        #endregion

        #region AddrMapId

        public static readonly PropertyInfo<int> AddrMapIdProperty = RegisterProperty<int>(c => c.AddrMapId);
        public int AddrMapId {
            get { return this.GetProperty(AddrMapIdProperty); }
            set { this.SetProperty(AddrMapIdProperty, value); }
        }

        #endregion


        /// <summary>
        /// Only the resolver is set here; the services and Data arrive with Load.
        /// </summary>
        public AddressMapSettingInfo(
            [NotNull] IDependencyResolver resolver)

        {
            if (resolver == null) {
                throw new ArgumentNullException(nameof(resolver));
            }

            _resolver = resolver;
        }

        /// <summary>
        /// Rebuilds every property, including a new MapAddress, from the current Data, which
        /// discards unsaved edits. It then raises one change notification covering all properties.
        /// It depends on the Data and services that Load stored.
        /// </summary>
        public void Reload() {
            this.Load(this.Data, this.DeviceService, this.AddressLabelService);
            OnUnknownPropertyChanged();
        }

        /// <summary>
        /// Runs CSLA's change handling for MapAddress (its rules, dirty marking and
        /// PropertyChanged). This lets an address object edited in place count as a change to this
        /// entry.
        /// </summary>
        public void NotifyChanged() {
            PropertyHasChanged(MapAddressProperty);
        }
        public AddressMapSettingInfo Load(

                                [NotNull] AddressMapSettingData data,
                                [NotNull] IDeviceService deviceService,
                                [NotNull] IAddressLabelService addressLabelService)

        {
            if (data == null) {
                throw new ArgumentNullException(nameof(data));
            }

            if (deviceService == null) {
                throw new ArgumentNullException(nameof(deviceService));
            }

            if (addressLabelService == null) {
                throw new ArgumentNullException(nameof(addressLabelService));
            }

            // These are stored before the properties are copied because building MapAddress,
            // Reload and AddressTypeRule all read them.
            this.Data = data;
            this.DeviceService = deviceService;
            this.AddressLabelService = addressLabelService;

            // Suppresses business rules while the fields are copied, so assigning AddressType does
            // not make AddressTypeRule build a throwaway address. MapAddress is then taken from
            // the stored record.
            using (BypassPropertyChecks) {
                this.Description = data.Description;
                this.AddressType = data.AddressType;
                this.ReadWriteType = data.ReadWriteType;
                this.RegId = data.RegId;
                this.MainAddress = data.MainAddress;
                this.Length = data.Length;
                // The stored address is loaded as Bit when AddressType is Bit, otherwise as a
                // UShort table.
                this.MapAddress = this._resolver.Resolve<NewAddressInfo>().Load(data.MapAddress, this.DeviceService, this.AddressLabelService, data.AddressType == AddressType.Bit ? DataTypeCase.Bit : DataTypeCase.UShortTable, true, true);
                this.WordByteOrder = data.WordByteOrder;
                this.DWordByteOrder = data.DWordByteOrder;
                this.AddrMapId = data.AddrMapId;
            }

            return this;
        }


        protected override void AddBusinessRules() {
            base.AddBusinessRules();
            // Whenever AddressType changes, the rules attached to MapAddress are checked as well.
            BusinessRules.AddRule(new CommonRules.Dependency(AddressTypeProperty, MapAddressProperty));
            BusinessRules.AddRule(new AddressTypeRule());
        }

        #region BusinessRules

        private class AddressTypeRule : PropertyRule {
            public AddressTypeRule()
                : base(AddressTypeProperty) {
                    // The rule runs only when AddressType itself is set: not as an affected
                    // property, and not in a full CheckRules pass. Revalidating the object
                    // therefore never resets an address the user chose.
                    CanRunAsAffectedProperty = false;
                    CanRunInCheckRules = false;
                    // Declaring MapAddress as affected allows the rule to write an output value
                    // for it.
                    AffectedProperties.Add(MapAddressProperty);
                }

            protected override void Execute(RuleContext context) {
                var model = (AddressMapSettingInfo)context.Target;
                // Bit gets a new bit address, and every other AddressType gets a UShort word
                // address with the same DataTypeCase mapping Load uses. Either way, changing the
                // type discards the previously chosen address.
                if (model.AddressType == AddressType.Bit) {
                    model.AddOutValueAndSyncData(context, MapAddressProperty,
                        model._resolver.Resolve<NewAddressInfo>().Load(
                            AddressData.CreateBit(model.DeviceService), model.DeviceService, model.AddressLabelService, DataTypeCase.Bit, true, true));
                    return;
                }

                model.AddOutValueAndSyncData(context, MapAddressProperty,
                    model._resolver.Resolve<NewAddressInfo>().Load(
                        AddressData.CreateWord(model.DeviceService, DataType.UShort, true), model.DeviceService, model.AddressLabelService, DataTypeCase.UShortTable, true, true));
            }
        }

        #endregion
    }
}
