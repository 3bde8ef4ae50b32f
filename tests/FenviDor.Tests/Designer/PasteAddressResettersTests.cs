using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DeviceAddressBinding;
using FenviDor.GraphicsDesign;
using FenviDor.GraphicsDesigner.GraphicsClipboard.Addition;
using FenviDor.GraphicsDesigner.Page.PageClipboardItems.Address;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Descriptor;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services;
using Torvoto.Collection;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Designer
{
    /// <summary>
    /// On paste into another project the addresses name the source project's devices: the address resetters move a
    /// local address to this project's panel (its LB register for a bit), a PLC address to the device with the same PLC
    /// id (the panel when there is none), and drop label bindings the project lacks and station references.
    /// </summary>
    public class PasteAddressResettersTests
    {
        private static readonly Guid SourceLocal = Guid.NewGuid(), SourcePlc = Guid.NewGuid(), SourceGone = Guid.NewGuid();
        private static readonly Guid Local = Guid.NewGuid(), Plc = Guid.NewGuid();

        [Fact]
        public void PastedAddressesMoveToThisProjectsDevices()
        {
            var devices = new KeyBasedCollection<Guid, IDevice>(new IDevice[0], d => d.Id, (k, n) => { }, k => "not found");
            var deviceService = Fake.Of<IDeviceService>((name, args) =>
                name == "get_Devices" ? devices : name == "GetLocalDeviceId" ? Local : name == "GetDeviceIdByPlcId" ? ((int)args[0] == 7 ? Plc : Guid.Empty) : (object)null);
            var services = new FsServiceContainerProvider(new ServiceMap(deviceService));
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_Services" ? services : null);
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance<global::Torvoto.Services.IStringParser>(new global::Torvoto.Services.ResourceStringParser());
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            IoC.Initialize(new UnityDependencyResolver(container));
            var addition = new DeviceAddition(SourceLocal, Guid.NewGuid(),
                new Dictionary<Guid, DeviceType> { [SourcePlc] = DeviceType.COM, [SourceGone] = DeviceType.EthernetPLC },
                new Dictionary<Guid, int> { [SourcePlc] = 7, [SourceGone] = 9 });

            var local = Address(SourceLocal, 5);
            var plc = Address(SourcePlc, AddressHelper.CombineRegisterId(3, AddressWidthType.Word));
            plc.IsLabelAddress = true;
            plc.AddressLabelId = Guid.NewGuid();
            var gone = Address(SourceGone, 3);
            gone.UseStationReference = true;
            new AddressInfoResetter(new IGraphic[] { null }, addition, deviceService, new Provider<IAddressInfo>(local, plc, gone)).Run();

            Assert.Equal(new[] { Local, Plc, Local }, new[] { local.DeviceId, plc.DeviceId, gone.DeviceId });
            Assert.Equal(new[] { (uint)LocalRegisterID.LB, AddressHelper.CombineRegisterId(3, AddressWidthType.Word), (uint)LocalRegisterID.LB },
                new[] { local.RegisterId, plc.RegisterId, gone.RegisterId });
            Assert.False(plc.IsLabelAddress);
            Assert.Equal(Guid.Empty, plc.AddressLabelId);
            Assert.False(gone.UseStationReference);

            // The newer address form (INewAddress, written through its model AddressData) is moved the same way.
            var data = new AddressData(new AddressDto
            {
                Version = 4, AddressType = AddressTypeDto.Bit,
                Raw = new AddressRawDto { Version = 4, DeviceId = SourcePlc, RegisterId = 3, AddressWidth = AddressWidthTypeDto.Word },
            });
            data.IsLabelAddress = true;
            data.AddressLabelId = Guid.NewGuid();
            new NewAddressResetter(new IGraphic[] { null }, addition, deviceService, new Provider<INewAddress>(data)).Run();
            Assert.Equal(Plc, data.Raw.DeviceId);
            Assert.Equal(new RegisterIdentity(3, AddressWidthType.Word), data.Raw.RegisterId);
            Assert.False(data.IsLabelAddress);
            Assert.Equal(Guid.Empty, data.AddressLabelId);

            // An address of another kind than the model's address devices (a printer) stops the reset.
            var printer = new DeviceAddition(SourceLocal, Guid.NewGuid(), new Dictionary<Guid, DeviceType> { [SourcePlc] = DeviceType.Printer }, new Dictionary<Guid, int>());
            Assert.Throws<ArgumentOutOfRangeException>(() =>
                new AddressInfoResetter(new IGraphic[] { null }, printer, deviceService, new Provider<IAddressInfo>(Address(SourcePlc, 3))).Run());
        }

        private static AddressInfo Address(Guid deviceId, uint registerId)
        {
            var address = AddressInfo.CreateAsChild();
            address.AddressType = AddressType.Bit;
            address.DeviceId = deviceId;
            address.RegisterId = registerId;
            return address;
        }

        private sealed class Provider<T> : IPropertiesDescriptorProvider<T>, IPropertiesDescriptor<T>
        {
            private readonly List<Property<T>> _properties;
            public Provider(params T[] values) { _properties = values.Select(v => new Property<T>(v)).ToList(); }
            public IPropertiesDescriptor<T> GetDescriptor(object data) { return this; }
            public IEnumerable<IPropertyDescriptor<T>> GetProperties() { return _properties; }
            public IEnumerable<IPropertyDescriptor<T>> GetEffectiveProperties() { return _properties; }
        }

        private sealed class Property<T> : IPropertyDescriptor<T>
        {
            private T _value;
            public Property(T value) { _value = value; }
            public object Owner { get { return null; } }
            public string PropertyName { get { return "Address"; } }
            public T GetValue() { return _value; }
            public void SetValue(T value) { _value = value; }
        }

        /// <summary>The project's services: the device service given, an answer-nothing one for every other.</summary>
        private class ServiceMap : IServiceProvider
        {
            private readonly IDeviceService _deviceService;
            public ServiceMap(IDeviceService deviceService) { _deviceService = deviceService; }
            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IDeviceService) ? _deviceService : serviceType.IsInterface ? Fake.Of(serviceType, null) : null;
            }
        }
    }
}
