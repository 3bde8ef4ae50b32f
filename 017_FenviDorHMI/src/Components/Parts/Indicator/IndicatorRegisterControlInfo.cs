/*
 * Holds the editable model of an indicator whose state comes from a device register in one of four
 * modes: single bit, word, multi-bit combination or recipe index. Load stores the services, copies
 * the mode from the data and builds only the child model for that mode, remembering it in a
 * matching cache field. Later assignments to ControlType run ControlTypeRule, which caches
 * whichever children are present, installs the cached or a newly built child for the new mode and
 * sets the other three children to null. Because of these caches, switching away from a mode and
 * back brings back the earlier child with its edits. Handle passes a switch-actions message on to
 * the active child only. Load must run before ControlType is changed, because the rule builds
 * default children from the services that Load stores.
 */
using System;
using System.ComponentModel;
using System.Windows;
using Csla;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Components.Parts.SwitchPart;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.Indicator.Bit;
using FenviDor.Hmi.Components.Parts.Indicator.Combined;
using FenviDor.Hmi.Components.Parts.Indicator.Recipe;
using FenviDor.Hmi.Components.Parts.Indicator.Word;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorBit;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorCombined;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorRegisterControl;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorWord;
using FenviDor.Model;
using Torvoto.Services;

namespace FenviDor.Hmi.Components.Parts.Indicator
{
    /// <summary>
    /// 寄存器驱动的指示器部件
    /// </summary>
    public class IndicatorRegisterControlInfo : DataModelBase<IndicatorRegisterControlInfo, IndicatorRegisterControlData>, IIndicatorRegisterControl
    {
        #region Fields And Properties

        /// <summary>
        /// These three services are set only by Load. They are null until Load has run, and
        /// ControlTypeRule passes them to every default child it builds.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }
        public IAddressLabelService AddressLabelService { get; private set; }
        public IEventAggregator EventAggregator { get; private set; }
        /// <summary>
        /// Creates the child models, both in Load and when ControlTypeRule needs a default child.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// 驱动方式属性
        /// </summary>
        public static readonly PropertyInfo<RegisterControlType> ControlTypeProperty = RegisterProperty<RegisterControlType>(c => c.ControlType);

        /// <summary>
        /// When this is assigned outside BypassPropertyChecks, ControlTypeRule runs and swaps the
        /// child properties to match the new mode.
        /// </summary>
        public RegisterControlType ControlType
        {
            get { return GetProperty(ControlTypeProperty); }
            set { SetProperty(ControlTypeProperty, value); }
        }

        /// <summary>
        /// 位属性
        /// </summary>
        public static readonly PropertyInfo<IndicatorBitInfo> BitProperty = RegisterProperty<IndicatorBitInfo>(c => c.Bit, RelationshipTypes.Child);

        /// <summary>
        /// Non-null only while ControlType is BitRegister and a child has been installed. The
        /// private setter means only Load and the rule can replace it.
        /// </summary>
        [CanBeNull]
        public IndicatorBitInfo Bit
        {
            get { return GetProperty(BitProperty); }
            private set { SetProperty(BitProperty, value); }
        }

        /// <summary>
        /// 字属性
        /// </summary>
        public static readonly PropertyInfo<IndicatorWordInfo> WordProperty = RegisterProperty<IndicatorWordInfo>(c => c.Word, RelationshipTypes.Child);

        [CanBeNull]
        public IndicatorWordInfo Word
        {
            get { return GetProperty(WordProperty); }
            private set { SetProperty(WordProperty, value); }
        }

        /// <summary>
        /// 组合属性
        /// </summary>
        public static readonly PropertyInfo<IndicatorCombinedInfo> CombinedProperty = RegisterProperty<IndicatorCombinedInfo>(c => c.Combined, RelationshipTypes.Child);

        [CanBeNull]
        public IndicatorCombinedInfo Combined
        {
            get { return GetProperty(CombinedProperty); }
            private set { SetProperty(CombinedProperty, value); }
        }

        /// <summary>
        /// The explicit interface members return the same children through their interfaces, so
        /// each one gives null when its mode is not active.
        /// </summary>
        IIndicatorBit IIndicatorRegisterControl.Bit
        {
            get { return Bit; }
        }

        IIndicatorWord IIndicatorRegisterControl.Word
        {
            get { return Word; }
        }

        IIndicatorCombined IIndicatorRegisterControl.Combined
        {
            get { return Combined; }
        }

        /// <summary>
        /// 配方选择
        /// </summary>
        public static readonly PropertyInfo<RecipeIndicatorInfo> RecipeSelectionInfoProperty = RegisterProperty<RecipeIndicatorInfo>(c => c.RecipeSelectionInfo, RelationshipTypes.Child);

