using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Resources;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services;
using ICSharpCode.Core;
using Torvoto.Collection;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Address
{
    /// <summary>
    /// An address label row read from a CSV/Excel import into an AddressInfo (004's own parsing), then
    /// checked by its main-address rule against the register of the open project's panel.
    /// </summary>
    public class AddressInfoParseTests
    {
        private static readonly Guid LocalId = Guid.NewGuid();
        private readonly IDeviceService _deviceService;

        public AddressInfoParseTests()
        {
            var registers = new[] { AddressProject.Register("LW", 255, AddressWidthType.Word), AddressProject.Register("LB", 254, AddressWidthType.Bit) };
            var configuration = Fake.Of<IHmiConfiguration>((name, args) =>
                name == "get_Registers" ? registers
                : name == "GetRegister" ? registers.FirstOrDefault(r => r.RegisterId == (uint)args[0] && r.AddressWidth == (AddressWidthType)args[1])
                : (object)null);
            var panel = Fake.Of<ILocalDevice>((name, args) =>
                name == "get_Id" ? LocalId : name.EndsWith("GetConfiguration") ? configuration : (object)null);
            var devices = new KeyBasedCollection<Guid, IDevice>(new IDevice[] { panel }, d => d.Id, (k, n) => { }, k => "not found");
            _deviceService = Fake.Of<IDeviceService>((name, args) =>
                name == "GetLocalDeviceId" ? LocalId
                : name == "GetLocalDevice" ? panel
                : name == "get_Devices" ? devices
                : (object)null);

            // An open project whose services are the panel's device service and empty others.
            var services = new FsServiceContainerProvider(new ServiceMap(_deviceService));
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_Services" ? services : null);
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance<global::Torvoto.Services.IStringParser>(new global::Torvoto.Services.ResourceStringParser());
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            IoC.Initialize(new UnityDependencyResolver(container));
        }

        [Fact]
        public void ARowOfThePanelBecomesItsAddressAndABadRowIsRefused()
        {
            string error;
            var word = AddressInfo.CreateAsChild().GetImportedAddressByCsvFields(_deviceService, "Word", "0", "LW", "False", "100", "", "", "", "", out error);

            Assert.Equal(string.Empty, error);
            Assert.Equal(AddressType.Word, word.AddressType);
            Assert.Equal(LocalId, word.DeviceId);
            Assert.Equal(AddressHelper.CombineRegisterId(255, AddressWidthType.Word), word.RegisterId);
            Assert.Equal(100u, word.MainAddress);
            Assert.Equal("LW", word.Register.Name);

            var bit = AddressInfo.CreateAsChild().GetImportedAddressByCsvFields(_deviceService, "Bit", "0", "LB", "False", "12", "", "", "", "", out error);
            Assert.Equal(AddressType.Bit, bit.AddressType);
            Assert.Equal("LB", bit.Register.Name);

            // LB is a bit register: a row that calls it a word register, or names no width, is dropped with its error.
            Assert.Null(AddressInfo.CreateAsChild().GetImportedAddressByCsvFields(_deviceService, "Word", "0", "LB", "False", "12", "", "", "", "", out error));
            Assert.NotEmpty(error);
            Assert.Null(AddressInfo.CreateAsChild().GetImportedAddressByCsvFields(_deviceService, "Nibble", "0", "LW", "False", "12", "", "", "", "", out error));
            Assert.NotEmpty(error);
        }

        [Fact]
        public void AMainAddressBeyondItsRegisterBreaksTheRuleUntilItIsBackInRange()
        {
            string error;
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            using (var writer = new ResourceWriter(Path.Combine(dir, "AddressStrings.resources")))
                writer.AddResource("Address_UnvalidMainAddress", "The main address must be within {0} and {1}.");
            ResourceService.RegisterNeutralStrings(ResourceManager.CreateFileBasedResourceManager("AddressStrings", dir, null));
            var address = AddressInfo.CreateAsChild().GetImportedAddressByCsvFields(_deviceService, "Word", "0", "LW", "False", "100", "", "", "", "", out error);

            address.MainAddress = 10000;
            Assert.Contains(address.BrokenRulesCollection, r => r.Property == AddressInfo.MainAddressProperty.Name && r.Description == "The main address must be within 0 and 9999.");

            address.MainAddress = 9999;
            Assert.DoesNotContain(address.BrokenRulesCollection, r => r.Property == AddressInfo.MainAddressProperty.Name);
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
