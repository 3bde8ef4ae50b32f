/*
 * Model for the enable-control part of the control settings. Load stores the data and services,
 * builds the ConditionControlInfo child through the resolver, and copies InvalidOperationType and
 * AutoPopupWindow with rule checks bypassed. OnChildChanged watches the child's effective
 * condition and turns AutoPopupWindow on when its user-level flag becomes true.
 */
using System;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common.ConditionControl;
using FenviDor.Hmi.Device;
using FenviDor.Model;

namespace FenviDor.Hmi.Components.Parts.ControlSettingsNew
{
    public class EnableControlSettingsInfo : DataModelBase<EnableControlSettingsInfo, Models.Components.Parts.ControlSettingsNew.EnableControlSettingsData>
    {
        public static readonly Csla.PropertyInfo<ConditionControlInfo> ConditionControlProperty =
            RegisterProperty<ConditionControlInfo>(c => c.ConditionControl, Csla.RelationshipTypes.Child);

        public static readonly Csla.PropertyInfo<InvalidOperationType> InvalidOperationTypeProperty =
            RegisterProperty<InvalidOperationType>(c => c.InvalidOperationType);

        public static readonly Csla.PropertyInfo<bool> AutoPopupWindowProperty =
            RegisterProperty<bool>(c => c.AutoPopupWindow);

        private readonly IDependencyResolver _resolver;

        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        [NotNull]
        public ConditionControlInfo ConditionControl { get => GetProperty(ConditionControlProperty); set => SetProperty(ConditionControlProperty, value); }

        public InvalidOperationType InvalidOperationType { get => GetProperty(InvalidOperationTypeProperty); set => SetProperty(InvalidOperationTypeProperty, value); }

        public bool AutoPopupWindow { get => GetProperty(AutoPopupWindowProperty); set => SetProperty(AutoPopupWindowProperty, value); }

        public EnableControlSettingsInfo([NotNull]IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public EnableControlSettingsInfo Load([NotNull]Models.Components.Parts.ControlSettingsNew.EnableControlSettingsData data, [NotNull]IDeviceService deviceService, [NotNull]IAddressLabelService addressLabelService)
        {
            // Data is assigned before the services are checked, so a null service throws after
            // Data is already stored.
            Data = data ?? throw new ArgumentNullException(nameof(data));
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));

            using (var bypassPropertyChecks = BypassPropertyChecks)
            {
                // The same device and label services are passed on to the condition child.
                ConditionControl = _resolver.Resolve<ConditionControlInfo>().Load(data.ConditionControl, deviceService, addressLabelService);
                InvalidOperationType = data.InvalidOperationType;
                AutoPopupWindow = data.AutoPopupWindow;
            }

            return this;
        }

        protected override void OnChildChanged(Csla.Core.ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            // Compares against the current EffectiveCondition instance, and reacts only to a
            // change of its IsUserLevel property.
            if (e.ChildObject == ConditionControl.EffectiveCondition 
                && e.PropertyChangedArgs.PropertyName == EffectiveConditionInfo.IsUserLevelProperty.Name)
            {
                // Only switches AutoPopupWindow on. Example: IsUserLevel going true sets it to
                // true, while IsUserLevel going back to false leaves it true.
                if (ConditionControl.EffectiveCondition.IsUserLevel)
                {
                    AutoPopupWindow = true;
                }
            }
        }
    }
}
