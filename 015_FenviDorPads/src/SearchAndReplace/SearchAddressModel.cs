/*
 * A CSLA child model that holds one address typed into the search-and-replace pad and keeps two
 * derived results up to date through business rules. Dependency rules make a change to any address
 * input rerun a range check, whose error is reported on MainAddressOfLower, and a rule that
 * rebuilds the read-only-style Description text. Both rules look up register info the same way:
 * formula registers of the current project for the recipe device, the address device manager for
 * any other device. IsEmpty then reads the built Description, so callers see an empty model when
 * no register could be resolved.
 */
namespace FenviDor.Pads.SearchAndReplace
{
    using System;
    using System.Linq;
    using System.Text;
    using Csla;
    using Csla.Core;
    using Csla.Rules;
    using Csla.Rules.CommonRules;
    using Torvoto.Infrastructure;
    using Torvoto.Services;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.Device.Configuration;
    using FenviDor.Hmi.FormulaLibrary;
    using FenviDor.Hmi.Models.Address;
    using FenviDor.Model;
    using FenviDor.Models.HMI;
    using FenviDor.Project;

    public class SearchAddressModel : ModelBase<SearchAddressModel>
    {
        /// <summary>
        /// Description is written by the rule from AddDescriptionRule through AddOutValue, so a
        /// value set here is replaced the next time any dependency listed in AddBusinessRules
        /// changes.
        /// </summary>
        public static readonly PropertyInfo<string> DescriptionProperty = RegisterProperty<string>(c => c.Description);
        public string Description
        {
            get => GetProperty<string>(DescriptionProperty);
            set => SetProperty(DescriptionProperty, value);
        }

        /// <summary>
        /// Mode is read only by the description rule, where only Search shows the upper bound of a
        /// range; Replace never shows it.
        /// </summary>
        public static readonly PropertyInfo<SearchOrReplace> ModeProperty = RegisterProperty<SearchOrReplace>(c => c.Mode);
        public SearchOrReplace Mode
        {
            get => GetProperty<SearchOrReplace>(ModeProperty);
            set => SetProperty(ModeProperty, value);
        }

        public static readonly PropertyInfo<AddressType> AddressTypeProperty = RegisterProperty<AddressType>(c => c.AddressType);
        public AddressType AddressType
        {
            get => GetProperty<AddressType>(AddressTypeProperty);
            set => SetProperty(AddressTypeProperty, value);
        }

        public static readonly PropertyInfo<Guid> DeviceIdProperty = RegisterProperty<Guid>(c => c.DeviceId);
        public Guid DeviceId
        {
            get => GetProperty<Guid>(DeviceIdProperty);
            set => SetProperty(DeviceIdProperty, value);
        }

        public static readonly PropertyInfo<int> StationNOProperty = RegisterProperty<int>(c => c.StationNO);
        public int StationNO
        {
            get => GetProperty<int>(StationNOProperty);
            set => SetProperty(StationNOProperty, value);
        }

        /// <summary>
        /// No rule here reads StationNO or this flag, so changing either leaves Description and the
        /// range error as they are.
        /// </summary>
        public static readonly PropertyInfo<bool> StationNOIsEnabledProperty = RegisterProperty<bool>(c => c.StationNOIsEnabled);
        public bool StationNOIsEnabled
        {
            get => GetProperty<bool>(StationNOIsEnabledProperty);
            set => SetProperty(StationNOIsEnabledProperty, value);
        }

        public static readonly PropertyInfo<bool> UseByteReferenceProperty = RegisterProperty<bool>(c => c.UseByteReference);
        public bool UseByteReference
        {
            get => GetProperty<bool>(UseByteReferenceProperty);
            set => SetProperty(UseByteReferenceProperty, value);
        }

        /// <summary>
        /// Registered with a default of true, so a new model describes a full register address
        /// unless a caller turns it off.
        /// </summary>
        public static readonly PropertyInfo<bool> UseAddressProperty = RegisterProperty<bool>(c => c.UseAddress, "UseAddress", true);
        public bool UseAddress
        {
            get => GetProperty<bool>(UseAddressProperty);
            set => SetProperty(UseAddressProperty, value);
        }

        /// <summary>
        /// Used for every device except the recipe device; a null value is sent to the device
        /// manager as register 0.
        /// </summary>
        public static readonly PropertyInfo<uint?> RegisterIdProperty = RegisterProperty<uint?>(c => c.RegisterId);
        public uint? RegisterId
        {
            get => GetProperty<uint?>(RegisterIdProperty);
            set => SetProperty(RegisterIdProperty, value);
        }

