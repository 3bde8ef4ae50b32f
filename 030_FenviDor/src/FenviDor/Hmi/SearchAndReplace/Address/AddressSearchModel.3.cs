/*
 * Turns an address search form into search options, and turns a control's address into search or
 * replace options. The model keeps a lower and an upper bound, each a main and a sub address, plus
 * a ByRange flag, all as CSLA managed properties checked by business rules. Changes to the address
 * type, to the word-as-bit flag or to any bound re-run the dependent rules, and a change of the
 * property named "Register" re-checks all five. ToOptions reads the model's state, while the two
 * translation methods read only the given address and the current project's services.
 */
namespace FenviDor.Hmi.SearchAndReplace.Address
{
    using Csla;
    using Csla.Rules;
    using Csla.Rules.CommonRules;
    using Torvoto.Annotations;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.DeviceTag;
    using FenviDor.Hmi.Services;
    using FenviDor.Models.HMI.Address;

    [System.Serializable]
    public partial class AddressSearchModel : AddressModelBase<AddressSearchModel>
    {
        #region Properties

        /// <summary>
        /// ByRange is the target of every bound's Dependency rule, so its rules are re-checked each
        /// time any of the four bounds changes.
        /// </summary>
        public static readonly PropertyInfo<bool> ByRangeProperty =
            RegisterProperty<bool>(c => c.ByRange);
        /// <summary>
        /// 起始主地址。
        /// </summary>
        public static readonly PropertyInfo<uint> MainAddressOfLowerProperty =
            RegisterProperty<uint>(c => c.MainAddressOfLower);
        /// <summary>
        /// 起始子地址。
        /// </summary>
        public static readonly PropertyInfo<uint> SubAddressOfLowerProperty =
            RegisterProperty<uint>(c => c.SubAddressOfLower);
        /// <summary>
        /// 终止主地址。
        /// </summary>
        public static readonly PropertyInfo<uint> MainAddressOfUpperProperty =
            RegisterProperty<uint>(c => c.MainAddressOfUpper);
        /// <summary>
        /// 终止子地址。
        /// </summary>
        public static readonly PropertyInfo<uint> SubAddressOfUpperProperty =
            RegisterProperty<uint>(c => c.SubAddressOfUpper);

        public bool ByRange
        {
            get { return GetProperty(ByRangeProperty); }
            set { SetProperty(ByRangeProperty, value); }
        }

        public uint MainAddressOfLower
        {
            get { return GetProperty(MainAddressOfLowerProperty); }
            set { SetProperty(MainAddressOfLowerProperty, value); }
        }

        public uint SubAddressOfLower
        {
            get { return GetProperty(SubAddressOfLowerProperty); }
            set { SetProperty(SubAddressOfLowerProperty, value); }
        }

        public uint MainAddressOfUpper
        {
            get { return GetProperty(MainAddressOfUpperProperty); }
            set { SetProperty(MainAddressOfUpperProperty, value); }
        }

        public uint SubAddressOfUpper
        {
            get { return GetProperty(SubAddressOfUpperProperty); }
            set { SetProperty(SubAddressOfUpperProperty, value); }
        }


        #endregion

        #region Constructors and Factory Methods

        /// <summary>
        /// Entry point for building the model; the null check runs before the data portal is
        /// reached, so a missing service fails here with ArgumentNullException.
        /// </summary>
        [NotNull]
        public static AddressSearchModel Create([NotNull] IReadonlyDeviceService deviceService)
        {
            if (deviceService == null)
            {
                throw new System.ArgumentNullException("deviceService");
            }
            // The device service is handed to the data portal as the create criteria, and the data
            // portal builds the instance through the private constructor below.
            return DataPortal.Create<AddressSearchModel>(deviceService);
        }

        /// <summary>
        /// Private, so callers must go through Create and get an instance that the data portal has
        /// initialised.
        /// </summary>
        private AddressSearchModel()
        {
        }

        #endregion

