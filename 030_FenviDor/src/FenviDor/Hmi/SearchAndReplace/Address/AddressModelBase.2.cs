/*
 * Holds the editable address settings for a search-and-replace form as a CSLA business object:
 * address type, device, register or formula register, station, speed, sub-address index and tag
 * name. DataPortal_Create must run first, because it stores the device service that every lookup
 * and rule depends on. It then fills the device list, picks the first device and builds the
 * register lists. Later edits flow through PropertyHasChanged, which rebuilds the register lists
 * or re-resolves the selected Register object. Devices of type RECI take a formula-register path;
 * all other devices take the IHasRegisters path. SaveToOptions copies the chosen values out to an
 * options object.
 */
namespace FenviDor.Hmi.SearchAndReplace.Address {
    using System;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using ContinuousLinq;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.FormulaLibrary;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Models.HMI;
    using FenviDor.Models.HMI.Address;
    using Csla;
    using Csla.Core;
    using Csla.Rules.CommonRules;

    /// <summary>
    /// Generic over the concrete subclass so that CSLA's RegisterProperty lambdas and
    /// BusinessBase&lt;T&gt; can refer to the derived type.
    /// </summary>
    [Serializable]
    public abstract class AddressModelBase<T> : BusinessBase<T>, IHasRegister where T : AddressModelBase<T> {
        /// <summary>
        /// The NonSerialized and NotUndoable fields below are runtime lookups and UI lists,
        /// excluded from both serialization and CSLA undo. Only the registered properties further
        /// down carry the saved state.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private IDeviceService deviceService;

        [NonSerialized]
        [NotUndoable]
        private IDevice device;

        [NonSerialized]
        [NotUndoable]
        private IRegister register;

        [NonSerialized]
        [NotUndoable]
        private ReadOnlyContinuousCollection<DeviceItem> devices;

        [NonSerialized]
        [NotUndoable]
        private ObservableCollection<RegisterItem> registers;

        [NonSerialized]
        [NotUndoable]
        private ReadOnlyContinuousCollection<FormulaRegisterItem> formulaRegisters;

        /// <summary>
        /// Created once with the object and never replaced, so the Speeds property needs no setter
        /// or change notification.
        /// </summary>
        [NonSerialized]
        [NotUndoable]
        private readonly SpeedCollection speeds = new SpeedCollection();

        /// <summary>
        /// Every PropertyInfo below is backed by CSLA field storage. Through SetProperty, a change
        /// to one of them runs its business rules and then calls PropertyHasChanged.
        /// </summary>
        public static readonly PropertyInfo<AddressType> AddressTypeProperty = RegisterProperty<AddressType>(c => c.AddressType);

        public static readonly PropertyInfo<Guid?> DeviceIdProperty = RegisterProperty<Guid?>(c => c.DeviceId);

        public static readonly PropertyInfo<RegisterIdentity?> RegisterIdProperty = RegisterProperty<RegisterIdentity?>(c => c.RegisterId);

        public static readonly PropertyInfo<FormulaRegisterKey?> FormulaRegisterIdProperty = RegisterProperty<FormulaRegisterKey?>(c => c.FormulaRegisterId);

        public static readonly PropertyInfo<bool> UseWordRegisterAsBitProperty = RegisterProperty<bool>(c => c.UseWordRegisterAsBit);

        public static readonly PropertyInfo<bool> ByRegisterProperty = RegisterProperty<bool>(c => c.ByRegister);

        public static readonly PropertyInfo<bool> ByStationProperty = RegisterProperty<bool>(c => c.ByStation);

        public static readonly PropertyInfo<int> StationNoProperty = RegisterProperty<int>(c => c.StationNo);

        public static readonly PropertyInfo<uint> SubAddressIndexProperty = RegisterProperty<uint>(c => c.SubAddressIndex);

        public static readonly PropertyInfo<bool> BySpeedProperty = RegisterProperty<bool>(c => c.BySpeed);

        public static readonly PropertyInfo<SpeedType> SpeedProperty = RegisterProperty<SpeedType>(c => c.Speed);

