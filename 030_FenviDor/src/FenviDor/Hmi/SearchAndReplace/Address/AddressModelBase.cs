/*
 * Holds one search-and-replace address selection as a CSLA business object: a device, a register
 * or formula register, an address type, and station, speed, sub-address and tag filters. Setting
 * DeviceId resolves the device through the device service and rebuilds the register choices.
 * Changing AddressType or UseWordRegisterAsBit filters the registers again, and changing a
 * register id resolves the concrete register. Recipe devices use FormulaRegisters and
 * FormulaRegisterId, while other devices use Registers and RegisterId. DataPortal_Create has to
 * run first because it supplies the device service that UpdateDevice and the DeviceId rule read.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;
using Torvoto.Collection;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Models.HMI.Address;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using ContinuousLinq;

namespace FenviDor.Hmi.SearchAndReplace.Address
{
    /// <summary>
    /// T is the concrete subclass itself, as CSLA's generic BusinessBase requires, so the
    /// registered properties and the casts in the rules resolve to that type.
    /// </summary>
    [Serializable]
    public abstract class AddressModelBase<T> : BusinessBase<T>, IHasRegister where T : AddressModelBase<T>
    {	
    	#region Internal Properties
    	
        /// <summary>
        /// Assigned only in DataPortal_Create and excluded from serialization and undo, so it is
        /// null until creation has run.
        /// </summary>
        [NonSerialized, NotUndoable]
        private IDeviceService deviceService;

        [NonSerialized, NotUndoable, CanBeNull]
        private IDevice device;

        [NonSerialized, NotUndoable, CanBeNull]
        private IRegister register;
        
        /// <summary>
        /// The device, register and collection fields below are derived lookup state rebuilt from
        /// the ids, so they are neither serialized nor part of CSLA undo.
        /// </summary>
        [NonSerialized, NotUndoable]
        private ReadOnlyContinuousCollection<DeviceItem> devices;

	    [NonSerialized, NotUndoable]
	    private ObservableCollection<RegisterItem> registers;

        [NonSerialized, NotUndoable]
        private ReadOnlyContinuousCollection<FormulaRegisterItem> formulaRegisters;

        [CanBeNull]
        public IDevice Device
        {
            get { return device; }
            private set
            {
                // Reference comparison skips the notification when the same instance is assigned
                // again.
                if (value == device)
                    return;

                device = value;
                OnPropertyChanged("Device");
            }
        }

        [CanBeNull]
        public IRegister Register
        {
            get { return register; }
            private set
            {
                if (value == register)
                    return;

                // Assigning here goes through the overridden OnPropertyChanged, which re-runs the
                // SubAddressIndex rules so their result follows the newly resolved register.
                register = value;
                OnPropertyChanged("Register");
            }
        }

        [NotNull]
        public ReadOnlyContinuousCollection<DeviceItem> Devices
        {
            get { return devices; }
            private set
            {
                if (value == devices) return;
                devices = value;
                OnPropertyChanged("Devices");
            }
        }

        [NotNull]
        public ObservableCollection<RegisterItem> Registers
        {
            get { return registers; }
            private set
            {
                if (value == registers) return;
                registers = value;
                OnPropertyChanged("Registers");
            }
        }

        /// <summary>
        /// Null for non-recipe devices, where FillRegisters clears it, and a live filtered view for
        /// recipe devices.
        /// </summary>
        [CanBeNull]
        public ReadOnlyContinuousCollection<FormulaRegisterItem> FormulaRegisters
        {
            get { return formulaRegisters; }
            private set
            {
                if (value == formulaRegisters) return;
                formulaRegisters = value;
                OnPropertyChanged("FormulaRegisters");
            }
        }
        
        #endregion
    	
        #region Properties
    	
        /// <summary>
        /// Only Bit and Word are handled by CheckRegisterAddressWidthType, and a change here
        /// filters the register list again.
        /// </summary>
        public static readonly PropertyInfo<AddressType> AddressTypeProperty = RegisterProperty<AddressType>(c => c.AddressType);
	    public AddressType AddressType
	    {
		    get { return GetProperty(AddressTypeProperty); }
		    set { SetProperty(AddressTypeProperty, value); }
	    }

	    public static readonly PropertyInfo<Guid?> DeviceIdProperty = RegisterProperty<Guid?>(c => c.DeviceId);
	    public Guid? DeviceId
	    {
            //set device while setting DeviceId before set register adderss
		    get { return GetProperty(DeviceIdProperty); }
		    // A real change reaches PropertyHasChanged, which calls UpdateDevice and so replaces
		    // Device, the register lists and the selected register.
		    set { SetProperty(DeviceIdProperty, value); }
	    }

        /// <summary>
        /// Pairs a register id with its address width, because non-recipe registers are looked up
        /// by both.
        /// </summary>
        public static readonly PropertyInfo<RegisterIdentity?> RegisterIdProperty = RegisterProperty<RegisterIdentity?>(c => c.RegisterId);
        public RegisterIdentity? RegisterId
        {
            get { return GetProperty(RegisterIdProperty); }
            set { SetProperty(RegisterIdProperty, value); }
        }

        /// <summary>
        /// Used only when the selected device is a recipe device.
        /// </summary>
        public static readonly PropertyInfo<FormulaRegisterKey?> FormulaRegisterIdProperty = RegisterProperty<FormulaRegisterKey?>(c => c.FormulaRegisterId);
        public FormulaRegisterKey? FormulaRegisterId
        {
            get { return GetProperty(FormulaRegisterIdProperty); }
            set { SetProperty(FormulaRegisterIdProperty, value); }
        }

	    public static readonly PropertyInfo<bool> UseWordRegisterAsBitProperty = RegisterProperty<bool>(c => c.UseWordRegisterAsBit);
	    public bool UseWordRegisterAsBit
	    {
		    get { return GetProperty(UseWordRegisterAsBitProperty); }
		    set { SetProperty(UseWordRegisterAsBitProperty, value); }
	    }
		
        public static readonly PropertyInfo<bool> ByRegisterProperty = RegisterProperty<bool>(c => c.ByRegister);
	    public bool ByRegister
	    {
		    get { return GetProperty(ByRegisterProperty); }
		    set { SetProperty(ByRegisterProperty, value); }
	    }
		
        public static readonly PropertyInfo<bool> ByStationProperty = RegisterProperty<bool>(c => c.ByStation);
	    public bool ByStation
	    {
		    get { return GetProperty(ByStationProperty); }
		    set { SetProperty(ByStationProperty, value); }
	    }
		
        public static readonly PropertyInfo<int> StationNoProperty = RegisterProperty<int>(c => c.StationNo);
	    public int StationNo
	    {
		    get { return GetProperty(StationNoProperty); }
		    set { SetProperty(StationNoProperty, value); }
	    }

        public static readonly PropertyInfo<uint> SubAddressIndexProperty = RegisterProperty<uint>(c => c.SubAddressIndex);
	    public uint SubAddressIndex
	    {
		    get { return GetProperty(SubAddressIndexProperty); }
		    set { SetProperty(SubAddressIndexProperty, value); }
	    }
		
        public static readonly PropertyInfo<bool> BySpeedProperty = RegisterProperty<bool>(c => c.BySpeed);
	    public bool BySpeed
	    {
		    get { return GetProperty(BySpeedProperty); }
		    set { SetProperty(BySpeedProperty, value); }
	    }
		
        public static readonly PropertyInfo<SpeedType> SpeedProperty = RegisterProperty<SpeedType>(c => c.Speed);
	    public SpeedType Speed
	    {
		    get { return GetProperty(SpeedProperty); }
		    set { SetProperty(SpeedProperty, value); }
	    }

        [NonSerialized, NotUndoable]
        private readonly SpeedCollection speeds = SpeedCollection.Fetch();
        [NotNull]
        public SpeedCollection Speeds
        {
            get { return speeds; }
        }
		
        public static readonly PropertyInfo<NumberType> NewSubAddressIndexTypeProperty = RegisterProperty<NumberType>(c => c.NewSubAddressIndexType);
	    public NumberType NewSubAddressIndexType
	    {
		    get { return GetProperty(NewSubAddressIndexTypeProperty); }
		    set { SetProperty(NewSubAddressIndexTypeProperty, value); }
	    }
		
        public static readonly PropertyInfo<string> TagNameProperty = RegisterProperty<string>(c => c.TagName);
	    public string TagName
	    {
		    get { return GetProperty(TagNameProperty); }
		    set { SetProperty(TagNameProperty, value); }
	    }
		
	    #endregion
	    
		#region Factory Methods

        /// <summary>
        /// Runs on the client because the device service comes from the caller, not from a data
        /// store.
        /// </summary>
        [RunLocal]
        [UsedImplicitly]
        protected virtual void DataPortal_Create(IDeviceService deviceService)
        {
            // BypassPropertyChecks sets the default without running rules or PropertyHasChanged.
            using (BypassPropertyChecks)
            {
                ByRegister = true;
            }

            // The service must be stored before loading devices or setting DeviceId, since both
            // read it.
            this.deviceService = deviceService;
            LoadDevicesForAddress();

            // With no devices DeviceId stays null. The explicit UpdateDevice call below still
            // clears Device and the registers in that case, and it resolves state even when the
            // setter raised no change.
            if (Devices.Count > 0)
                DeviceId = Devices[0].Id;

            UpdateDevice();
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            // Only "Register" triggers the extra rule check. Other names pass straight to the
            // base.
            if (propertyName == "Register")
                CheckRuleAndNotify(SubAddressIndexProperty);

            base.OnPropertyChanged(propertyName);
        }

        protected void CheckRuleAndNotify(IPropertyInfo propertyInfo)
        {
            // CheckRules returns the names of the properties it affected, and each one is raised
            // through the base so the "Register" branch above is not re-entered.
            foreach (string rule in BusinessRules.CheckRules(propertyInfo))
                base.OnPropertyChanged(rule);
        }

	    /// <summary>
	    /// CSLA calls this after SetProperty stores a new value. Setting RegisterId or
	    /// FormulaRegisterId inside FillRegisters therefore also reaches FillRegister through here.
	    /// </summary>
	    protected override void PropertyHasChanged(IPropertyInfo property)
        {
            if (property == DeviceIdProperty)
                UpdateDevice();
            else if (property == RegisterIdProperty || property == FormulaRegisterIdProperty)
                FillRegister();
            else if (property == AddressTypeProperty || property == UseWordRegisterAsBitProperty)
                FillRegisters();

            base.PropertyHasChanged(property);
        }

		#region Private Methods

        /// <summary>
        /// Device must be resolved first because both fill methods read it. FillRegister is called
        /// explicitly because RegisterId may not change, for example when the first register id
        /// stays the same.
        /// </summary>
        private void UpdateDevice()
        {
            // Device is set before either fill method runs because both branch on it.
            Device = DeviceId == null ? null : deviceService.Devices.TryGetValue(DeviceId.Value);
            FillRegisters();
            FillRegister();

            // The register rules are checked only after both fills, since they read Device and the
            // freshly chosen ids.
            foreach (string rule in BusinessRules.CheckRules(RegisterIdProperty))
                OnPropertyChanged(rule);

            foreach (string rule in BusinessRules.CheckRules(FormulaRegisterIdProperty))
                OnPropertyChanged(rule);
        }

        private void LoadDevicesForAddress()
        {
            Devices = deviceService.GetDeviceItemsForAddress();
        }

        private void FillRegisters()
        {
            if (Device == null)
            {
                Registers = new ObservableCollection<RegisterItem>();
                RegisterId = null;
                return;
            }

            // For recipe devices FormulaRegisters is a continuous query over the configuration's
            // ObservableRegisters, so it follows later changes to that source, and the first match
            // is preselected.
            if (Device.DeviceType == DeviceType.Recipe)
            {
                IRecipeDevice recipeDevice = (IRecipeDevice)Device;
                FormulaRegisters = recipeDevice.GetConfiguration().ObservableRegisters
                    .Where(t => CheckRegisterAddressWidthType(t.AddressWidth))
                    .Select(t => new FormulaRegisterItem(t.Key, t.Name));

                if (FormulaRegisters.Count > 0)
                    FormulaRegisterId = FormulaRegisters[0].Id;
                else
                    FormulaRegisterId = null;
                Registers = new ObservableCollection<RegisterItem>();
                return;
            }

            // A non-recipe device without a register configuration throws here, out of whichever
            // setter started the refresh.
            IHasRegisters configuration = Device.GetConfiguration() as IHasRegisters;
            if (configuration == null)
                throw new InvalidOperationException("Current device do not have registers.");
            // Unlike the recipe branch, this is a snapshot copy and does not follow later
            // configuration changes.
            Registers = new ObservableCollection<RegisterItem>(
                configuration.Registers
                    .Where(r => CheckRegisterAddressWidthType(r.AddressWidth))
                    .Select(t => new RegisterItem(new RegisterIdentity(t.RegisterId, t.AddressWidth), t.Name))
                );
            // Preselecting the first register changes RegisterId only when the id differs, which
            // is why UpdateDevice calls FillRegister itself afterwards.
            if (Registers.Count > 0)
                RegisterId = Registers[0].Id;
            else
                RegisterId = null;
            FormulaRegisters = null;
        }

        /// <summary>
        /// Bit without word-as-bit accepts only Bit registers. Bit with word-as-bit and Word
        /// both accept Word and DWord. Any other AddressType throws, and because this runs from the
        /// setter, it throws out of that setter.
        /// </summary>
        private bool CheckRegisterAddressWidthType(AddressWidthType addressWidthType)
        {
            switch (AddressType)
            {
                // For example, AddressType Bit with UseWordRegisterAsBit true rejects a register
                // of width Bit and accepts Word and DWord.
                case AddressType.Bit:
                    if (!UseWordRegisterAsBit)
                        return addressWidthType == AddressWidthType.Bit;
                    return addressWidthType == AddressWidthType.DWord || addressWidthType == AddressWidthType.Word;
                case AddressType.Word:
                    return addressWidthType == AddressWidthType.DWord || addressWidthType == AddressWidthType.Word;
                default:
                    throw new InvalidOperationException("Unknown address type " + AddressType);
            }
        }

        /// <summary>
        /// Resolves the Register object from the current device and whichever id applies to its
        /// type, and sets it to null when either is missing.
        /// </summary>
        private void FillRegister()
        {
            if (Device == null)
            {
                Register = null;
                return;
            }

            if (Device.DeviceType != DeviceType.Recipe)
            {
                if (RegisterId == null)
                {
                    Register = null;
                    return;
                }

                IHasRegisters hasRegisterDevice = Device.GetConfiguration() as IHasRegisters;
                if (hasRegisterDevice == null)
                    throw new InvalidOperationException("Current device do not have registers.");
                // Looks up the register by both the id and the address width from
                // RegisterIdentity.
                Register = hasRegisterDevice.GetRegister(RegisterId.Value.Id, RegisterId.Value.AddressWidthType);
                return;
            }

            IRecipeDevice recipeDevice = (IRecipeDevice)Device;
            // Reads the nullable key once, then asks the recipe configuration for the register
            // only when a key is present.
            var formulaRegister = FormulaRegisterId;
            Register = formulaRegister == null ? null : recipeDevice.GetConfiguration().TryGetRegister(formulaRegister.Value);
        }

	    #endregion

	    protected override void AddBusinessRules()
	    {
           // The DeviceId rule reports an empty id with the DeviceId error, and an id missing from
           // the service's Devices with a not-exists error.
           BusinessRules.AddRule(new Lambda(DeviceIdProperty, t =>
            {
                var address = (AddressModelBase<T>)t.Target;
                if (address.DeviceId == null)
                {
                    t.AddErrorResult(DeviceIdProperty, AddressChecker.GetDeviceCanNotEmptyMessage());
                    return;
                }

                if (!address.deviceService.Devices.Contains(address.DeviceId.Value))
                    t.AddErrorResult(AddressChecker.GetDeviceNotExistsMessage());
            }));

            BusinessRules.AddRule(new Lambda(
                RegisterIdProperty,
                t =>
                {
                    var address = (AddressModelBase<T>)t.Target;
                    // RegisterId is required only for non-recipe devices, so the rule passes when
                    // there is no device or a recipe device is selected.
                    if (address.Device == null ||address.Device.DeviceType == DeviceType.Recipe)
                        return;

                    var registerId = address.RegisterId;
                    if (registerId == null)
                    {
                        t.AddErrorResult(AddressChecker.GetRegisterCanNotEmptyMessage());
                        return;
                    }
                }));

            BusinessRules.AddRule(new Lambda(
                FormulaRegisterIdProperty,
                t =>
                {
                    var address = (AddressModelBase<T>)t.Target;
                    var registerId = address.FormulaRegisterId;
                    // The mirror of the previous rule: FormulaRegisterId is required only when a
                    // recipe device is selected.
                    if (address.Device == null || address.Device.DeviceType != DeviceType.Recipe || registerId != null)
                        return;

                    t.AddErrorResult(AddressChecker.GetRegisterCanNotEmptyMessage());
                }));

	        // The sub-address rule is registered with NewSubAddressIndexType as its second
	        // property, and it is re-checked whenever Register changes.
	        BusinessRules.AddRule(new SubAddressIndexRule(
                SubAddressIndexProperty,
                NewSubAddressIndexTypeProperty));

            base.AddBusinessRules();
        }

        #endregion

	    /// <summary>
	    /// Returns the resolved register, which is null when no device or register is selected.
	    /// </summary>
	    public IRegister GetRegister()
	    {
	        return Register;
	    }

	    /// <summary>
	    /// Copies only the registered scalar properties onto the options. Device, Register and the
	    /// choice collections are not copied, because they can be rebuilt from the ids.
	    /// </summary>
	    protected void SaveToOptions(AddressSearchOptionsBase options)
	    {
            options.UseWordRegisterAsBit = UseWordRegisterAsBit;
            options.AddressType = AddressType;
            options.FormulaRegisterId = FormulaRegisterId;
            options.ByRegister = ByRegister;
            options.ByStation = ByStation;
            options.StationNo = StationNo;
            options.SubAddressIndex = SubAddressIndex;
            options.BySpeed = BySpeed;
            options.DeviceId = DeviceId;
            options.TagName = TagName;
            options.Speed = Speed;
            options.RegisterId = RegisterId;
            options.NewSubAddressIndexType = NewSubAddressIndexType;
        }
    }
}
