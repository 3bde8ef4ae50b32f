/*
 * Wraps an OutputSettingsData in a CSLA business object that exposes whether output is used and,
 * as a child object, the usage details. Load copies the data under BypassPropertyChecks, so no
 * rule fires while loading, and builds a child only when output is on and the data carries usage.
 * After that, a rule on UseOutput restores, creates or removes the child whenever the flag is set
 * through its setter. DeviceService and AddressLabelService are kept from Load because that rule
 * passes them on to any child it builds later.
 */
#region usings

using System;
using System.Runtime.CompilerServices;
using Csla;
using Csla.Rules;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.HMI;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.OutputSettings;
using FenviDor.Model;

#endregion

namespace FenviDor.Hmi.Components.Common.OutputSettings
{
    /// <summary>
    /// 输出设定Info
    /// </summary>
    public class OutputSettingsInfo : DataModelBase<OutputSettingsInfo, OutputSettingsData>
    {
        #region Fields

        public static readonly PropertyInfo<bool> UseOutputProperty = RegisterProperty<bool>(c => c.UseOutput);
        /// <summary>
        /// Registered with RelationshipTypes.Child, so the usage object is handled by CSLA as a
        /// child of this object rather than as a plain value.
        /// </summary>
        public static readonly PropertyInfo<OutputSettingsUsageInfo> UsageProperty = RegisterProperty<OutputSettingsUsageInfo>(c => c.Usage, RelationshipTypes.Child);

        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Usage as it was when output was last switched off. Switching output back on reuses this
        /// object, so the earlier address and flags come back instead of defaults.
        /// </summary>
        private OutputSettingsUsageInfo _preUsage;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputSettingsInfo"/> class.
        /// </summary>
        /// <param name="resolver"></param>
        public OutputSettingsInfo([NotNull]IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        #endregion

        #region Public Properties

        public IDeviceService DeviceService { get; private set; }
        public IAddressLabelService AddressLabelService { get; private set; }

        public bool UseOutput
        {
            get { return GetProperty(UseOutputProperty); }
            set { SetProperty(UseOutputProperty, value); }
        }

        /// <summary>
        /// 输出地址
        /// </summary>
        [CanBeNull]
        public OutputSettingsUsageInfo Usage
        {
            get { return GetProperty(UsageProperty); }
            set { SetProperty(UsageProperty, value); }
        }

        #endregion

        #region Method

        /// <summary>
        /// Must run before UseOutput is changed through its setter, because the rule reads
        /// DeviceService and AddressLabelService. If data.UseOutput is true but data.Usage is null,
        /// Usage is left unset here.
        /// </summary>
        public OutputSettingsInfo Load([NotNull]OutputSettingsData data, [NotNull]IDeviceService deviceService, [NotNull]IAddressLabelService addressLabelService)
        {
            Data = data ?? throw new ArgumentNullException(nameof(data));

            DeviceService = deviceService;
            AddressLabelService = addressLabelService;
            using (BypassPropertyChecks)
            {
                UseOutput = data.UseOutput;
                if (data.UseOutput && data.Usage != null)
                {
                    Usage = _resolver.Resolve<OutputSettingsUsageInfo>().Load(
                        data.Usage, deviceService, addressLabelService);
                }
            }
            return this;
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new UseOutputChangedRule());
        }

        /// <summary>
        /// Reacts only to direct changes of UseOutput. It does not run as an affected property or
        /// during a full rule check, so calling CheckRules alone never rebuilds or clears Usage.
        /// </summary>
        private class UseOutputChangedRule : PropertyRule
        {
            public UseOutputChangedRule() : base(UseOutputProperty)
            {
                CanRunAsAffectedProperty = false;
                CanRunInCheckRules = false;
                AffectedProperties.Add(UsageProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var target = (OutputSettingsInfo)context.Target;
                if (target.UseOutput)
                {
                    // The saved _preUsage takes priority when output is enabled. A fresh usage
                    // built around a new word address is made only when nothing was saved.
                    target.AddOutValueAndSyncData(context, UsageProperty, target._preUsage ?? target._resolver.Resolve<OutputSettingsUsageInfo>().Load(new OutputSettingsUsageData {
                        OutputAddress = AddressData.CreateWord(target.DeviceService, DataType.Word, true)
                    }, target.DeviceService, target.AddressLabelService));
                    return;
                }
                // Saved before Usage is cleared, so a later re-enable can restore the same object.
                target._preUsage = target.Usage;
                target.AddOutValueAndSyncData(context, UsageProperty, null);
            }
        }

        #endregion
    }
}
