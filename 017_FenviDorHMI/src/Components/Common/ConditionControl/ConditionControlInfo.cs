/*
 * Business object for a setting that may be limited by a condition. EffectiveType decides whether
 * an EffectiveConditionInfo child is present, and changing the type hides, restores or creates
 * that child. Load copies the stored data and keeps the device and address-label services that any
 * later-created condition needs, so it must run before the object is edited. Two CSLA property
 * rules work together through PropertyHasChanged: a type change swaps the child, and then the
 * child's rule reruns to report an error when an active condition enables none of its three kinds.
 * Neither rule runs in CheckRules, so callers trigger validation through
 * CheckEffectiveConditionRule or NotifyEffectiveConditionChanged.
 */
using System;
using System.ComponentModel.DataAnnotations;
using Csla;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Components.Common;
using FenviDor.Components.Common.Condition;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.ConditionControl;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Common.ConditionControl;
using FenviDor.Hmi.Models.Components.Graphicses.DisplaySetting;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Common.ConditionControl
{
    public class ConditionControlInfo : DataModelBase<ConditionControlInfo, ConditionControlData>
    {
        #region Property

        public static readonly PropertyInfo<EffectiveType> EffectiveTypeProperty = RegisterProperty<EffectiveType>(c => c.EffectiveType);

        public static readonly PropertyInfo<EffectiveConditionInfo> EffectiveConditionProperty = RegisterProperty<EffectiveConditionInfo>(c => c.EffectiveCondition, RelationshipTypes.Child);

        public EffectiveType EffectiveType
        {
            get { return GetProperty(EffectiveTypeProperty); }
            set { SetProperty(EffectiveTypeProperty, value); }
        }

        [CanBeNull]
        public EffectiveConditionInfo EffectiveCondition
        {
            get { return GetProperty(EffectiveConditionProperty); }
            set { SetProperty(EffectiveConditionProperty, value); }
        }

        /// <summary>
        /// Set only by Load and handed to each EffectiveConditionInfo this object creates; it is
        /// unset until Load runs.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        /// <summary>
        /// Used to create new EffectiveConditionInfo instances, both in Load and in
        /// EffectiveTypeChangedRule.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        #endregion

        #region Constructor

        public ConditionControlInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        #region Method

        /// <summary>
        /// Reruns EffectiveConditionRule on demand; that rule is excluded from CheckRules, so
        /// ConditionControlViewModel calls this at initialization to show the error state at once.
        /// </summary>
        internal void CheckEffectiveConditionRule()
        {
            PropertyHasChanged(EffectiveConditionProperty);
        }

        /// <summary>
        /// Properties are set under BypassPropertyChecks, so EffectiveTypeChangedRule does not fire
        /// here; that is why the child condition is built explicitly when the stored type is
        /// Condition, while other types leave EffectiveCondition unset. Returns this so it can be
        /// chained after Resolve.
        /// </summary>
        public ConditionControlInfo Load([NotNull] ConditionControlData controlData,[NotNull] IDeviceService deviceService,[NotNull] IAddressLabelService addressLabelService)
        {
            Data = controlData ?? throw new ArgumentNullException(nameof(controlData));
            DeviceService = deviceService;
            AddressLabelService = addressLabelService;
            using (BypassPropertyChecks)
            {
                EffectiveType = controlData.EffectiveType;

                if (EffectiveType == EffectiveType.Condition)
                {
                    EffectiveCondition = _resolver.Resolve<EffectiveConditionInfo>().Load(controlData.EffectiveCondition, deviceService,addressLabelService);
                }
            }

            return this;
        }

        #endregion

        /// <inheritdoc />
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new EffectiveTypeChangedRule());
            BusinessRules.AddRule(new EffectiveConditionRule());
        }

        /// <inheritdoc />
        protected override void PropertyHasChanged(Csla.Core.IPropertyInfo property)
        {
            base.PropertyHasChanged(property);

            // EffectiveConditionRule depends on EffectiveType, so a type change reruns it; the
            // nested call passes EffectiveConditionProperty, so it does not re-enter this branch
            // and cannot loop.
            if (property == EffectiveTypeProperty)
            {
                PropertyHasChanged(EffectiveConditionProperty);
            }
        }

        /// <summary>
        /// Holds the condition that was cleared when EffectiveType went to zero, so switching back
        /// restores the user's earlier condition instead of an empty one.
        /// </summary>
        private EffectiveConditionInfo _prEffectiveConditionInfo;

        #region BusinessRule

        /// <summary>
        /// EffectiveType改变后，给Effective赋值
        /// </summary>
        private class EffectiveTypeChangedRule : PropertyRule
        {
            /// <inheritdoc />
            public EffectiveTypeChangedRule() : base(EffectiveTypeProperty)
            {
                // Runs only when EffectiveType itself is set, not when it is listed as affected or
                // during CheckRules; EffectiveCondition is declared affected because Execute
                // writes it.
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.Add(EffectiveConditionProperty);
            }


            /// <inheritdoc />
            protected override void Execute(RuleContext context)
            {
                var target = (ConditionControlInfo)context.Target;

                // At the zero value the current condition is stashed and the output is null. At
                // any other value the stash is restored, or, when there is none (for example on
                // the first switch after loading with no condition), a new EffectiveConditionInfo
                // is loaded from empty data with the services saved by Load.
                if (target.EffectiveType == 0)
                {
                    target._prEffectiveConditionInfo = target.EffectiveCondition;
                    target.AddOutValueAndSyncData(context, EffectiveConditionProperty, null);
                }
                else
                {
                    target.AddOutValueAndSyncData(context, EffectiveConditionProperty,target._prEffectiveConditionInfo??
                                                                                 target._resolver.Resolve<EffectiveConditionInfo>()
                                                                                     .Load(new EffectiveConditionData(new EffectiveConditionDto()),target.DeviceService,target.AddressLabelService));
                }
            }
        }

        private class EffectiveConditionRule : PropertyRule
        {
            /// <inheritdoc />
            public EffectiveConditionRule() : base(EffectiveConditionProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
            }

            /// <inheritdoc />
            protected override void Execute(RuleContext context)
            {
                var target = (ConditionControlInfo)context.Target;

                // There is nothing to validate when the type is zero or no child exists.
                if (target.EffectiveType == 0 || target.EffectiveCondition == null)
                {
                    return;
                }
                // An active condition must enable at least one of logic control, user level or
                // user permission; with all three false the at-least-one error is added to
                // EffectiveCondition.
                if (!target.EffectiveCondition.IsLogicControl && !target.EffectiveCondition.IsUserLevel && !target.EffectiveCondition.IsUserPermission)
                {
                    context.AddErrorResult(DisplaySettingChecker.GetAtLeastOneContorlConditionError());
                }
            }
        }
        #endregion

        /// <summary>
        /// Public counterpart of CheckEffectiveConditionRule for callers that edit the child's
        /// flags and need the at-least-one check rerun.
        /// </summary>
        public void NotifyEffectiveConditionChanged()
        {
            PropertyHasChanged(EffectiveConditionProperty);
        }
    }
}