        /// <summary>
        /// Used instead of RegisterId when DeviceId is the recipe device; the register is the first
        /// formula register whose Key equals this value.
        /// </summary>
        public static readonly PropertyInfo<FormulaRegisterKey?> FormulaRegisterIdProperty = RegisterProperty<FormulaRegisterKey?>(c => c.FormulaRegisterId);
        public FormulaRegisterKey? FormulaRegisterId
        {
            get => GetProperty<FormulaRegisterKey?>(FormulaRegisterIdProperty);
            set => SetProperty(FormulaRegisterIdProperty, value);
        }

        /// <summary>
        /// Printed only when the resolved register reports HasSubIndex, in front of the main
        /// address and followed by a colon.
        /// </summary>
        public static readonly PropertyInfo<uint> SubAddressIndexProperty = RegisterProperty<uint>(c => c.SubAddressIndex);
        public uint SubAddressIndex
        {
            get => GetProperty<uint>(SubAddressIndexProperty);
            set => SetProperty(SubAddressIndexProperty, value);
        }

        /// <summary>
        /// When true, the range check compares lower and upper bounds; when false, the check adds
        /// no error at all.
        /// </summary>
        public static readonly PropertyInfo<bool> UseRangeProperty = RegisterProperty<bool>(c => c.UseRange);
        public bool UseRange
        {
            get => GetProperty<bool>(UseRangeProperty);
            set => SetProperty(UseRangeProperty, value);
        }

        public static readonly PropertyInfo<uint> MainAddressOfLowerProperty = RegisterProperty<uint>(c => c.MainAddressOfLower);
        public uint MainAddressOfLower
        {
            get => GetProperty<uint>(MainAddressOfLowerProperty);
            set => SetProperty(MainAddressOfLowerProperty, value);
        }

        public static readonly PropertyInfo<uint> SubAddressOfLowerProperty = RegisterProperty<uint>(c => c.SubAddressOfLower);
        public uint SubAddressOfLower
        {
            get => GetProperty<uint>(SubAddressOfLowerProperty);
            set => SetProperty(SubAddressOfLowerProperty, value);
        }

        public static readonly PropertyInfo<uint> MainAddressOfUpperProperty = RegisterProperty<uint>(c => c.MainAddressOfUpper);
        public uint MainAddressOfUpper
        {
            get => GetProperty<uint>(MainAddressOfUpperProperty);
            set => SetProperty(MainAddressOfUpperProperty, value);
        }
        public static readonly PropertyInfo<uint> SubAddressOfUpperProperty = RegisterProperty<uint>(c => c.SubAddressOfUpper);
        public uint SubAddressOfUpper
        {
            get => GetProperty<uint>(SubAddressOfUpperProperty);
            set => SetProperty(SubAddressOfUpperProperty, value);
        }

        public static readonly PropertyInfo<SpeedType> SpeedProperty = RegisterProperty<SpeedType>(c => c.Speed);
        public SpeedType Speed
        {
            get => GetProperty<SpeedType>(SpeedProperty);
            set => SetProperty(SpeedProperty, value);
        }

        /// <summary>
        /// The parser turns the resource key of the range error into display text.
        /// </summary>
        protected SearchAddressModel(IStringParser stringParser)
        {
            _stringParser = stringParser;
        }
        /// <summary>
        /// Without arguments the parser is resolved from the IoC container, so an instance built
        /// this way can still produce the localized range error.
        /// </summary>
        protected SearchAddressModel() : this(IoC.Resolve<IStringParser>())
        {
        }
        #region public functions
        /// <summary>
        /// Creates the model through the data portal as a child object, so it is meant to live
        /// inside a parent object graph rather than be saved on its own.
        /// </summary>
        public static SearchAddressModel CreateAsChild()
        {
            return DataPortal.CreateChild<SearchAddressModel>();
        }
        /// <summary>
        /// Like StationNOIsEnabled, neither rule reads Speed or this flag.
        /// </summary>
        public static readonly PropertyInfo<bool> SpeedIsEnabledProperty = RegisterProperty<bool>(c => c.SpeedIsEnabled);
        public bool SpeedIsEnabled
        {
            get => GetProperty<bool>(SpeedIsEnabledProperty);
            set => SetProperty(SpeedIsEnabledProperty, value);
        }
        #endregion

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // A Dependency reruns the rules of MainAddressOfLower whenever the first property
            // changes, so the range error appears or clears on that property even when the user
            // edits the device, the register or the upper bound.
            BusinessRules.AddRule(new Dependency(AddressTypeProperty, MainAddressOfLowerProperty));
            BusinessRules.AddRule(new Dependency(DeviceIdProperty, MainAddressOfLowerProperty));
            BusinessRules.AddRule(new Dependency(UseByteReferenceProperty, MainAddressOfLowerProperty));
            BusinessRules.AddRule(new Dependency(RegisterIdProperty, MainAddressOfLowerProperty));
            BusinessRules.AddRule(new Dependency(FormulaRegisterIdProperty, MainAddressOfLowerProperty));
            BusinessRules.AddRule(new Dependency(UseRangeProperty, MainAddressOfLowerProperty));
            BusinessRules.AddRule(new Dependency(SubAddressOfLowerProperty, MainAddressOfLowerProperty));
            BusinessRules.AddRule(new Dependency(MainAddressOfUpperProperty, MainAddressOfLowerProperty));
            BusinessRules.AddRule(new Dependency(SubAddressOfUpperProperty, MainAddressOfLowerProperty));
            // Every input the Description text reads is listed as a dependency of Description, so
            // the text is rebuilt whenever any of them changes.
            AddMainAddressOfLowerRule();

