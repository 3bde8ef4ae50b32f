/*
 * Holds the editable settings of a dynamic line projection as a CSLA business object backed by a
 * data object: a colour flag, the colour address, an axis flag and line mark settings. Load must
 * run first. It stores the device and address label services, assigns the data and copies its
 * values without running rules. After that, changing the colour flag runs a private rule that
 * keeps the colour address in step. The rule clears the address when the flag is off and supplies
 * a default bool address when the flag is on and none exists.
 */
using Csla;
using Csla.Core;
using Csla.Rules;
using Csla.Rules.CommonRules;

namespace FenviDor.Hmi.Components.Parts.SamplingChannel
{
    using System;
    using Torvoto.Annotations;
    using Common.LineMark;
    using Device;
    using Torvoto.Infrastructure;
    using FenviDor.Hmi.Address;
    using FenviDor.Hmi.AddressLabel;
    using FenviDor.Hmi.Models.Components.Parts.SamplingChannel;
    using FenviDor.Model;
    using Models.Address;
    using FenviDor.Models.HMI;
    using Rules;

    public class DynamicLineProjectionInfo : DataModelBase<DynamicLineProjectionInfo, DynamicLineProjectionData>,
        IDynamicLineProjection
    {
        public static readonly PropertyInfo<bool> UseDynamicLineColorProperty = RegisterProperty<bool>(c => c.UseDynamicLineColor);

        /// <summary>
        /// As a lazy child, the address object is not created automatically and stays null until
        /// Load or the rule assigns one.
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> DynamicLineColorAddressProperty = RegisterProperty<NewAddressInfo>(
            c => c.DynamicLineColorAddress, RelationshipTypes.LazyChild);

        public static readonly PropertyInfo<bool> IsXAxisProjectionProperty = RegisterProperty<bool>(c => c.IsXAxisProjection);

        public static readonly PropertyInfo<LineMarkSettingInfo> LineMarkSettingProperty =
            RegisterProperty<LineMarkSettingInfo>(c => c.LineMarkSetting, RelationshipTypes.LazyChild);

        private readonly IDependencyResolver _resolver;

        public DynamicLineProjectionInfo([NotNull] IDependencyResolver resolver) =>
            this._resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));

        /// <summary>
        /// Assigned only by Load; the colour rule reads both services to build a default address,
        /// so it depends on Load having run.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        public bool UseDynamicLineColor
        {
            get => this.GetProperty(UseDynamicLineColorProperty);
            set => this.SetProperty(UseDynamicLineColorProperty, value);
        }

        public NewAddressInfo DynamicLineColorAddress
        {
            get => this.GetProperty(DynamicLineColorAddressProperty);
            set => this.SetProperty(DynamicLineColorAddressProperty, value);
        }

        public bool IsXAxisProjection
        {
            get => this.GetProperty(IsXAxisProjectionProperty);
            set => this.SetProperty(IsXAxisProjectionProperty, value);
        }

        [CanBeNull]
        public LineMarkSettingInfo LineMarkSetting
        {
            get => this.GetProperty(LineMarkSettingProperty);
            set => this.SetProperty(LineMarkSettingProperty, value);
        }

        INewAddress IDynamicLineProjection.DynamicLineColorAddress => this.DynamicLineColorAddress;

        [NotNull]
        public DynamicLineProjectionInfo Load([NotNull] DynamicLineProjectionData data, [NotNull] IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService)
        {
            if (deviceService == null)
            {
                throw new ArgumentNullException(nameof(deviceService));
            }

            if (addressLabelService == null)
            {
                throw new ArgumentNullException(nameof(addressLabelService));
            }

            this.DeviceService = deviceService;
            this.AddressLabelService = addressLabelService;
            this.Data = data ?? throw new ArgumentNullException(nameof(data));

            // Inside this scope the setters do not run business rules, so loading neither triggers
            // the colour rule nor creates its default address.
            using (this.BypassPropertyChecks)
            {
                this.UseDynamicLineColor = data.UseDynamicLineColor;

                // When the flag is off in the data, no address is loaded and the property stays at
                // its unset value.
                if (data.UseDynamicLineColor)
                {
                    this.DynamicLineColorAddress = this._resolver.Resolve<NewAddressInfo>().Load(data.DynamicLineColorAddress, deviceService,
                        addressLabelService,
                        DataTypeCase.Bool, true, true);
                }

                this.IsXAxisProjection = data.IsXAxisProjection;

                // Line mark settings are loaded regardless of either flag.
                this.LineMarkSetting = this._resolver.Resolve<LineMarkSettingInfo>().Load(data.LineMarkSetting);
            }

            return this;
        }

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            // Makes the address's rules run again whenever the colour flag changes.
            this.BusinessRules.AddRule(new Dependency(UseDynamicLineColorProperty, DynamicLineColorAddressProperty));
            this.BusinessRules.AddRule(new UseDynamicLineRegRule());
        }

        private class UseDynamicLineRegRule : PropertyRule
        {
            public UseDynamicLineRegRule() : base(UseDynamicLineColorProperty)
            {
                // The rule runs only when the flag itself is set, not when another rule marks it
                // affected and not during a full CheckRules pass.
                this.CanRunAsAffectedProperty = false;
                this.CanRunInCheckRules = false;

                this.AffectedProperties.Add(DynamicLineColorAddressProperty);
            }

            protected override void Execute(RuleContext context)
            {
                var model = (DynamicLineProjectionInfo)context.Target;
                if (!model.UseDynamicLineColor)
                {
                    model.AddOutValueAndSyncData(context, DynamicLineColorAddressProperty, null);
                }
                else
                {
                    // An existing address is kept; only when none exists is a new bool word
                    // address created from the device service and loaded.
                    model.AddOutValueAndSyncData(context, DynamicLineColorAddressProperty,
                        model.DynamicLineColorAddress ?? model._resolver.Resolve<NewAddressInfo>().Load(
                            AddressData.CreateWord(model.DeviceService, FenviDor.Hmi.DataType.Bool, true), model.DeviceService,
                            model.AddressLabelService,
                            DataTypeCase.Bool, true, true));
                }
            }
        }
    }
}
