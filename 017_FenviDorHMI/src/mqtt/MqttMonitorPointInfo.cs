using System;
using Csla;
using Torvoto.Annotations;
using Torvoto.Infrastructure;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Model;

namespace FenviDor.Hmi.Mqtt
{
    using DataType = FenviDor.Hmi.Models.Mqtt.DataType;
    using MqttMonitorPointData = FenviDor.Hmi.Models.Mqtt.MqttMonitorPointData;
    using ReadAndWriteType = FenviDor.Hmi.Models.Mqtt.ReadAndWriteType;

    /// <summary>
    /// Mqtt数据点: the editable model of one MqttMonitorPointData, as MqttMonitorPointInfoList loads
    /// it and MqttMonitorPointViewModel edits it; its address is edited by the address editor.
    /// </summary>
    public class MqttMonitorPointInfo : DataModelBase<MqttMonitorPointInfo, MqttMonitorPointData>
    {
        private readonly IDependencyResolver _resolver;

        public IDeviceService DeviceService { get; private set; }
        public IAddressLabelService AddressLabelService { get; private set; }

        public static readonly PropertyInfo<string> NameProperty = RegisterProperty<string>(c => c.Name);

        public string Name
        {
            get => GetProperty(NameProperty);
            set => SetProperty(NameProperty, value);
        }

        public static readonly PropertyInfo<AddressType> AddressTypeProperty = RegisterProperty<AddressType>(c => c.AddressType);

        public AddressType AddressType
        {
            get => GetProperty(AddressTypeProperty);
            set => SetProperty(AddressTypeProperty, value);
        }

        public static readonly PropertyInfo<DataType> DataTypeProperty = RegisterProperty<DataType>(c => c.DataType);

        public DataType DataType
        {
            get => GetProperty(DataTypeProperty);
            set => SetProperty(DataTypeProperty, value);
        }

        public static readonly PropertyInfo<int> DecimalBitProperty = RegisterProperty<int>(c => c.DecimalBit);

        public int DecimalBit
        {
            get => GetProperty(DecimalBitProperty);
            set => SetProperty(DecimalBitProperty, value);
        }

        public static readonly PropertyInfo<int> StringLengthProperty = RegisterProperty<int>(c => c.StringLength);

        public int StringLength
        {
            get => GetProperty(StringLengthProperty);
            set => SetProperty(StringLengthProperty, value);
        }

        public static readonly PropertyInfo<ReadAndWriteType> IsReadAndWriteProperty = RegisterProperty<ReadAndWriteType>(c => c.IsReadAndWrite);

        public ReadAndWriteType IsReadAndWrite
        {
            get => GetProperty(IsReadAndWriteProperty);
            set => SetProperty(IsReadAndWriteProperty, value);
        }

        public static readonly PropertyInfo<NewAddressInfo> AddressProperty =
            RegisterProperty<NewAddressInfo>(c => c.Address, RelationshipTypes.Child);

        [NotNull]
        public NewAddressInfo Address
        {
            get => GetProperty(AddressProperty);
            set => SetProperty(AddressProperty, value);
        }

        public MqttMonitorPointInfo([NotNull] IDependencyResolver resolver)
        {
            _resolver = resolver ?? throw new ArgumentNullException(nameof(resolver));
        }

        public MqttMonitorPointInfo Load([NotNull] MqttMonitorPointData data, [NotNull] IDeviceService deviceService, [NotNull] IAddressLabelService addressLabelService)
        {
            DeviceService = deviceService ?? throw new ArgumentNullException(nameof(deviceService));
            AddressLabelService = addressLabelService ?? throw new ArgumentNullException(nameof(addressLabelService));
            Data = data ?? throw new ArgumentNullException(nameof(data));
            using (BypassPropertyChecks)
            {
                Name = data.Name;
                AddressType = data.AddressType;
                DataType = data.DataType;
                DecimalBit = data.DecimalBit;
                StringLength = data.StringLength;
                IsReadAndWrite = data.IsReadAndWrite;
                Address = _resolver.Resolve<NewAddressInfo>().Load(data.Address, deviceService, addressLabelService);
            }
            return this;
        }

        /// <summary>
        /// Drops unsaved edits: loads again from the same data (the view model calls it on cancel).
        /// </summary>
        public void Reload()
        {
            Load(Data, DeviceService, AddressLabelService);
            OnUnknownPropertyChanged();
        }

        /// <summary>
        /// Raises the change of the address, for edits made inside it (label, raw address).
        /// </summary>
        public void NotifyChanged()
        {
            PropertyHasChanged(AddressProperty);
        }

        public void CheckRules()
        {
            BusinessRules.CheckRules();
        }
    }
}
