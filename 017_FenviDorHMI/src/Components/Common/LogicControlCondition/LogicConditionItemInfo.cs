/*
 * Represents one entry in a logic condition list: its relation to the preceding entry, its kind
 * (Bit or Word) and one child object that holds the details for that kind. Load builds only the
 * child that matches the stored kind, with rules bypassed. A later change of LogicCondition
 * through the normal setter runs the private rule, which swaps the children. The rule stashes the
 * child being removed in a private field and puts back the stashed child of the new kind, or a new
 * default one, so switching back and forth keeps earlier edits. Load saves the services so that
 * the rule and Reload can build children later.
 */
using System;
using System.Windows;
using Csla;
using Csla.Core;
using Csla.Rules;
using FenviDor.Hmi.ConditionControl;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Address;
using FenviDor.Model;

#pragma warning disable 108

namespace FenviDor.Hmi.Components.Common.LogicControlCondition
{
    /// <summary>
    /// Logic Condition Info
    /// </summary>
    public class LogicConditionItemInfo : DataModelBase<LogicConditionItemInfo, LogicConditionItemData>
    {
        #region Public Properties

        public RelationshipType LogicRelation
        {
            get { return GetProperty(LogicRelationProperty); }
            set { SetProperty(LogicRelationProperty, value); }
        }

        public LogicConditionType LogicCondition
        {
            get { return GetProperty(LogicConditionProperty); }
            set { SetProperty(LogicConditionProperty, value); }
        }

        [CanBeNull]
        public BitLogicConditionInfo BitLogic
        {
            get { return GetProperty(BitLogicProperty); }
            set { SetProperty(BitLogicProperty, value); }
        }

        [CanBeNull]
        public WordLogicConditionInfo WordLogic
        {
            get { return GetProperty(WordLogicProperty); }
            set { SetProperty(WordLogicProperty, value); }
        }

        /// <summary>
        /// Set by Load and read later by the type rule and by Reload; null until Load has run.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        #endregion

        #region Constructors

        public LogicConditionItemInfo([NotNull] IDependencyResolver resolver)
        {
            if(resolver == null) throw new ArgumentNullException(nameof(resolver));
            _resolver = resolver;
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Data and the services are assigned before the properties, because the rule and Reload
        /// read them afterwards. Inside BypassPropertyChecks, setting LogicCondition does not fire
        /// the type rule, so the child is built here directly.
        /// </summary>
        public LogicConditionItemInfo Load([NotNull] LogicConditionItemData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            if(data == null) throw new ArgumentNullException(nameof(data));

            Data = data;
            DeviceService = deviceService;
            AddressLabelService = addressLabelService;
            using(BypassPropertyChecks)
            {
                LogicRelation = data.LogicRelation;
                LogicCondition = data.LogicCondition;
                // A kind that is neither Bit nor Word builds no child.
                if(LogicCondition == LogicConditionType.Bit)
                {
                    BitLogic = _resolver.Resolve<BitLogicConditionInfo>().Load(data.BitLogic, deviceService, addressLabelService);
                }
                else
                {
                    if(LogicCondition == LogicConditionType.Word)
                    {
                        WordLogic = _resolver.Resolve<WordLogicConditionInfo>().Load(data.WordLogic, deviceService, addressLabelService);
                    }
                }
            }

            return this;
        }

        #endregion

        #region BusinessBase Implement

        /// <summary>
        /// Address objects nested in either child raise their changes here. Each one is reported as
        /// a change of BitLogic, which runs that property's rules and notifications, and IsValid is
        /// announced again so bound validation state refreshes.
        /// </summary>
        protected override void OnChildChanged(ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);
            if(e.ChildObject is NewAddressInfo || e.ChildObject is AddressRawInfo)
            {
                PropertyHasChanged(BitLogicProperty);
                OnPropertyChanged(nameof(IsValid));
            }
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            // Adds the rule that swaps the bit and word children when LogicCondition changes.
            BusinessRules.AddRule(new LogicConditionTypeChangedRule());
        }

        #endregion

        #region Public Method

        /// <summary>
        /// Runs Load again with the stored data and services, then tells bindings that any property
        /// may have changed. If Load has never run, Data is null and Load throws
        /// ArgumentNullException.
        /// </summary>
        public void Reload()
        {
            Load(Data, DeviceService, AddressLabelService);
            OnUnknownPropertyChanged();
        }

        #endregion

        #region Property

        public static readonly PropertyInfo<RelationshipType> LogicRelationProperty = RegisterProperty<RelationshipType>(c => c.LogicRelation);
        public static readonly PropertyInfo<LogicConditionType> LogicConditionProperty = RegisterProperty<LogicConditionType>(c => c.LogicCondition);
        /// <summary>
        /// LazyLoad registration allows BitLogic to be null whenever the kind is Word.
        /// </summary>
        public static readonly PropertyInfo<BitLogicConditionInfo> BitLogicProperty = RegisterProperty<BitLogicConditionInfo>(c => c.BitLogic, RelationshipTypes.LazyLoad);
        public static readonly PropertyInfo<WordLogicConditionInfo> WordLogicProperty = RegisterProperty<WordLogicConditionInfo>(c => c.WordLogic, RelationshipTypes.LazyLoad);

        #endregion

        #region PropertyRules

        /// <summary>
        /// Runs when LogicCondition is set and writes new values for BitLogic and WordLogic through
        /// the rule context.
        /// </summary>
        private class LogicConditionTypeChangedRule : PropertyRule
        {
            public LogicConditionTypeChangedRule()
                : base(LogicConditionProperty)
            {
                // The rule runs only when LogicCondition itself is set. It does not run during
                // CheckRules or when another property lists it as affected, so validation passes
                // never swap children.
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.Add(BitLogicProperty);
                AffectedProperties.Add(WordLogicProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (LogicConditionItemInfo) context.Target;

                // Example: Bit to Word stores the current BitLogic in _preBitLogic, clears
                // BitLogic and sets WordLogic to _preWordLogic. If no word child was stashed,
                // WordLogic gets a new default loaded from a fresh WordLogicConditionData.
                // Switching back to Bit restores the stored bit child the same way.
                if(target.LogicCondition == LogicConditionType.Bit)
                {
                    target._preWordLogic = target.WordLogic;
                    target.AddOutValueAndSyncData(context, WordLogicProperty, null);
                    target.AddOutValueAndSyncData(context, BitLogicProperty, target._preBitLogic ?? target._resolver.Resolve<BitLogicConditionInfo>().Load(new BitLogicConditionData(target.DeviceService), target.DeviceService, target.AddressLabelService));
                }
                else if(target.LogicCondition == LogicConditionType.Word)
                {
                    target._preBitLogic = target.BitLogic;
                    target.AddOutValueAndSyncData(context, BitLogicProperty, null);
                    target.AddOutValueAndSyncData(context, WordLogicProperty, target._preWordLogic ?? target._resolver.Resolve<WordLogicConditionInfo>().Load(new WordLogicConditionData(target.DeviceService), target.DeviceService, target.AddressLabelService));
                }
            }
        }

        #endregion

        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Holds the bit child that a switch to Word removed, so a switch back to Bit can restore
        /// it instead of building a new default.
        /// </summary>
        private BitLogicConditionInfo _preBitLogic;
        /// <summary>
        /// Holds the word child that a switch to Bit removed.
        /// </summary>
        private WordLogicConditionInfo _preWordLogic;
    }
}
