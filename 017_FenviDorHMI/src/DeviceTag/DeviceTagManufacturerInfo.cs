/*
 * Holds the choice made in the add-device dialog as a CSLA business object: a device type, a
 * manufacturer key and a PLC id. Load sets the device type with property checks bypassed, so
 * assigning it runs no rules. One validation rule flags SelectPlc while it equals -1, which is the
 * empty placeholder key that DeviceTagManufacturerViewModel puts into its PLC list. After each
 * SelectPlc change, that rule is rechecked and IsValid is raised, so bindings pick up the new
 * state.
 */
using Csla;
using Csla.Core;
using Csla.Rules;
using Newtonsoft.Json;
using Torvoto.Annotations;
using FenviDor.Services.Fs;

namespace FenviDor.Hmi.DeviceTag
{
    public class DeviceTagManufacturerInfo : BusinessBase<DeviceTagManufacturerInfo>
    {
        public static readonly PropertyInfo<HmiDeviceType> DeviceTypeProperty = RegisterProperty<HmiDeviceType>(c => c.DeviceType);
        public HmiDeviceType DeviceType
        {
            get { return GetProperty(DeviceTypeProperty); }
            set { SetProperty(DeviceTypeProperty, value); }
        }


        public static readonly PropertyInfo<string> SelectedManufacturerProperty = RegisterProperty<string>(c => c.SelectedManufacturer);
        public string SelectedManufacturer
        {
            get { return GetProperty(SelectedManufacturerProperty); }
            set { SetProperty(SelectedManufacturerProperty, value); }
        }

        public static readonly PropertyInfo<int> SelectPlcProperty = RegisterProperty<int>(c => c.SelectPlc);
        public int SelectPlc
        {
            get { return GetProperty(SelectPlcProperty); }
            set { SetProperty(SelectPlcProperty, value); }
        }

        /// <summary>
        /// Returns this so it can be chained straight after construction, as in new
        /// DeviceTagManufacturerInfo().Load(type).
        /// </summary>
        [NotNull]
        public DeviceTagManufacturerInfo Load(HmiDeviceType deviceType)
        {
            using (BypassPropertyChecks)
            {
                DeviceType = deviceType;
            }
            return this;
        }

        #region 验证

        protected override void AddBusinessRules()
        {
            base.AddBusinessRules();
            BusinessRules.AddRule(new AddressLabelIdValidateRule());
        }

        private class AddressLabelIdValidateRule : BusinessRule
        {
            public AddressLabelIdValidateRule()
                : base(SelectPlcProperty)
            {
            }

            protected override void Execute(RuleContext context)
            {
                var target = (DeviceTagManufacturerInfo)context.Target;
                // -1 is the key of the empty placeholder entry in the PLC list, so this value
                // means no device has been chosen.
                if (target.SelectPlc == -1)
                {
                    context.AddErrorResult(StringParser.Parse("${res:FenviDor.Hmi.DeviceTag.NoDevice}"));
                }                
            }
        }

        /// <summary>
        /// Only SelectPlc changes trigger the recheck. IsValid is raised by name so bindings
        /// re-read it.
        /// </summary>
        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            base.PropertyHasChanged(property);
            if (property != SelectPlcProperty) return;
            BusinessRules.CheckRules(SelectPlcProperty);
            OnPropertyChanged("IsValid");
        }
        #endregion
    }
}