        /// <summary>
        /// Unlike the other three children, this property has a public setter, so outside code can
        /// also replace it.
        /// </summary>
        [CanBeNull]
        public RecipeIndicatorInfo RecipeSelectionInfo
        {
            get { return GetProperty(RecipeSelectionInfoProperty); }
            set { SetProperty(RecipeSelectionInfoProperty, value); }
        }

        #endregion Fields And Properties

        /// <summary>
        /// The resolver is required because every child model, whether loaded or a default, is
        /// created through it.
        /// </summary>
        public IndicatorRegisterControlInfo([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null) throw new ArgumentNullException("resolver");
            _resolver = resolver;
        }

        #region Load
        /// <summary>
        /// Passed to the Load of each child, including the default children the rule builds later,
        /// so new children get the same setting as loaded ones.
        /// </summary>
        private bool _IsSameAsSwitchAddressShow;
        /// <summary>
        /// Validates the arguments, stores the data and services, then builds the child for
        /// data.ControlType only. The other three children keep their unset value until the rule
        /// runs.
        /// </summary>
        [NotNull]
        public IndicatorRegisterControlInfo Load([NotNull] IndicatorRegisterControlData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService, [NotNull] IEventAggregator eventAggregator, bool IsSameAsSwitchAddressShow = false)
        {
            _IsSameAsSwitchAddressShow = IsSameAsSwitchAddressShow;
            if (data == null) throw new ArgumentNullException("data");
            if (deviceService == null) throw new ArgumentNullException("deviceService");
            if (addressLabelService == null) throw new ArgumentNullException("addressLabelService");
            if (eventAggregator == null) throw new ArgumentNullException("eventAggregator");

            Data = data;
            DeviceService = deviceService;
            AddressLabelService = addressLabelService;
            EventAggregator = eventAggregator;
            // With BypassPropertyChecks, setting ControlType and the child here does not run
            // ControlTypeRule. Loading therefore neither nulls the other children nor builds
            // defaults for them.
            using (BypassPropertyChecks)
            {
                ControlType = data.ControlType;
                switch (data.ControlType)
                {
                    case RegisterControlType.BitRegister:
                        // A bit address hides the data-type choice, while a word address shows it.
                        data.Bit.Address.IsDataTypeVisibility = false;
                        Bit = _resolver.Resolve<IndicatorBitInfo>().Load(data.Bit, deviceService, addressLabelService, eventAggregator, _IsSameAsSwitchAddressShow);
                        // Caching the loaded child lets the rule reuse this same instance when the
                        // user leaves the mode and comes back, instead of building a fresh
                        // default.
                        _preBit = Bit;
                        break;
                    case RegisterControlType.WordRegister:
                        data.Word.Address.IsDataTypeVisibility = true;
                        Word = _resolver.Resolve<IndicatorWordInfo>().Load(data.Word, deviceService, addressLabelService, eventAggregator, _IsSameAsSwitchAddressShow);
                        _preWord = Word;
                        break;
                    case RegisterControlType.MultiBitCombine:
                        Combined = _resolver.Resolve<IndicatorCombinedInfo>().Load(data.Combined, deviceService, addressLabelService, eventAggregator, _IsSameAsSwitchAddressShow);
                        _preCombined = Combined;
                        break;
                    case RegisterControlType.RecipeIndex:
                        // The recipe child's Load takes no IsSameAsSwitchAddressShow argument.
                        RecipeSelectionInfo = _resolver.Resolve<RecipeIndicatorInfo>().Load(data.RecipeSelectionInfo, deviceService, addressLabelService, eventAggregator);
                        _recipeIndicator = RecipeSelectionInfo;
                        break;
                    default:
                        // Any value outside the four modes, such as a number cast to the enum, is
                        // rejected.
                        throw new InvalidEnumArgumentException();
                }
            }
            return this;
        }

        #endregion Load

