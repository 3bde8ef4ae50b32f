using System;
using System.Linq;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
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

namespace FenviDor.Tests.Address
{
    /// <summary>
    /// The open project the address editor tests need: one panel with the LW word register, a device service that
    /// knows it, and the project's services (the label service given, if any), opened through IoC.
    /// </summary>
    internal sealed class AddressProject
    {
        public IDeviceService DeviceService { get; }

        /// <param name="labelService">The project's label service; null for an answer-nothing one.</param>
        public AddressProject(Guid panelId, IAddressLabelService labelService)
        {
            var registers = new[] { Register("LW", 255, AddressWidthType.Word) };
            var configuration = Fake.Of<IHmiConfiguration>((name, args) =>
                name == "get_Registers" ? registers
                : name == "GetRegister" ? registers.FirstOrDefault(r => r.RegisterId == (uint)args[0] && r.AddressWidth == (AddressWidthType)args[1])
                : name == "RegisterExists" ? registers.Any(r => r.RegisterId == (uint)args[0] && r.AddressWidth == (AddressWidthType)args[1])
                : (object)null);
            var panel = Fake.Of<ILocalDevice>((name, args) =>
                name == "get_Id" ? panelId : name.EndsWith("GetConfiguration") ? configuration : (object)null);
            var devices = new KeyBasedCollection<Guid, IDevice>(new IDevice[] { panel }, d => d.Id, (k, n) => { }, k => "not found");
            var deviceService = Fake.Of<IDeviceService>((name, args) =>
                name == "GetLocalDeviceId" ? panelId
                : name == "GetLocalDevice" ? panel
                : name == "get_Devices" ? devices
                : name == "Exists" ? (object)((Guid)args[0] == panelId)
                : null);
            DeviceService = deviceService;

            var services = new FsServiceContainerProvider(new ServiceMap(deviceService, labelService));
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

        /// <summary>A word address on the panel's LW register.</summary>
        public static AddressInfo Word(Guid panelId, uint mainAddress)
        {
            var address = AddressInfo.CreateAsChild();
            address.AddressType = AddressType.Word;
            address.DeviceId = panelId;
            address.RegisterId = AddressHelper.CombineRegisterId(255, AddressWidthType.Word);
            address.MainAddress = mainAddress;
            return address;
        }

        /// <summary>A register of the fake device configuration (name, id, width, addresses up to 9999).</summary>
        internal static IRegister Register(string name, uint id, AddressWidthType width)
        {
            return Fake.Of<IRegister>((member, args) =>
                member == "get_Name" ? name
                : member == "get_RegisterId" ? id
                : member == "get_AddressWidth" ? width
                : member == "get_MaxAddress" ? 9999u
                : (object)null);
        }

        /// <summary>The project's services: the device service and the label service (if given), an answer-nothing one for every other.</summary>
        private class ServiceMap : IServiceProvider
        {
            private readonly IDeviceService _deviceService;
            private readonly IAddressLabelService _labelService;
            public ServiceMap(IDeviceService deviceService, IAddressLabelService labelService) { _deviceService = deviceService; _labelService = labelService; }
            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IDeviceService) ? _deviceService
                    : serviceType == typeof(IAddressLabelService) && _labelService != null ? _labelService
                    : serviceType.IsInterface ? Fake.Of(serviceType, null) : null;
            }
        }
    }
}