        public static readonly PropertyInfo<NumberType> NewSubAddressIndexTypeProperty = RegisterProperty<NumberType>(c => c.NewSubAddressIndexType);

        public static readonly PropertyInfo<string> TagNameProperty = RegisterProperty<string>(c => c.TagName);

        [CanBeNull]
        public IDevice Device {
            get => device;
            // The reference-equality check skips notification when the same device object is
            // assigned again.
            private set {
                if (value == device) {
                    return;
                }

                device = value;
                OnPropertyChanged("Device");
            }
        }

        /// <summary>
        /// This is the register resolved from RegisterId or FormulaRegisterId. It is null when no
        /// device, no id or no match exists.
        /// </summary>
        [CanBeNull]
        public IRegister Register {
            get => register;
            // Raising "Register" through the OnPropertyChanged override also re-runs the
            // SubAddressIndex rule.
            private set {
                if (value == register) {
                    return;
                }

                register = value;
                OnPropertyChanged("Register");
            }
        }

        [NotNull]
        public ReadOnlyContinuousCollection<DeviceItem> Devices {
            get => devices;
            private set {
                if (value == devices) {
                    return;
                }

                devices = value;
                OnPropertyChanged("Devices");
            }
        }

        [NotNull]
        public ObservableCollection<RegisterItem> Registers {
            get => registers;
            private set {
                if (value == registers) {
                    return;
                }

                registers = value;
                OnPropertyChanged("Registers");
            }
        }

        /// <summary>
        /// This is null whenever the current device is not RECI, because RefillDeviceAndRegisters
        /// clears it.
        /// </summary>
        [CanBeNull]
        public ReadOnlyContinuousCollection<FormulaRegisterItem> FormulaRegisters {
            get => formulaRegisters;
            private set {
                if (value == formulaRegisters) {
                    return;
                }

                formulaRegisters = value;
                OnPropertyChanged("FormulaRegisters");
            }
        }

        [NotNull]
        public SpeedCollection Speeds {
            get => speeds;
        }

        public AddressType AddressType {
            get { return GetProperty(AddressTypeProperty); }
            set { SetProperty(AddressTypeProperty, value); }
        }

        public Guid? DeviceId {
            get { return GetProperty(DeviceIdProperty); }
            set { SetProperty(DeviceIdProperty, value); }
        }

        public RegisterIdentity? RegisterId {
            get { return GetProperty(RegisterIdProperty); }
            set { SetProperty(RegisterIdProperty, value); }
        }

        public FormulaRegisterKey? FormulaRegisterId {
            get { return GetProperty(FormulaRegisterIdProperty); }
            set { SetProperty(FormulaRegisterIdProperty, value); }
        }

        public bool UseWordRegisterAsBit {
            get { return GetProperty(UseWordRegisterAsBitProperty); }
            set { SetProperty(UseWordRegisterAsBitProperty, value); }
        }

        public bool ByRegister {
            get { return GetProperty(ByRegisterProperty); }
            set { SetProperty(ByRegisterProperty, value); }
        }

        public bool ByStation {
            get { return GetProperty(ByStationProperty); }
            set { SetProperty(ByStationProperty, value); }
        }

        public int StationNo {
            get { return GetProperty(StationNoProperty); }
            set { SetProperty(StationNoProperty, value); }
        }

        public uint SubAddressIndex {
            get { return GetProperty(SubAddressIndexProperty); }
            set { SetProperty(SubAddressIndexProperty, value); }
        }

        public bool BySpeed {
            get { return GetProperty(BySpeedProperty); }
            set { SetProperty(BySpeedProperty, value); }
        }

        public SpeedType Speed {
            get { return GetProperty(SpeedProperty); }
            set { SetProperty(SpeedProperty, value); }
        }

        public NumberType NewSubAddressIndexType {
            get { return GetProperty(NewSubAddressIndexTypeProperty); }
            set { SetProperty(NewSubAddressIndexTypeProperty, value); }
        }

        public string TagName {
            get { return GetProperty(TagNameProperty); }
            set { SetProperty(TagNameProperty, value); }
        }