        #region Business Rules
        /// <summary>
        /// These hold the last child seen for each mode. They are kept while another mode is
        /// active, so switching back restores that child instead of a blank one.
        /// </summary>
        private IndicatorBitInfo _preBit;
        private IndicatorCombinedInfo _preCombined;
        private IndicatorWordInfo _preWord;
        private RecipeIndicatorInfo _recipeIndicator;

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new ControlTypeRule());
        }

        /// <summary>
        /// Reacts to a change of ControlType by making exactly one child property non-null, the one
        /// matching the new mode.
        /// </summary>
        private class ControlTypeRule : PropertyRule
        {
            public ControlTypeRule()
                : base(ControlTypeProperty)
            {
                // The rule runs only when ControlType itself is set. It does not run from
                // CheckRules or when another property changes. The four children are listed as
                // affected properties because the rule writes all of them.
                CanRunInCheckRules = false;
                CanRunAsAffectedProperty = false;
                AffectedProperties.Add(BitProperty);
                AffectedProperties.Add(CombinedProperty);
                AffectedProperties.Add(WordProperty);
                AffectedProperties.Add(RecipeSelectionInfoProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (IndicatorRegisterControlInfo)context.Target;
                // Example, Bit to Word: the current Bit goes into _preBit, and _preCombined stays
                // as it was because Combined is null. Word becomes _preWord if one exists,
                // otherwise a new Int16 word child. Bit, Combined and RecipeSelectionInfo become
                // null. Setting BitRegister again restores the same Bit instance from _preBit.
                switch (target.ControlType)
                {
                    case RegisterControlType.BitRegister:
                        // The ?? keeps an earlier cache when that child is already null, so an
                        // older child is not lost when it is cached again.
                        target._preWord = target.Word ?? target._preWord;
                        target._preCombined = target.Combined ?? target._preCombined;
                        target._recipeIndicator = target.RecipeSelectionInfo ?? target._recipeIndicator;
                        // The default bit child is built from a new IndicatorBitData for the
                        // current DeviceService and gets the stored show flag.
                        target.AddOutValueAndSyncData(context, BitProperty, target._preBit ?? target._resolver.Resolve<IndicatorBitInfo>().Load(new IndicatorBitData(target.DeviceService), target.DeviceService, target.AddressLabelService, target.EventAggregator, target._IsSameAsSwitchAddressShow));
                        target.AddOutValueAndSyncData(context, WordProperty, null);
                        target.AddOutValueAndSyncData(context, CombinedProperty, null);
                        target.AddOutValueAndSyncData(context, RecipeSelectionInfoProperty, null);
                        break;
                    case RegisterControlType.WordRegister:
                        target._preBit = target.Bit ?? target._preBit;
                        target._preCombined = target.Combined ?? target._preCombined;
                        target._recipeIndicator = target.RecipeSelectionInfo ?? target._recipeIndicator;
                        // A new word child defaults to DataType.Int16.
                        target.AddOutValueAndSyncData(context, WordProperty, target._preWord ?? target._resolver.Resolve<IndicatorWordInfo>().Load(new IndicatorWordData(target.DeviceService, DataType.Int16), target.DeviceService, target.AddressLabelService, target.EventAggregator, target._IsSameAsSwitchAddressShow));
                        target.AddOutValueAndSyncData(context, BitProperty, null);
                        target.AddOutValueAndSyncData(context, CombinedProperty, null);
                        target.AddOutValueAndSyncData(context, RecipeSelectionInfoProperty, null);
                        break;
                    case RegisterControlType.MultiBitCombine:
                        target._preBit = target.Bit ?? target._preBit;
                        target._preWord = target.Word ?? target._preWord;
                        target._recipeIndicator = target.RecipeSelectionInfo ?? target._recipeIndicator;
                        target.AddOutValueAndSyncData(context, CombinedProperty, target._preCombined ?? target._resolver.Resolve<IndicatorCombinedInfo>().Load(new IndicatorCombinedData(target.DeviceService), target.DeviceService, target.AddressLabelService, target.EventAggregator, target._IsSameAsSwitchAddressShow));
                        target.AddOutValueAndSyncData(context, BitProperty, null);
                        target.AddOutValueAndSyncData(context, WordProperty, null);
                        target.AddOutValueAndSyncData(context, RecipeSelectionInfoProperty, null);
                        break;
                    case RegisterControlType.RecipeIndex:
                        target._preBit = target.Bit ?? target._preBit;
                        target._preCombined = target.Combined ?? target._preCombined;
                        target._preWord = target.Word ?? target._preWord;
                        // A new recipe child also defaults to Int16 and, as in Load, is loaded
                        // without the show flag.
                        target.AddOutValueAndSyncData(context, RecipeSelectionInfoProperty, target._recipeIndicator ?? target._resolver.Resolve<RecipeIndicatorInfo>().Load(new RecipeIndicatorData(target.DeviceService, DataType.Int16), target.DeviceService, target.AddressLabelService, target.EventAggregator));
                        target.AddOutValueAndSyncData(context, BitProperty, null);
                        target.AddOutValueAndSyncData(context, WordProperty, null);
                        target.AddOutValueAndSyncData(context, CombinedProperty, null);
                        break;
                }
            }
        }

        #endregion Business Rules

        #region Handle Messages
        /// <summary>
        /// Only the child for the current ControlType receives the message. A null child, or a mode
        /// outside the four cases, ignores it.
        /// </summary>
        public void Handle(SwitchActionsChangedMessage message)
        {
            switch (ControlType)
            {
                case RegisterControlType.BitRegister:
                    Bit?.Handle(message);
                    break;
                case RegisterControlType.WordRegister:
                    Word?.Handle(message);
                    break;
                case RegisterControlType.MultiBitCombine:
                    Combined?.Handle(message);
                    break;
                case RegisterControlType.RecipeIndex:
                    RecipeSelectionInfo?.Handle(message);
                    break;
            }
        }
        #endregion
    }
}
