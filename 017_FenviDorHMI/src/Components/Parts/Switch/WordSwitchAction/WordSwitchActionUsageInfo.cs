/*
 * Holds a word switch action's function type together with at most one child operation object, the
 * one that belongs to that type. Load copies a WordSwitchActionUsageData into FuncType, builds
 * only the matching child through the resolver, and stashes it. After that, changing FuncType runs
 * FuncTypeRule. The rule puts the stashed child for the new type into its property, or a freshly
 * built default if there is none, moves whatever other child was shown into its stash, and sets
 * the other properties to null, so switching back brings earlier edits back. Load must run before
 * FuncType is changed, because the rule reads the services Load sets.
 */
using Csla;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Components.Parts.SwitchNew;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.SwitchNew.WordSwitchActions;
using FenviDor.Model;
using System;

namespace FenviDor.Hmi.Components.Parts.Switch.WordSwitchAction
{
    public class WordSwitchActionUsageInfo :
        DataModelBase<WordSwitchActionUsageInfo, WordSwitchActionUsageData>
    {
        /// <summary>
        /// Builds each child operation object, both in Load and in FuncTypeRule. The constructor
        /// rejects null.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// FuncTypeRule is attached to this property, so changing FuncType outside
        /// BypassPropertyChecks swaps the child objects.
        /// </summary>
        public static readonly PropertyInfo<SwitchWordFuncType> FuncTypeProperty = RegisterProperty<SwitchWordFuncType>(c => c.FuncType);

        /// <summary>
        /// The five operation properties are registered as CSLA children, so their state is tracked
        /// as part of this object; at most one of them is non-null at a time.
        /// </summary>
        public static readonly PropertyInfo<ManualCaculateOperationInfo> ManualCaculateProperty =
            RegisterProperty<ManualCaculateOperationInfo>(c => c.ManualCaculate, RelationshipTypes.Child);

        public static readonly PropertyInfo<AutoCaculateOperationInfo> AutoCaculateProperty =
            RegisterProperty<AutoCaculateOperationInfo>(c => c.AutoCaculate, RelationshipTypes.Child);

        public static readonly PropertyInfo<ConstSetOperationInfo> ConstSetProperty =
            RegisterProperty<ConstSetOperationInfo>(c => c.ConstSet, RelationshipTypes.Child);

        public static readonly PropertyInfo<BitCaculateOperationInfo> BitCaculateProperty =
            RegisterProperty<BitCaculateOperationInfo>(c => c.BitCaculate, RelationshipTypes.Child);

        public static readonly PropertyInfo<LogicCaculateOperationInfo> LogicCaculateProperty =
            RegisterProperty<LogicCaculateOperationInfo>(c => c.LogicCaculate, RelationshipTypes.Child);

        #region  扩展属性

        /// <summary>
        /// Set only by Load and null before it; FuncTypeRule passes it and AddressLabelService to
        /// every child Load that takes services.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        /// <summary>
        /// The _pre fields hold one child per type. A child stays stashed while another type is
        /// shown, so returning to its type reuses the edited object instead of a new default.
        /// </summary>
        private ManualCaculateOperationInfo _preManualCaculate;

        private AutoCaculateOperationInfo _preAutoCaculate;

        private ConstSetOperationInfo _preConstSet;

        private BitCaculateOperationInfo _preBitCaculate;

        private LogicCaculateOperationInfo _preLogicCaculate;

        /// <summary>
        /// Only the ConstSet case reads or writes this, and Load seeds it with a loaded ConstSet.
        /// </summary>
        private SwitchWordFuncType _preFuncType;

        #endregion
        #region  字段属性

        public SwitchWordFuncType FuncType
        {
            get => GetProperty(FuncTypeProperty);
            set => SetProperty(FuncTypeProperty, value);
        }

        [CanBeNull]
        public ManualCaculateOperationInfo ManualCaculate
        {
            get => GetProperty(ManualCaculateProperty);
            set => SetProperty(ManualCaculateProperty, value);
        }

        [CanBeNull]
        public AutoCaculateOperationInfo AutoCaculate
        {
            get => GetProperty(AutoCaculateProperty);
            set => SetProperty(AutoCaculateProperty, value);
        }

        [CanBeNull]
        public ConstSetOperationInfo ConstSet
        {
            get => GetProperty(ConstSetProperty);
            set => SetProperty(ConstSetProperty, value);
        }

        [CanBeNull]
        public BitCaculateOperationInfo BitCaculate
        {
            get => GetProperty(BitCaculateProperty);
            set => SetProperty(BitCaculateProperty, value);
        }

        [CanBeNull]
        public LogicCaculateOperationInfo LogicCaculate
        {
            get => GetProperty(LogicCaculateProperty);
            set => SetProperty(LogicCaculateProperty, value);
        }

        #endregion

        /// <summary>
        /// Construction leaves the object empty, with no children and null services, until Load is
        /// called.
        /// </summary>
        public WordSwitchActionUsageInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        /// <summary>
        /// dataType goes to every child Load except Bitwise's, and ConstSet's Load also receives
        /// the function type. The method returns this so it can be chained after Resolve.
        /// </summary>
        public WordSwitchActionUsageInfo Load([NotNull] WordSwitchActionUsageData data,
            DataType? dataType,
            [NotNull] IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService)
        {
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
            Data = data ?? throw new ArgumentNullException(nameof(data));

            // BypassPropertyChecks stops CSLA from running rules here, so setting FuncType does
            // not trigger FuncTypeRule and the child is assigned directly.
            using (BypassPropertyChecks)
            {
                FuncType = data.FuncType;

                // A FuncType not listed below leaves all five children null and every stash empty.
                switch (data.FuncType)
                {
                    // Increase and Decrease share one ManualCaculate child, and the same holds for
                    // Add and Subtract with AutoCaculate.
                    case SwitchWordFuncType.Increase:
                    case SwitchWordFuncType.Decrease:
                        ManualCaculate = _resolver.Resolve<ManualCaculateOperationInfo>()
                            .Load(data.ManualCaculate, dataType, deviceService, addressLabelService);
                        _preManualCaculate = ManualCaculate;
                        break;
                    case SwitchWordFuncType.Add:
                    case SwitchWordFuncType.Subtract:
                        AutoCaculate = _resolver.Resolve<AutoCaculateOperationInfo>()
                            .Load(data.AutoCaculate, dataType, deviceService, addressLabelService);
                        _preAutoCaculate = AutoCaculate;
                        break;
                    case SwitchWordFuncType.Constant:
                    case SwitchWordFuncType.ASCII:
                        ConstSet = _resolver.Resolve<ConstSetOperationInfo>()
                            .Load(data.ConstSet, dataType, deviceService, addressLabelService, data.FuncType);
                        _preConstSet = ConstSet;
                        // The ConstSet child is built for a specific function type, and this lets
                        // FuncTypeRule tell whether a stashed ConstSet still fits.
                        _preFuncType = data.FuncType;
                        break;
                    case SwitchWordFuncType.Bitwise:
                        BitCaculate = _resolver.Resolve<BitCaculateOperationInfo>().Load(data.BitCaculate);
                        _preBitCaculate = BitCaculate;
                        break;
                    case SwitchWordFuncType.Logic:
                        LogicCaculate = _resolver.Resolve<LogicCaculateOperationInfo>()
                            .Load(data.LogicCaculate, dataType, deviceService, addressLabelService);
                        _preLogicCaculate = LogicCaculate;
                        break;
                }
            }

            return this;
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // FuncTypeRule is the only rule added on top of the base rules.
            BusinessRules.AddRule(new FuncTypeRule());
        }

        private class FuncTypeRule : PropertyRule
        {
            public FuncTypeRule() : base(FuncTypeProperty)
            {
                // With both flags false, the rule runs only when FuncType itself is set, not
                // during a full CheckRules pass or as an affected property of another rule.
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;

                // These are the five properties the rule writes through AddOutValueAndSyncData,
                // listed as affected by FuncType.
                AffectedProperties.Add(ManualCaculateProperty);
                AffectedProperties.Add(AutoCaculateProperty);
                AffectedProperties.Add(ConstSetProperty);
                AffectedProperties.Add(BitCaculateProperty);
                AffectedProperties.Add(LogicCaculateProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (WordSwitchActionUsageInfo) context.Target;

                // Default children need parent.Address.DataType. Without a WordSwitchActionInfo
                // parent the rule returns early and the children stay unchanged.
                if (!(target.Parent is WordSwitchActionInfo parent))
                    return;

                switch (target.FuncType)
                {
                    case SwitchWordFuncType.Increase:
                    case SwitchWordFuncType.Decrease:
                        // Example: after Load with Add, the user switches to Increase.
                        // _preManualCaculate is null, so a default is built with the parent's data
                        // type and shown. The edited AutoCaculate is stashed and then cleared.
                        // Switching back to Add finds _preAutoCaculate set and shows that same
                        // object again.
                        if (target._preManualCaculate is null)
                        {
                            target._preManualCaculate = target._resolver.Resolve<ManualCaculateOperationInfo>()
                                .Load(new ManualCaculateOperationData(
                                            ManualCaculateOperationDto.Default(target.FuncType.ToDto()),
                                            target.FuncType.ToDto()),
                                    parent.Address.DataType,
                                    target.DeviceService,
                                    target.AddressLabelService);
                        }
                        // The stash is taken after the new value is assigned, so it keeps the
                        // child that was shown before this switch, and the earlier stash for types
                        // that were not shown.
                        target.AddOutValueAndSyncData(context, ManualCaculateProperty, target._preManualCaculate);
                        // The null-coalescing keeps an older stash when that property is not
                        // currently shown, so leaving a type that was never visible does not erase
                        // its stash.
                        target._preAutoCaculate = target.AutoCaculate ?? target._preAutoCaculate;
                        target._preConstSet = target.ConstSet ?? target._preConstSet;
                        target._preBitCaculate = target.BitCaculate ?? target._preBitCaculate;
                        target._preLogicCaculate = target.LogicCaculate ?? target._preLogicCaculate;

                        // Clearing the other four properties keeps only the child for the current
                        // type visible.
                        target.AddOutValueAndSyncData(context, AutoCaculateProperty, null);
                        target.AddOutValueAndSyncData(context, ConstSetProperty, null);
                        target.AddOutValueAndSyncData(context, BitCaculateProperty, null);
                        target.AddOutValueAndSyncData(context, LogicCaculateProperty, null);
                        break;
                    case SwitchWordFuncType.Add:
                    case SwitchWordFuncType.Subtract:
                        // This works like the Increase/Decrease branch but for the shared
                        // Add/Subtract child. A default is created only the first time, using the
                        // parent's address data type.
                        if (target._preAutoCaculate is null)
                        {
                            target._preAutoCaculate = target._resolver.Resolve<AutoCaculateOperationInfo>()
                                .Load(new AutoCaculateOperationData(
                                            AutoCaculateOperationDto.Default(target.FuncType.ToDto()),
                                            target.FuncType.ToDto()),
                                    parent.Address.DataType,
                                    target.DeviceService,
                                    target.AddressLabelService);
                        }
                        target.AddOutValueAndSyncData(context, AutoCaculateProperty, target._preAutoCaculate);
                        target._preManualCaculate = target.ManualCaculate ?? target._preManualCaculate;
                        target._preConstSet = target.ConstSet ?? target._preConstSet;
                        target._preBitCaculate = target.BitCaculate ?? target._preBitCaculate;
                        target._preLogicCaculate = target.LogicCaculate ?? target._preLogicCaculate;

                        target.AddOutValueAndSyncData(context, ManualCaculateProperty, null);
                        target.AddOutValueAndSyncData(context, ConstSetProperty, null);
                        target.AddOutValueAndSyncData(context, BitCaculateProperty, null);
                        target.AddOutValueAndSyncData(context, LogicCaculateProperty, null);
                        break;
                    case SwitchWordFuncType.Constant:
                    case SwitchWordFuncType.ASCII:
                        // The ConstSet child's data type comes from the function type, not from
                        // the parent address: ASCII uses BCD and Constant uses Binary16.
                        DataType? dataType = target.FuncType == SwitchWordFuncType.ASCII ? DataType.BCD : DataType.Binary16;
                        // A stash built for the other constant type is replaced. Example: Constant
                        // to ASCII finds _preFuncType Constant, which differs, so a new BCD
                        // default is built and the Constant edits are dropped. Increase to
                        // Constant after a Constant load finds a match and reuses the stash.
                        if (target._preConstSet is null || target._preFuncType != target.FuncType)
                        {
                            target._preConstSet = target._resolver.Resolve<ConstSetOperationInfo>()
                                .Load(new ConstSetOperationData(
                                            ConstSetOperationDto.Default(target.FuncType.ToDto()),
                                            target.FuncType.ToDto()),
                                    dataType,
                                    target.DeviceService,
                                    target.AddressLabelService,
                                    target.FuncType);
                        }
                        target.AddOutValueAndSyncData(context, ConstSetProperty, target._preConstSet);
                        target._preAutoCaculate = target.AutoCaculate ?? target._preAutoCaculate;
                        target._preManualCaculate = target.ManualCaculate ?? target._preManualCaculate;
                        target._preBitCaculate = target.BitCaculate ?? target._preBitCaculate;
                        target._preLogicCaculate = target.LogicCaculate ?? target._preLogicCaculate;

                        target.AddOutValueAndSyncData(context, ManualCaculateProperty, null);
                        target.AddOutValueAndSyncData(context, AutoCaculateProperty, null);
                        target.AddOutValueAndSyncData(context, BitCaculateProperty, null);
                        target.AddOutValueAndSyncData(context, LogicCaculateProperty, null);
                        // This is recorded only after the stash has been checked and used, so the
                        // next switch compares against the type this ConstSet was built for.
                        target._preFuncType = target.FuncType;
                        break;
                    case SwitchWordFuncType.Bitwise:
                        // If nothing is stashed, a default is built but not stored in
                        // _preBitCaculate here. It reaches the stash only when a later switch
                        // moves BitCaculate out. The Bitwise child's Load takes no data type or
                        // services.
                        target.AddOutValueAndSyncData(context, BitCaculateProperty,
                            target._preBitCaculate ??
                            target._resolver.Resolve<BitCaculateOperationInfo>()
                            .Load(new BitCaculateOperationData(
                                        BitCaculateOperationDto.Default())));
                        target._preAutoCaculate = target.AutoCaculate ?? target._preAutoCaculate;
                        target._preConstSet = target.ConstSet ?? target._preConstSet;
                        target._preManualCaculate = target.ManualCaculate ?? target._preManualCaculate;
                        target._preLogicCaculate = target.LogicCaculate ?? target._preLogicCaculate;

                        target.AddOutValueAndSyncData(context, ManualCaculateProperty, null);
                        target.AddOutValueAndSyncData(context, AutoCaculateProperty, null);
                        target.AddOutValueAndSyncData(context, ConstSetProperty, null);
                        target.AddOutValueAndSyncData(context, LogicCaculateProperty, null);
                        break;
                    case SwitchWordFuncType.Logic:
                        // This follows the Bitwise pattern, except that a new default Logic child
                        // gets the parent's address data type and both services.
                        target.AddOutValueAndSyncData(context, LogicCaculateProperty,
                            target._preLogicCaculate ??
                            target._resolver.Resolve<LogicCaculateOperationInfo>()
                            .Load(new LogicCaculateOperationData(LogicCaculateOperationDto.Default()),
                                parent.Address.DataType,
                                target.DeviceService,
                                target.AddressLabelService));
                        target._preAutoCaculate = target.AutoCaculate ?? target._preAutoCaculate;
                        target._preConstSet = target.ConstSet ?? target._preConstSet;
                        target._preBitCaculate = target.BitCaculate ?? target._preBitCaculate;
                        target._preManualCaculate = target.ManualCaculate ?? target._preManualCaculate;

                        target.AddOutValueAndSyncData(context, ManualCaculateProperty, null);
                        target.AddOutValueAndSyncData(context, AutoCaculateProperty, null);
                        target.AddOutValueAndSyncData(context, ConstSetProperty, null);
                        target.AddOutValueAndSyncData(context, BitCaculateProperty, null);
                        break;
                }
            }
        }
    }
}
