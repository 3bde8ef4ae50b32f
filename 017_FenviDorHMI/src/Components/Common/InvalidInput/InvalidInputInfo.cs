/*
 * Holds how invalid input is handled: an actions value, a Notify flag and, only while Notify is
 * on, a child bit address to notify. Load copies the data and services in and builds the address
 * if Notify is set. After that, PropertyHasChanged reacts to each Notify change. Turning Notify
 * off parks the address in _preAddress and clears it. Turning it on restores the parked address or
 * builds a new default bit address. Load must run before Notify is toggled, because the default
 * address is built from the services that Load stores.
 */
using System;
using Csla;
using Csla.Core;
using Torvoto.Annotations;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.SwitchPart;
using FenviDor.Hmi.Components.Parts.SwitchPart.IndicatorProperty;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Common.InvalidInput;
using Torvoto.Infrastructure;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Components.Common.InvalidInput
{
    [Serializable]
    public class InvalidInputInfo : DataModelBase<InvalidInputInfo, InvalidInputData>, IInvalidInput
    {
        private readonly IDependencyResolver _resolver;
        /// <summary>
        /// Last notification address, kept while Notify is off so that turning Notify back on
        /// brings back the same instance, with its edits, instead of a new default.
        /// </summary>
        private NewAddressInfo _preAddress;

        /// <summary>
        /// Set only by Load; PropertyHasChanged passes these into a newly built address, so they
        /// must be set before Notify changes.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }
        public IAddressLabelService AddressLabelService { get; private set; }

        public static readonly PropertyInfo<InvalidInputActions> ActionsProperty
            = RegisterProperty<InvalidInputActions>(c => c.Actions);

        public InvalidInputActions Actions
        {
            get { return GetProperty(ActionsProperty); }
            set { SetProperty(ActionsProperty, value); }
        }

        public static readonly PropertyInfo<bool> NotifyProperty
            = RegisterProperty<bool>(c => c.Notify);

        public bool Notify
        {
            get { return GetProperty(NotifyProperty); }
            set { SetProperty(NotifyProperty, value); }
        }

        /// <summary>
        /// Registered as a child relationship, so CSLA treats the address as part of this object's
        /// graph; it is null whenever Notify is false.
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> NotificationAddressProperty
            = RegisterProperty<NewAddressInfo>(c => c.NotificationAddress, RelationshipTypes.Child);

        [CanBeNull]
        public NewAddressInfo NotificationAddress
        {
            get { return GetProperty(NotificationAddressProperty); }
            private set { SetProperty(NotificationAddressProperty, value); }
        }

        INewAddress IInvalidInput.NotificationAddress { get { return NotificationAddress; } }

        public InvalidInputInfo([NotNull] IDependencyResolver resolver)
        {
            if (resolver == null)
                throw new ArgumentNullException("resolver");

            _resolver = resolver;
        }

        /// <summary>
        /// Returns this so the call can be chained after construction; only data is checked for
        /// null.
        /// </summary>
        [NotNull]
        public InvalidInputInfo Load(
            [NotNull] InvalidInputData data, 
            [NotNull] IDeviceService deviceService,
            [NotNull] IAddressLabelService addressLabelService)
        {
            if (data == null)
                throw new ArgumentNullException("data");
            
            Data = data;

            DeviceService = deviceService;
            AddressLabelService = addressLabelService;

            // Inside this block the assignments skip CSLA's rule and change handling, so setting
            // Notify here does not run the toggle logic in PropertyHasChanged.
            using (BypassPropertyChecks)
            {
                Actions = data.Actions;
                Notify = data.Notify;

                if (Notify)
                {
                    NotificationAddress = _resolver.Resolve<NewAddressInfo>()
                        .Load(
                            data.NotificationAddress, 
                            deviceService, 
                            addressLabelService, 
                            DataTypeCase.BIT, 
                            true,
                            true
                        );
                    // Seeds the parked address so a later off-then-on toggle returns this loaded
                    // address. If Notify was false at load, it stays null.
                    _preAddress = NotificationAddress;
                }
            }

            return this;
        }

        protected override void PropertyHasChanged(IPropertyInfo property)
        {
            // Only Notify changes drive the address. Changes to other properties go straight to
            // the base.
            if (property == NotifyProperty)
            {
                if (Notify)
                {
                    // Example: on, then off, then on gives back the same instance. If Load saw
                    // Notify false, the first switch on has no parked address and builds a new bit
                    // address from AddressData.CreateBit.
                    NotificationAddress = _preAddress
                        ?? _resolver.Resolve<NewAddressInfo>().Load(
                            AddressData.CreateBit(DeviceService), 
                            DeviceService,
                            AddressLabelService,
                            DataTypeCase.BIT,
                            true,
                            true
                        );
                }
                else
                {
                    _preAddress = NotificationAddress;
                    NotificationAddress = null;
                }
            }

            // The base runs last, so listeners told of the Notify change, such as the view model,
            // already see NotificationAddress updated.
            base.PropertyHasChanged(property);
        }
    }
}