        /// <summary>
        /// The upper bound's main and sub rules are wrapped in AddressChainRule, while the lower
        /// bound's rules are added directly. The Dependency entries make CSLA re-run the dependent
        /// properties' rules when the first property changes. base.AddBusinessRules runs last, so
        /// the base class's rules are added as well.
        /// </summary>
        protected override void AddBusinessRules()
        {
            // The two null arguments are passed to MainAddressRule unchanged, and the upper
            // bound's rule below gets the same two nulls.
            this.BusinessRules.AddRule(new MainAddressRule(MainAddressOfLowerProperty, DeviceIdProperty, null, null));
            this.BusinessRules.AddRule(new SubAddressRule(SubAddressOfLowerProperty, AddressTypeProperty, UseWordRegisterAsBitProperty));
            this.BusinessRules.AddRule(new AddressChainRule(MainAddressOfUpperProperty,
                new MainAddressRule(MainAddressOfUpperProperty, DeviceIdProperty, null, null)));
            // The upper sub address rule is attached to SubAddressOfUpperProperty, so a
            // change to the upper sub address runs the sub address check.
            this.BusinessRules.AddRule(new AddressChainRule(SubAddressOfUpperProperty,
                new SubAddressRule(SubAddressOfUpperProperty, AddressTypeProperty, UseWordRegisterAsBitProperty)));
            this.BusinessRules.AddRule(new AddressRangeOrderRule());
            // The sub address checks take the address type and the word-as-bit flag as inputs, so
            // changing either one re-checks both sub bounds and ByRange.
            this.BusinessRules.AddRule(new Dependency(AddressTypeProperty, SubAddressOfLowerProperty, SubAddressOfUpperProperty, ByRangeProperty));
            this.BusinessRules.AddRule(new Dependency(UseWordRegisterAsBitProperty,
                SubAddressOfLowerProperty, SubAddressOfUpperProperty, ByRangeProperty));
            // Each of these four lines makes an edit to one bound re-check the rules on ByRange,
            // so a rule held there is evaluated against the new bound.
            this.BusinessRules.AddRule(new Dependency(MainAddressOfUpperProperty, ByRangeProperty));
            this.BusinessRules.AddRule(new Dependency(MainAddressOfLowerProperty, ByRangeProperty));
            this.BusinessRules.AddRule(new Dependency(SubAddressOfLowerProperty, ByRangeProperty));
            this.BusinessRules.AddRule(new Dependency(SubAddressOfUpperProperty, ByRangeProperty));
            base.AddBusinessRules();
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            // The name is compared as a literal string. When "Register" changes, the allowed
            // addresses may change too, so all four bounds and ByRange are checked again before
            // the base method raises its own notification.
            if (propertyName == "Register")
            {
                this.CheckRuleAndNotify(MainAddressOfLowerProperty);
                this.CheckRuleAndNotify(SubAddressOfLowerProperty);
                this.CheckRuleAndNotify(MainAddressOfUpperProperty);
                this.CheckRuleAndNotify(SubAddressOfUpperProperty);
                this.CheckRuleAndNotify(ByRangeProperty);
            }
            // This always runs, so every property change still reaches the base implementation.
            base.OnPropertyChanged(propertyName);
        }

        /// <summary>
        /// Builds search options from the model's current values. Fields the base class holds are
        /// written first by SaveToOptions.
        /// </summary>
        [NotNull]
        public AddressSearchOptions ToOptions(SearchRange searchRange, System.Collections.Generic.Dictionary<string, string> selected)
        {
            AddressSearchOptions options = new AddressSearchOptions();

            this.SaveToOptions(options);

            // The range fields are assigned after SaveToOptions, so the options hold this model's
            // values whatever SaveToOptions wrote.
            options.ByRange = this.ByRange;
            options.MainAddressOfLower = this.MainAddressOfLower;
            options.MainAddressOfUpper = this.MainAddressOfUpper;
            options.SubAddressOfLower = this.SubAddressOfLower;
            options.SubAddressOfUpper = this.SubAddressOfUpper;

            options.TagName = this.TagName;

            options.SearchRange = searchRange;
            // The dictionary reference is stored as given, so later changes to it by the caller
            // show up in the options.
            options.SelectedComponent = selected;

            return options;
        }