            BusinessRules.AddRule(new Dependency(ModeProperty, DescriptionProperty));
            BusinessRules.AddRule(new Dependency(AddressTypeProperty, DescriptionProperty));
            BusinessRules.AddRule(new Dependency(UseAddressProperty, DescriptionProperty));
            BusinessRules.AddRule(new Dependency(DeviceIdProperty, DescriptionProperty));
            BusinessRules.AddRule(new Dependency(UseByteReferenceProperty, DescriptionProperty));
            BusinessRules.AddRule(new Dependency(RegisterIdProperty, DescriptionProperty));
            BusinessRules.AddRule(new Dependency(FormulaRegisterIdProperty, DescriptionProperty));
            BusinessRules.AddRule(new Dependency(SubAddressIndexProperty, DescriptionProperty));
            BusinessRules.AddRule(new Dependency(UseRangeProperty, DescriptionProperty));
            BusinessRules.AddRule(new Dependency(MainAddressOfLowerProperty, DescriptionProperty));
            BusinessRules.AddRule(new Dependency(SubAddressOfLowerProperty, DescriptionProperty));
            BusinessRules.AddRule(new Dependency(MainAddressOfUpperProperty, DescriptionProperty));
            BusinessRules.AddRule(new Dependency(SubAddressOfUpperProperty, DescriptionProperty));

            AddDescriptionRule();
        }

