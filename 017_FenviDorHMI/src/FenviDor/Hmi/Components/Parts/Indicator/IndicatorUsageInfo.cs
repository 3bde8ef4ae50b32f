/*
 * Holds an indicator's usage settings, loaded from IndicatorUsageData, as exactly one child at a
 * time: a register-control child or an auto-loop child, chosen by DisplayType. Load stores the
 * services, builds the child that matches the loaded mode through the resolver and remembers it in
 * a pre-field. Later changes to DisplayType run DisplayTypeRule, which swaps the two child
 * properties. The rule stashes the outgoing child and restores the remembered one, or builds a
 * default, for the new mode. The rule reads the services that Load stores, so Load must run before
 * DisplayType is changed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

using Torvoto.Annotations;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Asynchronous;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.Indicator.AutoLoop;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Locating;
using FenviDor.Hmi.Models.Components.Parts.Indicator;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorRegisterControl;
using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorUsage;
using FenviDor.Locating;
using FenviDor.Model;
using FenviDor.View;

using Csla;
using Csla.Core;
using Csla.Rules;

namespace FenviDor.Hmi.Components.Parts.Indicator
{
    public class IndicatorUsageInfo : DataModelBase<IndicatorUsageInfo, IndicatorUsageData>, IIndicatorUsage
    {
        /// <summary>
        /// Used both by Load and by the nested DisplayTypeRule to create child objects.
        /// </summary>
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Last child seen for each mode, so switching DisplayType away and back gives back the
        /// same edited child instead of a fresh default.
        /// </summary>
        private IndicatorRegisterControlInfo _preRegisterControl;
        private AutoLoopInfo _preAutoLoop;
        /// <summary>
        /// Set only in Load; DisplayTypeRule passes it to any default child it creates.
        /// </summary>
        private IEventAggregator _eventAggregator;

        public IDeviceService DeviceService { get; private set; }
        public IAddressLabelService AddressLabelService { get; private set; }

        public IndicatorDisplayType DisplayType
        {
            get { return GetProperty(DisplayTypeProperty); }
            set { SetProperty(DisplayTypeProperty, value); }
        }
        /// <summary>
        /// A change to this property triggers DisplayTypeRule, which replaces RegisterControl and
        /// AutoLoop.
        /// </summary>
        public static readonly PropertyInfo<IndicatorDisplayType> DisplayTypeProperty = RegisterProperty<IndicatorDisplayType>(c => c.DisplayType);

        [CanBeNull]
        public IndicatorRegisterControlInfo RegisterControl
        {
            get { return GetProperty(RegisterControlProperty); }
            private set { SetProperty(RegisterControlProperty, value); }
        }
        /// <summary>
        /// Child relationship; after Load or a mode switch, only the property for the current mode
        /// is non-null.
        /// </summary>
        public static readonly PropertyInfo<IndicatorRegisterControlInfo> RegisterControlProperty = RegisterProperty<IndicatorRegisterControlInfo>(c => c.RegisterControl, RelationshipTypes.Child);

        [CanBeNull]
        public AutoLoopInfo AutoLoop
        {
            get { return GetProperty(AutoLoopProperty); }
            private set { SetProperty(AutoLoopProperty, value); }
        }
        public static readonly PropertyInfo<AutoLoopInfo> AutoLoopProperty = RegisterProperty<AutoLoopInfo>(c => c.AutoLoop, RelationshipTypes.Child);

        IIndicatorRegisterControl IIndicatorUsage.RegisterControl => RegisterControl;

        public IndicatorUsageInfo([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null) throw new ArgumentNullException(nameof(resolver));

            _resolver = resolver;
        }

        [NotNull]
        public IndicatorUsageInfo Load([NotNull] IndicatorUsageData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService, [NotNull] IEventAggregator eventAggregator, bool IsSameAsSwitchAddressShow = false)
        {
            if (data == null) throw new ArgumentNullException(nameof(data));
            if (deviceService == null) throw new ArgumentNullException(nameof(deviceService));
            if (addressLabelService == null) throw new ArgumentNullException(nameof(addressLabelService));
            if (eventAggregator == null) throw new ArgumentNullException(nameof(eventAggregator));

            Data = data;

            DeviceService = deviceService;
            AddressLabelService = addressLabelService;
            _eventAggregator = eventAggregator;

            // Property checks are bypassed, so setting DisplayType here does not run
            // DisplayTypeRule; the switch below builds the child directly instead.
            using (BypassPropertyChecks)
            {
                DisplayType = data.DisplayType;

                switch (DisplayType)
                {
                    case IndicatorDisplayType.RegisterMode:
                        // IsSameAsSwitchAddressShow reaches only the register-control child; the
                        // auto-loop child never receives it.
                        RegisterControl = _resolver.Resolve<IndicatorRegisterControlInfo>().Load(data.RegisterControl, deviceService, addressLabelService, _eventAggregator, IsSameAsSwitchAddressShow);
                        _preRegisterControl = RegisterControl;
                        break;
                    case IndicatorDisplayType.AutoLoopMode:
                        AutoLoop = _resolver.Resolve<AutoLoopInfo>().Load(data.AutoLoop, eventAggregator);
                        _preAutoLoop = AutoLoop;
                        break;
                    default:
                        // Any value other than the two modes throws, after Data and the services
                        // have already been assigned.
                        throw new InvalidEnumArgumentException();
                }
            }

            // DisplayTypeRule is excluded from CheckRules, so this pass validates other rules
            // without rebuilding the children that were just loaded.
            BusinessRules.CheckRules();

            return this;
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();

            BusinessRules.AddRule(new DisplayTypeRule());
        }

        private class DisplayTypeRule : PropertyRule
        {
            public DisplayTypeRule() : base(DisplayTypeProperty)
            {
                // The rule runs only when DisplayType itself is set, not when an affected property
                // changes and not during CheckRules, so swapping children cannot re-trigger it.
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;

                // Declares the two child properties the rule writes through its output values.
                AffectedProperties.Add(RegisterControlProperty);
                AffectedProperties.Add(AutoLoopProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var conrtol = (IndicatorUsageInfo)context.Target;

                switch (conrtol.DisplayType)
                {
                    case IndicatorDisplayType.RegisterMode:
                        // Example: a RegisterMode → AutoLoopMode → RegisterMode switch first saves
                        // the register child at the AutoLoop case. On the return, it reuses that
                        // child instead of loading a new one built from
                        // IndicatorRegisterControlData for the device service.
                        conrtol.AddOutValueAndSyncData(context, RegisterControlProperty, conrtol._preRegisterControl ?? conrtol._resolver.Resolve<IndicatorRegisterControlInfo>().Load(new IndicatorRegisterControlData(conrtol.DeviceService), conrtol.DeviceService, conrtol.AddressLabelService, conrtol._eventAggregator));
                        // The current auto-loop child is saved before it is cleared, so a later
                        // switch back to AutoLoopMode restores it.
                        conrtol._preAutoLoop = conrtol.AutoLoop;
                        conrtol.AddOutValueAndSyncData(context, AutoLoopProperty, null);
                        break;
                    case IndicatorDisplayType.AutoLoopMode:
                        // Same stash-then-clear order as the other case; without saving first, the
                        // register child would be lost when set to null.
                        conrtol._preRegisterControl = conrtol.RegisterControl;
                        conrtol.AddOutValueAndSyncData(context, RegisterControlProperty, null);
                        conrtol.AddOutValueAndSyncData(context, AutoLoopProperty, conrtol._preAutoLoop ?? conrtol._resolver.Resolve<AutoLoopInfo>().Load(new AutoLoopData(), conrtol._eventAggregator));
                        break;
                    default:
                        throw new InvalidEnumArgumentException();
                }
            }
        }
    }
}