        /// <summary>
        /// Builds search options that look for one specific address, using only the given address
        /// and the current project. None of this model's properties are read.
        /// </summary>
        [NotNull]
        public AddressSearchOptions ToOptionsFindAddressTranslation(IWritableAddress writableAddress)
        {
            AddressSearchOptions result = new AddressSearchOptions();
            result.AddressType = writableAddress.AddressType;

            result.DeviceId = writableAddress.DeviceId;
            // The register identity is rebuilt from the real register id and the width type taken
            // from the address's register.
            uint realRegisterId = writableAddress.RegisterId.GetRealRegisterId();
            AddressWidthType addressWidthType = writableAddress.RegisterId.GetAddressWidthType();
            result.RegisterId = new RegisterIdentity(realRegisterId, addressWidthType);
            result.FormulaRegisterId = (writableAddress.FormulaRegisterId);
            result.UseWordRegisterAsBit = writableAddress.UseByteReference;
            result.ByRegister = true;
            // Here the station flag is copied from the address's own flag, whereas the replace
            // method below derives it from the station number.
            result.ByStation = writableAddress.UseStationReference;
            result.StationNo = writableAddress.StationNo;
            result.SubAddressIndex = writableAddress.SubAddressIndex;
            result.BySpeed = writableAddress.SpeedIsVisible;
            result.Speed = writableAddress.Speed;
            result.DeviceService = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
            result.DeviceTagService = HmiServices.ProjectService.CurrentProject.Services.DeviceTagLibraryService;
            result.VariableTagService = HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService;
            result.NewSubAddressIndexType = writableAddress.NewSubAddressIndexType;
            result.TagName = writableAddress.TagName;
            // The range is set to a single point. For main 100 and sub 2, both the lower and the
            // upper bound become main 100, sub 2, so only that address falls in the range.
            result.ByRange = true;
            result.MainAddressOfLower = writableAddress.MainAddress;
            result.MainAddressOfUpper = writableAddress.MainAddress;
            result.SubAddressOfLower = writableAddress.SubAddress;
            result.SubAddressOfUpper = writableAddress.SubAddress;
            result.AddressLabelService = HmiServices.ProjectService.CurrentProject.Services.AddressLabelService;
            // The search always covers all components, whatever scope the caller might otherwise
            // use.
            result.SearchRange = SearchRange.AllComponent;
            return result;
        }

        /// <summary>
        /// 将控件的地址转换成替换选项，其中     <see cref="AddressReplaceOptions.ByOffset"/> 需要设定。
        /// </summary>
        /// <param name="writableAddress"></param>
        /// <param name="sourceTag">变量名的新值。</param>
        /// <returns></returns>
        [NotNull]
        public AddressReplaceOptions ToOptionsReplaceTranslationTranslation(IWritableAddress writableAddress,
            string sourceTag)
        {
            // Builds replace options whose source is the control's address, with sourceTag as the
            // new tag name value.
            AddressReplaceOptions result = new AddressReplaceOptions();

            result.AddressType = writableAddress.AddressType;
            result.DeviceId = writableAddress.DeviceId;
            var realRegisterId = writableAddress.RegisterId.GetRealRegisterId();
            var addressWidthType = writableAddress.RegisterId.GetAddressWidthType();
            result.RegisterId = new RegisterIdentity(realRegisterId, addressWidthType);
            result.FormulaRegisterId = (writableAddress.FormulaRegisterId);

            result.UseWordRegisterAsBit = writableAddress.UseByteReference;
            result.ByRegister = true;
            result.ByStation = false;
            // ByStation becomes true only for a positive station number. Station 0 leaves it
            // false, and station 3 sets it to true.
            if (writableAddress.StationNo > 0)
            {
                result.ByStation = true;
            }
            result.StationNo = writableAddress.StationNo;
            result.SubAddressIndex = writableAddress.SubAddressIndex;
            result.BySpeed = writableAddress.SpeedIsVisible;
            result.Speed = writableAddress.Speed;
            result.DeviceService = HmiServices.ProjectService.CurrentProject.Services.DeviceService;
            result.DeviceTagService = HmiServices.ProjectService.CurrentProject.Services.DeviceTagLibraryService;

            result.VariableTagService = HmiServices.ProjectService.CurrentProject.Services.VariableTagLibraryService;

            result.NewSubAddressIndexType = writableAddress.NewSubAddressIndexType;
            result.TagName = writableAddress.TagName;
            result.MainAddress = writableAddress.MainAddress;
            result.SubAddress = writableAddress.SubAddress;

            // result.ByOffset 保持 false ,因为设计器上的地址不希望偏移替换。
            result.ByOffset = false;
            // The base offset fields still hold the address's own main and sub address, even
            // though ByOffset is false.
            result.BaseOffsetMainAddress = writableAddress.MainAddress;
            result.BaseOffsetSubAddress = writableAddress.SubAddress;
            result.SourceTag = sourceTag;

            var deviceService = HmiServices.ProjectService.CurrentProject?.Services.DeviceService;
            var variableTagService = HmiServices.ProjectService.CurrentProject?.Services.VariableTagLibraryService;
            // DeviceId is read through .Value, so the address must carry a device id when this
            // method is called.
            int? plcId = deviceService.GetPLCIdByDeviceId(result.DeviceId.Value);

            var canUseXTagService = (plcId == null ? false : variableTagService.IsVariableTagDevice(plcId.Value));
            result.BatchModification = 1;

            return result;
        }
    }
}
