/*
 * Editable model for a word-triggered notification: an address child plus a word value kept as an
 * object whose runtime type follows the address's data type. Load stores the device and
 * address-label services, keeps the raw data, builds the address child through the resolver, and
 * unboxes the stored value using that address's data type. After that, OnChildChanged watches the
 * address and converts WordValue again whenever its data type changes, so the value and the type
 * stay in step.
 */
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Common;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Common.NotificationSettings;
using FenviDor.Model;
using FenviDor.Models.HMI;
using Csla;
using System;

namespace FenviDor.Hmi.Components.Common.NotificationSettings
{
    public class WordNotificationInfo
        : DataModelBase<WordNotificationInfo, WordNotificationData>
        , IWordNotificationData
        , INotificationAddress
    {
        private readonly IDependencyResolver _resolver;

        /// <summary>
        /// Set only by Load, so both services are null until Load runs.
        /// </summary>
        public IDeviceService DeviceService { get; private set; }
        public IAddressLabelService AddressLabelService { get; private set; }

        /// <summary>
        /// Registered as a child relationship, so CSLA treats the address as part of this object
        /// and raises ChildChanged for edits made inside it.
        /// </summary>
        public static readonly PropertyInfo<NewAddressInfo> AddressProperty
            = RegisterProperty<NewAddressInfo>(c => c.Address, RelationshipTypes.Child);

        [NotNull]
        public NewAddressInfo Address
        {
            get => GetProperty(AddressProperty);
            set => SetProperty(AddressProperty, value);
        }


        public static readonly PropertyInfo<object> WordValueProperty
            = RegisterProperty<object>(c => c.WordValue);

        public object WordValue
        {
            get => GetProperty(WordValueProperty);
            set => SetProperty(WordValueProperty, value);
        }

        /// <summary>
        /// The explicit implementation exposes the same address through the interface's INewAddress
        /// type.
        /// </summary>
        INewAddress INotificationAddress.Address => Address;


        public WordNotificationInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public WordNotificationInfo Load([NotNull] WordNotificationData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));

            Data = data ?? throw new ArgumentNullException(nameof(data));

            using (BypassPropertyChecks)
            {
                // Only word, bit or real addresses are accepted; the data type stays editable and
                // the index shown, as in the bit notification.
                Address = _resolver.Resolve<NewAddressInfo>().Load(
                    data.Address,
                    deviceService,
                    addressLabelService,
                    DataTypeCase.WordBitReal,
                    true,
                    true
                );
                // When the address has no data type, ByteWordDWordReal is the fallback type used
                // for unboxing.
                WordValue = DataTypeHelper.UnBoxingValueByDataType(Address.DataType ?? DataType.ByteWordDWordReal, data.WordValue);
                
            }

            return this;
        }

        protected override void OnChildChanged(Csla.Core.ChildChangedEventArgs e)
        {
            base.OnChildChanged(e);

            //.... when datatype changed adjust the unboxing value.
            if (e.ChildObject == Address)
            {
                // An empty property name means all properties changed, and that may include the
                // data type.
                if(e.PropertyChangedArgs.PropertyName == NewAddressInfo.DataTypeProperty.Name
                    || e.PropertyChangedArgs.PropertyName == string.Empty)
                {
                    // The current WordValue is converted rather than the stored data, so an edited
                    // value carries over into the new type. Setting it raises this object's own
                    // property change, not a child change from Address, so this handler is not
                    // entered again.
                    WordValue = DataTypeHelper.UnBoxingValueByDataType(Address.DataType ?? DataType.ByteWordDWordReal, WordValue);
                }
            }
        }

    }
}
