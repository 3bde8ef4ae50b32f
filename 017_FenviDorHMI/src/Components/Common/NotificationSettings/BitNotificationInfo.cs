/*
 * Wraps a stored bit-notification record as an editable CSLA business object that holds a bit
 * address, an action for that bit and a pulse interval. A new instance comes from the dependency
 * resolver and is then filled by Load, which must run before the properties are read. Load keeps
 * the services it is given and builds the address as a child object through the same resolver. The
 * parent notification settings object creates instances this way both when it loads saved data and
 * when bit triggering is switched on.
 */
using Caliburn.Micro;
using Torvoto.Annotations;
using FenviDor.Hmi.Components.Common.Variable;
using FenviDor.Hmi.Components.Parts;
using FenviDor.Hmi.Models.Components.Common.NotificationSettings;


using System.Windows.Controls;

using Csla;
using Csla.Core;

using Csla.Rules;
using Torvoto.Infrastructure;

using FenviDor.Hmi.Address;

using FenviDor.Hmi.Device;
using System;

using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Model;
using FenviDor.Models.HMI;

namespace FenviDor.Hmi.Components.Common.NotificationSettings
{
    public class BitNotificationInfo : DataModelBase<BitNotificationInfo, BitNotificationData>, IBitNotificationData, INotificationAddress
    {
        public IDeviceService DeviceService { get; private set; }

        public IAddressLabelService AddressLabelService { get; private set; }

        /// <summary>
        /// Registered with a child relationship, so CSLA treats the address object as a child of
        /// this one.
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> AddressProperty =
            RegisterProperty<NewAddressInfo>(c => c.Address, RelationshipTypes.Child);

        /// <summary>
        /// 位地址。
        /// </summary>
        [NotNull]
        public NewAddressInfo Address
        {
            get => GetProperty(AddressProperty);
            set => SetProperty(AddressProperty, value);
        }

        public static readonly PropertyInfo<BitNotifyActionType> NotifyActionProperty =
      RegisterProperty<BitNotifyActionType>(c => c.NotifyAction);

        public BitNotifyActionType NotifyAction
        {
            get => GetProperty(NotifyActionProperty);
            set => SetProperty(NotifyActionProperty, value);
        }

        public static readonly PropertyInfo<int> PulseIntervalProperty =
            RegisterProperty<int>(c => c.PulseInterval);

        public int PulseInterval
        {
            get => GetProperty(PulseIntervalProperty);
            set => SetProperty(PulseIntervalProperty, value);
        }
        INewAddress INotificationAddress.Address
        {
            get { return this.Address; }
        }

        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// The resolver is kept so that Load can create the address child later.
        /// </summary>
        public BitNotificationInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public BitNotificationInfo Load([NotNull] BitNotificationData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));

            Data = data ?? throw new ArgumentNullException(nameof(data));


            // Property checks are bypassed so that copying the stored values in does not run rules
            // or authorization on each assignment.
            using (BypassPropertyChecks)
            {
                // The address child is loaded from the stored address data as a bit-type address,
                // using the same device and label services.
                Address = _resolver.Resolve<NewAddressInfo>().Load(data.Address, deviceService, addressLabelService, DataTypeCase.Bit, true, true);
                NotifyAction = data.NotifyAction;
                PulseInterval = data.PulseInterval;
            }

            // Returning this lets callers resolve and load an instance in one expression.
            return this;
        }
    }
}