        private void AddMainAddressOfLowerRule()
        {
            // The rule reads values from t.Target rather than from this, because a CSLA rule
            // object can be run against other instances of the type.
            var rule = new Lambda(MainAddressOfLowerProperty, t =>
            {
                var model = t.Target as SearchAddressModel;
                if (model != null)
                {
                    if (model.UseRange)
                    {
                        // uint minus int is computed as long, so an upper bound below the lower
                        // bound yields a negative number instead of wrapping. For example, upper 5
                        // and lower 10 give -5, which raises the error.
                        var mainAddressOfUpper = model.MainAddressOfUpper - (int)model.MainAddressOfLower;

                        IRegisterInfo registerInfo = null;
                        // The recipe device takes its registers from the formula service of the
                        // current project. Every other device asks the address device manager,
                        // passing whether this is a bit address that is not in byte reference.
                        if (model.DeviceId == AddressModel.RecipeDeviceId)
                        {
                            registerInfo = FsProjectService.CurrentProject.ProjectContext.Services.FormulaService.FormulaRegisters.FirstOrDefault(fr => fr.Key == model.FormulaRegisterId);
                        }
                        else
                        {
                            registerInfo = IoC.Resolve<IAddressDeviceManager>().GetRegisterInfo(
                            model.DeviceId,
                            model.RegisterId ?? 0,
                            model.AddressType == AddressType.Bit && !model.UseByteReference);
                        }

                        // Sub addresses count only for bit addresses, either in byte reference or
                        // when the register has a sub address. Otherwise equal main addresses are
                        // a valid range, whatever the sub values are.
                        var hasSubAddr = model.AddressType == AddressType.Bit && (model.UseByteReference || (!model.UseByteReference && registerInfo != null && registerInfo.HasSubAddr));
                        // Also computed as long. With equal main addresses 10 and 10, a lower sub
                        // of 7 and an upper sub of 3 give -4.
                        var subAddressOfUpper = model.SubAddressOfUpper - (int)model.SubAddressOfLower;

                        // An error is raised when the upper main address is below the lower one.
                        // It is also raised when the main addresses are equal, sub addresses
                        // count, and the upper sub is below the lower sub. The 10/10, sub 7 to 3
                        // case fails only when hasSubAddr is true.
                        if (mainAddressOfUpper < 0 || ((hasSubAddr && mainAddressOfUpper == 0) && subAddressOfUpper < 0))
                        {
                            // The error text comes from a resource key resolved by the parser held
                            // in _stringParser.
                            t.AddErrorResult(_stringParser.Parse("${res:AddressSearcher.LeftValueMustNotGreaterThanRightValue}"));
                        }
                    }
                }
            });
            BusinessRules.AddRule(rule);
        }
        private void AddDescriptionRule()
        {
            // The description reads
            // DeviceName:RegisterName[.B][SubIndex:]Main[.Sub][~UpperMain[.UpperSub]]. For
            // example, device Dev, register R, a bit address in byte reference and a Search range
            // give Dev:R.B<main>.<sub>~<upper main>.<upper sub>, with each number formatted by
            // AddressHelper for its register type.
            var rule = new Lambda(DescriptionProperty, t =>
            {
                var model = t.Target as SearchAddressModel;
                if (model != null)
                {
                    // This flag decides whether the built text is published. It stays false only
                    // when UseAddress is on but no register info is found, and the description
                    // then becomes empty.
                    var useAddress = false;
                    var addressString = new StringBuilder();
                    // A device that cannot be found adds no name, so the text may start directly
                    // with the colon.
                    var deviceInfo = IoC.Resolve<IAddressDeviceManager>().GetAddressDeviceInfo(model.DeviceId);
                    if (deviceInfo != null)
                    {
                        addressString.Append(deviceInfo.Name);
                    }

                    if (model.UseAddress)
                    {
                        // The colon is appended before the register lookup, but it is discarded
                        // together with everything else if the lookup returns null.
                        addressString.Append(":");
                        IRegisterInfo registerInfo = null;
                        if (model.DeviceId == AddressModel.RecipeDeviceId)
                        {
                            registerInfo = FsProjectService.CurrentProject.ProjectContext.Services.FormulaService.FormulaRegisters.FirstOrDefault(fr => fr.Key == model.FormulaRegisterId);
                        }
                        else
                        {
                            registerInfo = IoC.Resolve<IAddressDeviceManager>().GetRegisterInfo(
                            model.DeviceId,
                            model.RegisterId ?? 0,
                            model.AddressType == AddressType.Bit && !model.UseByteReference);
                        }
                        if (registerInfo != null)
                        {
                            addressString.Append(registerInfo.Name);
                            // The ".B" marker and the dotted sub address appear for bit byte
                            // reference, or for a register that has a sub address.
                            addressString.Append(model.AddressType == AddressType.Bit && model.UseByteReference ? ".B" : string.Empty);
                            addressString.Append(registerInfo.HasSubIndex ? global::FenviDor.Hmi.Address.AddressHelper.GetAddressHexValue(model.SubAddressIndex, registerInfo.SubIndexType) : string.Empty);
                            addressString.Append(registerInfo.HasSubIndex ? ":" : string.Empty);
                            addressString.Append(AddressHelper.GetAddressHexValue(model.MainAddressOfLower, registerInfo.MainType));
                            // && binds tighter than ||, so this reads (bit and byte reference) or
                            // HasSubAddr. Unlike the range check, a register with a sub address
                            // shows it here for any address type.
                            addressString.Append(model.AddressType == AddressType.Bit && model.UseByteReference || registerInfo.HasSubAddr ? "." : string.Empty);
                            addressString.Append(model.AddressType == AddressType.Bit && model.UseByteReference || registerInfo.HasSubAddr ? AddressHelper.GetAddressHexValue(model.SubAddressOfLower, registerInfo.SubType) : string.Empty);
                            useAddress = true;
                            // The upper bound is printed only in Search mode with UseRange on. In
                            // Replace mode a range is described by its lower bound alone.
                            if (model.Mode == SearchOrReplace.Search && model.UseRange)
                            {
                                addressString.Append("~");
                                addressString.Append(AddressHelper.GetAddressHexValue(model.MainAddressOfUpper, registerInfo.MainType));
                                addressString.Append(model.AddressType == AddressType.Bit && model.UseByteReference || registerInfo.HasSubAddr ? "." : string.Empty);
                                addressString.Append(model.AddressType == AddressType.Bit && model.UseByteReference || registerInfo.HasSubAddr ? AddressHelper.GetAddressHexValue(model.SubAddressOfUpper, registerInfo.SubType) : string.Empty);
                            }
                        }
                    }
                    else
                    {
                        // With UseAddress off, the text is only the device name, without a colon,
                        // or empty when no device was found.
                        useAddress = true;
                    }

                    // AddOutValue writes the result into Description, the rule's primary property.
                    t.AddOutValue(useAddress ? addressString.ToString() : string.Empty);
                }
            });
            BusinessRules.AddRule(rule);
        }

        /// <summary>
        /// True when Description is null, empty or whitespace. This happens when the register
        /// lookup failed under UseAddress, or when UseAddress is off and the device was not found.
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return string.IsNullOrWhiteSpace(Description);
            }
        }
        /// <summary>
        /// Only the range rule uses this field, to localize its error message.
        /// </summary>
        readonly IStringParser _stringParser;
    }
}
