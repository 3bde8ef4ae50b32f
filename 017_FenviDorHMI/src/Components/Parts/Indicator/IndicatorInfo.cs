/*
 * A CSLA business object that holds whether a status indicator is used and, if it is, its child
 * Usage object. Load stores the data and the three services, then builds Usage only when
 * UseIndicator is true. After loading, UseIndicatorRule keeps Usage in step with UseIndicator.
 * Turning the flag off clears Usage but remembers it in _preUsage. Turning it back on restores
 * that object, or builds a default one from the services that Load stored. So Load has to run
 * before UseIndicator is changed through its normal setter.
 */
namespace FenviDor.Hmi.Components.Parts.Indicator
{
    using Torvoto.Annotations;
    using Torvoto.Infrastructure;
    using Torvoto.Services;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Device;
    using FenviDor.Hmi.Models.Components.Parts.Indicator;
    using FenviDor.Hmi.Models.Components.Parts.Indicator.IndicatorUsage;
    using FenviDor.Model;
    using Csla;
    using Csla.Rules;

    using System;

    /// <summary>
    /// 状态指示信息
    /// </summary>
    public class IndicatorInfo : DataModelBase<IndicatorInfo, IndicatorData>, IIndicator
    {
        /// <summary>
        /// This resolver supplies every IndicatorUsageInfo instance, both in Load and when the rule
        /// has to create a default usage.
        /// </summary>
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Remembers the last Usage so that its settings survive an off-then-on toggle of
        /// UseIndicator. It stays null until Load builds a usage or the indicator is first switched
        /// off.
        /// </summary>
        private IndicatorUsageInfo _preUsage;

        /// <summary>
        /// 状态指示信息
        /// </summary>
        /// <param name="resolver"></param>
        /// <exception cref="ArgumentNullException"></exception>
        public IndicatorInfo([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
            {
                throw new ArgumentNullException(nameof(resolver));
            }
            _resolver = resolver;
        }

        /// <inheritdoc/>
        public IDeviceService DeviceService { get; private set; }

        /// <inheritdoc/>
        public IAddressLabelService AddressLabelService { get; private set; }

        /// <inheritdoc/>
        public IEventAggregator EventAggregator { get; private set; }

        /// <inheritdoc/>
        public IndicatorUsageInfo Usage
        {
            get => GetProperty(UsageProperty);
            // The setter is private, so Usage changes only in Load or through the rule's output
            // value.
            private set => SetProperty(UsageProperty, value);
        }

        /// <inheritdoc/>
        public bool UseIndicator
        {

            get => GetProperty(UseIndicatorProperty);
            // Outside a bypass block, setting this property runs UseIndicatorRule, which may
            // replace or clear Usage.
            set => SetProperty(UseIndicatorProperty, value);
        }

        /// <summary>
        /// 使用状态指示
        /// </summary>
        public static readonly PropertyInfo<bool> UseIndicatorProperty = RegisterProperty<bool>(c => c.UseIndicator);

        /// <summary>
        /// 用法
        /// </summary>
        public static readonly PropertyInfo<IndicatorUsageInfo> UsageProperty =
            RegisterProperty<IndicatorUsageInfo>(c => c.Usage, RelationshipTypes.Child);

        /// <inheritdoc/>
        IIndicatorUsage IIndicator.Usage => this.Usage;

        /// <summary>
        /// 加载
        /// </summary>
        /// <param name="data">数据</param>
        /// <param name="deviceService"></param>
        /// <param name="addressLabelService"></param>
        /// <param name="eventAggregator"></param>
        /// <param name="IsSameAsSwitchAddressShow"></param>
        /// <returns></returns>
        /// <exception cref="ArgumentNullException"></exception>
        [NotNull]
        public IndicatorInfo Load(
            [NotNull] IndicatorData data,
            [NotNull] IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService,
            [NotNull] IEventAggregator eventAggregator,
            bool IsSameAsSwitchAddressShow=false)
        {
            if (data == null)
            {
                throw new ArgumentNullException(nameof(data));
            }
            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }
            if (addressLabelService == null)
            {
                throw new ArgumentNullException(nameof(addressLabelService));
            }
            if (eventAggregator == null)
            {
                throw new ArgumentNullException(nameof(eventAggregator));
            }
            // The services are stored on the object because the rule reads them later to build a
            // default usage.
            this.Data = data;
            DeviceService = deviceService;
            AddressLabelService = addressLabelService;
            EventAggregator = eventAggregator;
            // BypassPropertyChecks suppresses rules here, so assigning UseIndicator does not run
            // UseIndicatorRule, and Usage is set directly instead. When data.UseIndicator is
            // false, Usage stays unset and _preUsage stays null.
            using (BypassPropertyChecks)
            {
                UseIndicator = data.UseIndicator;
                if (UseIndicator)
                {
                    Usage = _resolver.Resolve<IndicatorUsageInfo>().Load(data.Usage, deviceService, addressLabelService, eventAggregator,IsSameAsSwitchAddressShow);
                    // Keeping the loaded usage means a later off-then-on toggle brings back this
                    // same object instead of a fresh default.
                    _preUsage = Usage;
                }
            }
            return this;
        }

        /// <inheritdoc/>
        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            this.BusinessRules.AddRule(new UseIndicatorRule());
        }

        private class UseIndicatorRule : PropertyRule
        {
            public UseIndicatorRule() : base(UseIndicatorProperty)
            {
                // The rule runs only when UseIndicator itself is set. It does not run because
                // another rule affected the property, and it does not run during a CheckRules
                // pass, so a full rule check never resets Usage.
                this.CanRunAsAffectedProperty = false;
                this.CanRunInCheckRules = false;
                // Declaring Usage as affected allows the rule to output a new value for it.
                this.AffectedProperties.Add(UsageProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (IndicatorInfo)context.Target;
                if (!target.UseIndicator)
                {
                    // Saves the current Usage before clearing it, so switching back on can restore
                    // it.
                    target._preUsage = target.Usage;
                    target.AddOutValueAndSyncData(context, UsageProperty, null);
                    return;
                }

                // Example: after loading with UseIndicator true, _preUsage holds the loaded usage;
                // setting false stores it and nulls Usage; setting true puts that same object
                // back. If the object was loaded with false, _preUsage is null, so turning the
                // flag on builds a new default from IndicatorUsageData(DeviceService) with the
                // flag false.
                var value = target._preUsage ?? target._resolver.Resolve<IndicatorUsageInfo>()
                    .Load(new IndicatorUsageData(target.DeviceService), target.DeviceService,
                        target.AddressLabelService, target.EventAggregator, false);
                target.AddOutValueAndSyncData(context, UsageProperty, value);
            }
        }

    }
}
