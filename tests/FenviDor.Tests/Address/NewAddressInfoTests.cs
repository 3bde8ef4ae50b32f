using System;
using System.Linq;
using System.Reflection;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.Indicator;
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

namespace FenviDor.Tests.Address
{
    /// <summary>
    /// An old-style address (AddressInfo) made into the editor's NewAddressInfo through 017's
    /// AddressInfoToNewAddress, and read back as an address through 045's writable-address adapter.
    /// </summary>
    public class NewAddressInfoTests
    {
        private static readonly Guid PanelId = Guid.NewGuid();
        private readonly IDeviceService _deviceService;
        private readonly IAddressLabelService _labelService = Fake.Of<IAddressLabelService>(null);

        public NewAddressInfoTests()
        {
            var registers = new[] { Register("LW", 255, AddressWidthType.Word) };
            var configuration = Fake.Of<IHmiConfiguration>((name, args) =>
                name == "get_Registers" ? registers
                : name == "GetRegister" ? registers.FirstOrDefault(r => r.RegisterId == (uint)args[0] && r.AddressWidth == (AddressWidthType)args[1])
                : name == "RegisterExists" ? registers.Any(r => r.RegisterId == (uint)args[0] && r.AddressWidth == (AddressWidthType)args[1])
                : (object)null);
            var panel = Fake.Of<ILocalDevice>((name, args) =>
                name == "get_Id" ? PanelId : name.EndsWith("GetConfiguration") ? configuration : (object)null);
            var devices = new KeyBasedCollection<Guid, IDevice>(new IDevice[] { panel }, d => d.Id, (k, n) => { }, k => "not found");
            _deviceService = Fake.Of<IDeviceService>((name, args) =>
                name == "GetLocalDeviceId" ? PanelId
                : name == "GetLocalDevice" ? panel
                : name == "get_Devices" ? devices
                : name == "Exists" ? (object)((Guid)args[0] == PanelId)
                : null);

            var services = new FsServiceContainerProvider(new ServiceMap(_deviceService));
            var information = Fake.Of<IHmiProjectInformation>((name, args) =>
                name == "get_ProjectDirectory" ? new global::Torvoto.DirectoryName(System.IO.Path.GetTempPath()) : null);
            var project = Fake.Of<IHmiProject>((name, args) =>
                name == "get_Services" ? services : name == "get_ProjectInformation" ? information : null);
            var container = new UnityContainer();
            var resolver = new UnityDependencyResolver(container);
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance<global::Torvoto.Services.IStringParser>(new global::Torvoto.Services.ResourceStringParser());
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            IoC.Initialize(resolver);
            // As the configuration start-up task does when a project opens.
            FenviDor.HMIWizard.Configurations.VariableTagManager.Instance.Initial();
        }

        [Fact]
        public void AnAddressBecomesANewAddressAndComesBackTheSame()
        {
            var address = Word(100);

            var info = AddressInfoToNewAddress.AddressInfoToNewAddressInfo(address, _deviceService, _labelService);

            Assert.Equal(AddressType.Word, info.AddressType);
            Assert.Equal(PanelId, info.Raw.DeviceId);
            Assert.Equal(100u, info.Raw.MainAddress);
            Assert.Equal("LW", info.Raw.Register.Name);
            Assert.Null(info.IndexAddress);

            IAddress back = new NewAddressToWriteableAddressAdapter(info);
            Assert.Equal(address.AddressType, back.AddressType);
            Assert.Equal(address.DeviceId, back.DeviceId);
            Assert.Equal(address.RegisterId, back.RegisterId);
            Assert.Equal(address.MainAddress, back.MainAddress);
            Assert.False(back.UseAddressReference);
        }

        [Fact]
        public void AnAddressReferenceBecomesTheIndexAddressAndComesBackAsTheReference()
        {
            var address = Word(100);
            address.UseAddressReference = true;
            address.AddressReference = Word(7);

            var info = AddressInfoToNewAddress.AddressInfoToNewAddressInfo(address, _deviceService, _labelService);

            Assert.True(info.UseIndex);
            Assert.Equal(7u, info.IndexAddress.Raw.MainAddress);
            IAddress back = new NewAddressToWriteableAddressAdapter(info);
            Assert.True(back.UseAddressReference);
            Assert.Equal(7u, back.AddressReference.MainAddress);
            Assert.Equal(address.RegisterId, back.AddressReference.RegisterId);
        }

        private static AddressInfo Word(uint mainAddress)
        {
            var address = AddressInfo.CreateAsChild();
            address.AddressType = AddressType.Word;
            address.DeviceId = PanelId;
            address.RegisterId = AddressHelper.CombineRegisterId(255, AddressWidthType.Word);
            address.MainAddress = mainAddress;
            return address;
        }

        private static IRegister Register(string name, uint id, AddressWidthType width)
        {
            return Fake.Of<IRegister>((member, args) =>
                member == "get_Name" ? name
                : member == "get_RegisterId" ? id
                : member == "get_AddressWidth" ? width
                : member == "get_MaxAddress" ? 9999u
                : (object)null);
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
