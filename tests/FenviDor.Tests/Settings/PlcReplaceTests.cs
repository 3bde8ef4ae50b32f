using System;
using System.Collections.Generic;
using System.Reflection;
using FenviDor.HMI.HMISetting.PlcReplacing;
using FenviDor.HMIWizard;
using FenviDor.HMIWizard.Configurations;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using FenviDor.Services;
using Torvoto.Collection;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Settings
{
    /// <summary>The serial page's Change device (056 DefaultPlcReplaceService.Replace, as SerialSettingsViewModel.ChangeDevice
    /// calls it): a new-form word address of the old PLC moves to the register its mapping names on the new PLC.</summary>
    public class PlcReplaceTests
    {
        [Fact]
        public void AWordAddressMovesToItsMappedRegisterOnTheNewPlc()
        {
            Guid oldPlc = Guid.NewGuid(), newPlc = Guid.NewGuid(), panel = Guid.NewGuid();
            Open();
            var address = new AddressData(new AddressDto
            {
                AddressType = AddressTypeDto.Word, Version = 5, OccupiedWord = 1, AddressLength = 1,
                Raw = new AddressRawDto { DeviceId = oldPlc, RegisterId = 5, AddressWidth = AddressWidthTypeDto.Word, MainAddress = 100, Version = 4, Length = 1 },
            });
            var project = Project(panel, address);
            var mapping = new RegisterMapping
            {
                Source = new RegisterInfo { RealId = 5, Id = AddressHelper.CombineRegisterId(5, AddressWidthType.Word), Name = "D", AddressWidth = AddressWidthType.Word },
                Target = new RegisterInfo { RealId = 7, Id = AddressHelper.CombineRegisterId(7, AddressWidthType.Word), Name = "R", AddressWidth = AddressWidthType.Word },
            };
            var service = new DefaultPlcReplaceService(Fake.Of<FenviDor.Hmi.Models.Components.IComponentAddressProviderFactory>(),
                Fake.Of<global::Torvoto.Services.IStringParser>(), Fake.Of<global::Torvoto.Services.ILoggingService>());

            // Replace's steps after it closes the open views (the workbench names WPF types, which Mono can't load):
            // the configuration's addresses.
            typeof(DefaultPlcReplaceService).GetMethod("ReplaceConfiguration", BindingFlags.NonPublic | BindingFlags.Instance)
                .Invoke(service, new object[] { project, oldPlc, newPlc, new SerialPLCConfig(), new SerialPLCConfig(), new List<RegisterMapping> { mapping } });

            Assert.Equal(newPlc, address.Raw.DeviceId);
            Assert.Equal(7u, address.Raw.RegisterId.Value.Id);
            Assert.Equal(AddressWidthType.Word, address.Raw.RegisterId.Value.AddressWidthType);
            Assert.Equal(100u, address.Raw.MainAddress);
        }

        /// <summary>A project whose configuration holds the address (every other service none), with the panel as its local device.</summary>
        private static IHmiProject Project(Guid panel, AddressData data)
        {
            IWritableAddress address = new NewAddressToWriteableAddressAdapter(data);
            var labels = Fake.Of<IKeyBasedReadonlyCollection<Guid, IAddressLabel>>((name, args) => name == "GetEnumerator" ? new List<IAddressLabel>().GetEnumerator() : null);
            var services = new FsServiceContainerProvider(new ServiceMap(type => Fake.Of(type, (name, args) =>
                name == "GetAddresses" ? (type == typeof(FenviDor.Hmi.Configurations.IHmiConfigurationService) ? new[] { address } : new IWritableAddress[0])
                : name == "get_Labels" ? labels
                : name == "GetLocalDeviceId" ? (object)panel
                : null)));
            return Fake.Of<IHmiProject>((name, args) => name == "get_Services" ? services : null);
        }

        /// <summary>The event aggregator the models subscribe to and no project is open.</summary>
        private static void Open()
        {
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            IoC.Initialize(new UnityDependencyResolver(container));
        }

        private class ServiceMap : IServiceProvider
        {
            private readonly Func<Type, object> _service;
            public ServiceMap(Func<Type, object> service) { _service = service; }
            public object GetService(Type serviceType) { return serviceType.IsInterface ? _service(serviceType) : null; }
        }
    }
}