        /// <summary>
        /// Sets up the initial state in order: the service, ByRegister, the device list, the first
        /// device, then the dependent register lists.
        /// </summary>
        [UsedImplicitly]
        [RunLocal]
        protected virtual void DataPortal_Create([NotNull] IDeviceService deviceService) {
            this.deviceService = deviceService;

            // Bypassing property checks stops the ByRegister default from running rules or
            // PropertyHasChanged.
            using (BypassPropertyChecks) {
                ByRegister = true;
            }

            // This assignment is not bypassed, so it triggers PropertyHasChanged, which calls
            // DeviceChanged.
            RefillDevices();
            if (Devices.Count > 0) {
                DeviceId = Devices[0].Id;
            }

            // When the device list is empty, DeviceId stays null and this explicit call is what
            // sets Device to null and leaves Registers empty.
            DeviceChanged();
        }

        /// <summary>
        /// A new Register changes what SubAddressIndex must satisfy, so that rule is re-checked
        /// before the change is passed on to listeners.
        /// </summary>
        protected override void OnPropertyChanged(string propertyName) {
            if (propertyName == "Register") {
                CheckRuleAndNotify(SubAddressIndexProperty);
            }

            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Notifies each property name that the CSLA rule check reports as affected, so bound error
        /// indicators refresh.
        /// </summary>
        protected void CheckRuleAndNotify([NotNull] IPropertyInfo propertyInfo) {
            foreach (string propertyName in BusinessRules.CheckRules(propertyInfo)) {
                OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// Routes each change to the rebuild it needs. Address type and the word-as-bit flag change
        /// which register widths qualify, so the lists are refilled. A new DeviceId needs a full
        /// device reload. Either id change only re-resolves Register.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property) {
            if (property == AddressTypeProperty) {
                UpdateDeviceAndRegister();
            } else if (property == DeviceIdProperty) {
                DeviceChanged();
            } else if (property == RegisterIdProperty) {
                UpdateRegister();
            } else if (property == FormulaRegisterIdProperty) {
                UpdateRegister();
            } else if (property == UseWordRegisterAsBitProperty) {
                UpdateDeviceAndRegister();
            }

            base.PropertyHasChanged(property);
        }

        /// <summary>
        /// The register and formula-register rules depend on the device type, not just on their own
        /// values. Both are re-checked here even when the ids themselves did not change.
        /// </summary>
        private void DeviceChanged() {
            // A DeviceId that is not found in the service yields whatever TryGetValue returns for
            // a missing key, and the rest of this method proceeds from that.
            Device = DeviceId == null ? null : deviceService.Devices.TryGetValue(DeviceId.Value);
            UpdateDeviceAndRegister();
            UpdateRegister();

            foreach (string propertyName in BusinessRules.CheckRules(RegisterIdProperty)) {
                OnPropertyChanged(propertyName);
            }

            foreach (string propertyName in BusinessRules.CheckRules(FormulaRegisterIdProperty)) {
                OnPropertyChanged(propertyName);
            }
        }

        /// <summary>
        /// A null Device falls through to RefillDeviceAndRegisters, which clears the register list
        /// and RegisterId.
        /// </summary>
        private void UpdateDeviceAndRegister() {
            if (Device?.DeviceType == DeviceType.RECI) {
                RefillDeviceAndRegisters2();
            } else {
                RefillDeviceAndRegisters();
            }
        }

        private void RefillDevices() {
            Devices = deviceService.GetDeviceItemsForAddress();
        }

        /// <summary>
        /// Rebuilds the plain register list and selects its first entry. Setting RegisterId
        /// re-enters PropertyHasChanged and resolves Register.
        /// </summary>
        private void RefillDeviceAndRegisters() {
            if (Device == null) {
                Registers = new ObservableCollection<RegisterItem>();
                RegisterId = null;
                return;
            }

            // A non-RECI device whose configuration does not implement IHasRegisters is treated as
            // an error rather than an empty list.
            var hasRegister = Device.GetConfiguration() as IHasRegisters;
            if (hasRegister == null) {
                throw new InvalidOperationException("Current device do not have registers.");
            }

            // Only registers whose width fits the current AddressType are kept. For example, with
            // AddressType Word, Word and DWord registers stay and Bit registers are dropped.
            Registers = new ObservableCollection<RegisterItem>(hasRegister.Registers
                                                                          .Where(t => SupportedByAddressType(t.AddressWidth))
                                                                          .Select(t => new RegisterItem(t.GetRegisterId(), t.Name)));

            // An empty filtered list leaves RegisterId null, which the RegisterId rule reports as
            // an error.
            RegisterId = Registers.Count <= 0 ? (RegisterIdentity?)null :Registers[0].Id;
            FormulaRegisters = null;
        }

        /// <summary>
        /// Mirrors RefillDeviceAndRegisters for RECI devices, using formula registers instead of
        /// plain ones.
        /// </summary>
        private void RefillDeviceAndRegisters2() {
            // The direct cast throws if a RECI device does not implement IRecipeDevice.
            var iRecipeDevice = (IRecipeDevice)Device;
            var formulaRegisters = iRecipeDevice.GetConfiguration().ObservableRegisters;
            // The ContinuousLinq Where and Select produce a read-only view that keeps following
            // changes in ObservableRegisters, rather than a one-time copy.
            FormulaRegisters = formulaRegisters.Where(t => SupportedByAddressType(t.AddressWidth))
                                              .Select(t => new FormulaRegisterItem(t.Key, t.Name));
            // Assigning FormulaRegisterId re-enters PropertyHasChanged, which calls
            // UpdateRegister to resolve Register.
            FormulaRegisterId = FormulaRegisters.Count <= 0 ? (FormulaRegisterKey?)null : FormulaRegisters[0].Id;
            Registers = new ObservableCollection<RegisterItem>();
        }

        /// <summary>
        /// Uses the same device-type split as UpdateDeviceAndRegister, so the id that gets resolved
        /// matches the list that was filled.
        /// </summary>
        private void UpdateRegister() {
            if (Device?.DeviceType == DeviceType.RECI) {
                UpdateFormulaRegister();
            } else {
                UpdateDeviceRegister();
            }
        }

        private void UpdateFormulaRegister() {
            var iRecipeDevice = (IRecipeDevice)Device;
            FormulaRegisterKey? formulaRegisterId = FormulaRegisterId;
            Register = formulaRegisterId == null
                        ? null
                        : iRecipeDevice.GetConfiguration().TryGetRegister(formulaRegisterId.Value);
        }

        /// <summary>
        /// Resolves the register in three steps: no device gives null, no id gives null, otherwise
        /// the register is looked up by the identity's Id and AddressWidthType.
        /// </summary>
        private void UpdateDeviceRegister() {
            if (Device == null) {
                Register = null;
                return;
            }

            RegisterIdentity? registerId = RegisterId;
            if (registerId == null) {
                Register = null;
                return;
            }

            var hasRegister = Device.GetConfiguration() as IHasRegisters;
            // Same configuration requirement as RefillDeviceAndRegisters: a device without
            // IHasRegisters throws here too.
            if (hasRegister == null) {
                throw new InvalidOperationException("Current device do not have registers.");
            }

            Register = hasRegister.GetRegister(registerId.Value.Id, registerId.Value.AddressWidthType);
        }

        /// <summary>
        /// Decides whether a register width can serve the current address type. Bit accepts Bit, or
        /// Word and DWord when UseWordRegisterAsBit is set. Word accepts Word and DWord.
        /// </summary>
        private bool SupportedByAddressType(AddressWidthType addressWidthType) {
            switch (AddressType) {
                case AddressType.Bit:
                    if (UseWordRegisterAsBit) {
                        if (addressWidthType == AddressWidthType.DWord) {
                            return true;
                        } else {
                            return addressWidthType == AddressWidthType.Word;
                        }
                    } else {
                        return addressWidthType == AddressWidthType.Bit;
                    }

                case AddressType.Word:
                    if (addressWidthType == AddressWidthType.DWord) {
                        return true;
                    } else {
                        return addressWidthType == AddressWidthType.Word;
                    }

                // Any AddressType other than Bit or Word throws. Refilling the lists with such a
                // value fails instead of producing an empty list.
                default:
                    throw new InvalidOperationException("Unknown address type " + AddressType.ToString());
            }
        }

        /// <summary>
        /// Registers four rules. DeviceId must be set and exist in the service. RegisterId is
        /// required only for non-RECI devices, and FormulaRegisterId only for RECI devices.
        /// SubAddressIndex is checked by its own rule.
        /// </summary>
        protected override void AddBusinessRules() {
             // Make sure DeviceId is not empty.
            BusinessRules.AddRule(new Lambda(DeviceIdProperty, context => {
                // The target is cast to the base type so the rule can read private fields such as
                // deviceService.
                var target = (AddressModelBase<T>)context.Target;
                Guid? deviceId = target.DeviceId;
                if (deviceId == null) {
                    context.AddErrorResult(DeviceIdProperty, AddressChecker.GetDeviceCanNotEmptyMessage());
                } else {
                    //Make sure the device with the DeviceId exists.
                    if (!target.deviceService.Devices.Contains(deviceId.Value)) {
                        // This error is added without a property argument, unlike the empty-device
                        // error above, so CSLA attaches it to the rule's primary property.
                        context.AddErrorResult(AddressChecker.GetDeviceNotExistsMessage());
                    }
                }
            }));
             
            //// Make sure RegisterId is not empty.
            BusinessRules.AddRule(new Lambda(RegisterIdProperty, context => {
                var target = (AddressModelBase<T>)context.Target;
                // With no device, only the DeviceId rule reports, so the register rule adds
                // nothing.
                if (target.Device == null) {
                    return;
                }

                if (target.Device.DeviceType == DeviceType.RECI) {
                    return;
                }

                RegisterIdentity? registerId = target.RegisterId;
                if (registerId == null) {
                    context.AddErrorResult(AddressChecker.GetRegisterCanNotEmptyMessage());
                }
            }));

             // Make sure FormulaRegisterId is not empty.
            BusinessRules.AddRule(new Lambda(FormulaRegisterIdProperty, context => {
                var target = (AddressModelBase<T>)context.Target;
                if (target.Device == null) {
                    return;
                }

                // This rule is the inverse of the RegisterId rule: exactly one of the two register
                // ids is required, depending on whether the device is RECI.
                if (target.Device.DeviceType != DeviceType.RECI) {
                    return;
                }

                FormulaRegisterKey? keyId = target.FormulaRegisterId;
                if (keyId == null) {
                    context.AddErrorResult(AddressChecker.GetRegisterCanNotEmptyMessage());
                }
            }));

            // The SubAddressIndex rule also receives NewSubAddressIndexType, so changes to the
            // index type can affect its outcome.
            BusinessRules.AddRule(new SubAddressIndexRule(SubAddressIndexProperty, NewSubAddressIndexTypeProperty));
            base.AddBusinessRules();
        }

        /// <summary>
        /// Exposes the currently resolved register through a method, not just the property. The
        /// result may be null.
        /// </summary>
        public IRegister GetRegister() {
            return Register;
        }

        /// <summary>
        /// Copies the settings into a search options object. Only ids are copied, not the resolved
        /// Device or Register objects, so the options hold just the selected values.
        /// </summary>
        protected void SaveToOptions(AddressSearchOptionsBase options) {
            options.AddressType = AddressType;
            options.NewSubAddressIndexType = NewSubAddressIndexType;
            options.UseWordRegisterAsBit = UseWordRegisterAsBit;
            options.TagName = TagName;

            
            options.ByRegister = ByRegister;
            options.DeviceId = DeviceId;
            options.SubAddressIndex = SubAddressIndex;

            options.ByStation = ByStation;
            options.StationNo = StationNo;

            options.RegisterId = RegisterId;

            options.BySpeed = BySpeed;
            options.Speed = Speed;

            options.FormulaRegisterId = FormulaRegisterId;
        }
    }
}
