using System;
using System.Linq.Expressions;
using Csla;
using Csla.Rules.CommonRules;
using Torvoto.Annotations;
using FenviDor.Hmi.Device;
using FenviDor.HMI.Device.Library.DataPortalService.DataPort;
using FenviDor.Models.HMI.Address;

namespace FenviDor.Hmi.SearchAndReplace.Address
{
    [Serializable]
    public class AddressReplaceModel : AddressModelBase<AddressReplaceModel>
    {
        public static readonly PropertyInfo<uint> MainAddressProperty =
            RegisterProperty(c => c.MainAddress);

        public static readonly PropertyInfo<uint> SubAddressProperty =
            RegisterProperty(c => c.SubAddress);

        public static readonly PropertyInfo<bool> ByOffsetProperty =
            RegisterProperty(model => model.ByOffset);

        [NotNull]
        public static AddressReplaceModel Create([NotNull] IReadonlyDeviceService deviceService)
        {
            if (deviceService == null)
            {
                throw new ArgumentNullException("deviceService");
            }

            return DataPortal.Create<AddressReplaceModel>(deviceService);
        }

        public uint MainAddress
        {
            get { return GetProperty(MainAddressProperty); }
            set { SetProperty(MainAddressProperty, value); }
        }

        public uint SubAddress
        {
            get { return GetProperty(SubAddressProperty); }
            set { SetProperty(SubAddressProperty, value); }
        }

        public bool ByOffset
        {
            get { return GetProperty(ByOffsetProperty); }
            set { SetProperty(ByOffsetProperty, value); }
        }

        /// <summary>
        /// The constructor is private so that instances are built only through Create and the data
        /// portal.
        /// </summary>
        private AddressReplaceModel()
        {
        }

        protected override void AddBusinessRules()
        {
            BusinessRules.AddRule(new MainAddressRule(
                MainAddressProperty,
                DeviceIdProperty,
                null,
                null
            ));

            BusinessRules.AddRule(new SubAddressRule(
                SubAddressProperty,
                AddressTypeProperty,
                UseWordRegisterAsBitProperty
            ));

            // Whether the sub address is valid depends on the address type and the word-as-bit
            // setting, so its rule reruns whenever either of them changes.
            BusinessRules.AddRule(new Dependency(AddressTypeProperty, SubAddressProperty));
            BusinessRules.AddRule(new Dependency(UseWordRegisterAsBitProperty, SubAddressProperty));

            base.AddBusinessRules();
        }

        protected override void OnPropertyChanged(string propertyName)
        {
            // The address rules cannot see a Register change by themselves, so both addresses are
            // rechecked here before the base class raises the notification.
            if (propertyName == "Register")
            {
                CheckRuleAndNotify(MainAddressProperty);
                CheckRuleAndNotify(SubAddressProperty);
            }

            base.OnPropertyChanged(propertyName);
        }

        [NotNull]
        public AddressReplaceOptions ToOptions()
        {
            var options = new AddressReplaceOptions();

            // The base values are written first. The assignments below come after, so they win for
            // these four values if SaveToOptions also sets any of them.
            SaveToOptions(options);

            options.MainAddress = MainAddress;
            options.SubAddress = SubAddress;
            options.ByOffset = ByOffset;
            options.TagName = TagName;

            return options;
        }
    }
}
