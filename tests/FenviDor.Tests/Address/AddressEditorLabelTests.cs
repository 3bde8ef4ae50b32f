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
    /// The address editor's model (017's NewAddressInfo, as the editor loads it from an address): a tag picked from
    /// the tag library instead of the raw address, validated against the project's labels, and given back as the
    /// address through 045's writable-address adapter.
    /// </summary>
    [Collection("IDE host")]
    public class AddressEditorLabelTests
    {
        private static readonly Guid PanelId = Guid.NewGuid();
        private static readonly Guid SpeedId = Guid.NewGuid();
        private readonly IDeviceService _deviceService;
        private readonly IAddressLabelService _labelService;

        public AddressEditorLabelTests()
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
            var speedAddress = Fake.Of<IWritableAddress>((name, args) =>
                name == "get_RegisterId" ? (object)AddressHelper.CombineRegisterId(255, AddressWidthType.Word) : name == "get_DeviceId" ? (object)PanelId : null);
            var speed = Fake.Of<IAddressLabel>((name, args) =>
                name == "get_Id" ? SpeedId : name == "get_Name" ? "Speed" : name == "get_Address" ? speedAddress : (object)null);
            var labels = new KeyBasedCollection<Guid, IAddressLabel>(new[] { speed }, l => l.Id, (k, n) => { }, k => "not found");
            _labelService = Fake.Of<IAddressLabelService>((name, args) => name == "get_Labels" ? labels : null);

            var services = new FsServiceContainerProvider(new ServiceMap(_deviceService, _labelService));
            var information = Fake.Of<IHmiProjectInformation>((name, args) =>
                name == "get_ProjectDirectory" ? new global::Torvoto.DirectoryName(System.IO.Path.GetTempPath()) : null);
            var project = Fake.Of<IHmiProject>((name, args) =>
                name == "get_Services" ? services : name == "get_ProjectInformation" ? information : null);
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance<global::Torvoto.Services.IStringParser>(new global::Torvoto.Services.ResourceStringParser());
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            IoC.Initialize(new UnityDependencyResolver(container));
            // As the configuration start-up task does when a project opens.
            FenviDor.HMIWizard.Configurations.VariableTagManager.Instance.Initial();
        }

        [Fact]
        public void APickedTagMustBeOneOfTheProjectsLabelsAndIsGivenBackAsTheAddress()
        {
            var info = AddressInfoToNewAddress.AddressInfoToNewAddressInfo(Word(100), _deviceService, _labelService);
            Assert.DoesNotContain(info.BrokenRulesCollection, r => r.Property == NewAddressInfo.AddressLabelIdProperty.Name);

            // the editor switched to a tag: none of the project's picked yet (the address's own empty label id comes
            // back), then one the project doesn't have, then its own
            info.IsLabelAddress = true;
            Assert.Null(info.Raw);
            Assert.Contains(info.BrokenRulesCollection, r => r.Property == NewAddressInfo.AddressLabelIdProperty.Name);
            info.AddressLabelId = Guid.NewGuid();
            Assert.Contains(info.BrokenRulesCollection, r => r.Property == NewAddressInfo.AddressLabelIdProperty.Name);
            info.AddressLabelId = SpeedId;
            Assert.DoesNotContain(info.BrokenRulesCollection, r => r.Property == NewAddressInfo.AddressLabelIdProperty.Name);

            IAddress picked = new NewAddressToWriteableAddressAdapter(info);
            Assert.True(picked.IsLabelAddress);
            Assert.Equal(SpeedId, picked.AddressLabelId);

            // back to the raw address: the one it had, and no tag
            info.IsLabelAddress = false;
            Assert.Equal(100u, info.Raw.MainAddress);
            Assert.Null(info.AddressLabelId);
            Assert.False(new NewAddressToWriteableAddressAdapter(info).IsLabelAddress);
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

        /// <summary>The project's services: the device and label services given, an answer-nothing one for every other.</summary>
        private class ServiceMap : IServiceProvider
        {
            private readonly IDeviceService _deviceService;
            private readonly IAddressLabelService _labelService;
            public ServiceMap(IDeviceService deviceService, IAddressLabelService labelService) { _deviceService = deviceService; _labelService = labelService; }
            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IDeviceService) ? _deviceService
                    : serviceType == typeof(IAddressLabelService) ? _labelService
                    : serviceType.IsInterface ? Fake.Of(serviceType, null) : null;
            }
        }
    }
}
