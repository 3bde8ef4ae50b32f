using System;
using System.Linq;
using System.Reflection;
using BuildContexts;
using BuildServices;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Project;
using FenviDor.Tests.Address;
using FenviDor.Tests.Configs;
using Torvoto.Collection;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// The open project as the build's services (008's HmiServiceContainer) hand it to the builders: a device service,
    /// address labels and device tags that hold nothing. The services load these from the project's files on first use;
    /// here they are placed where that first use keeps them.
    /// </summary>
    internal static class BuildProject
    {
        /// <param name="devices">The project's devices (the device service answers nothing without them).</param>
        public static IBuildContext Open(params IDevice[] devices)
        {
            DependencyResolverStartup.Start();
            var services = HmiServiceContainer.Instance();
            var list = new KeyBasedCollection<Guid, IDevice>(devices, d => d.Id, (k, n) => { }, k => "not found");
            Keep(services, "_deviceRegistry", Fake.Of<DeviceHosting.IDeviceModelService>((name, args) => name == "get_Devices" ? list : null));
            Keep(services, "_addressLabelService", Fake.Of<IReadonlyAddressLabelService>());
            Keep(services, "_deviceTagLibraryService", Fake.Of<DeviceTagAccess.IDeviceTagService>());
            return Fake.Of<IBuildContext>((name, args) => name == "get_Services" ? services : null);
        }

        /// <summary>
        /// A panel with a bit (LB) and a word (LW) register (found by the real id, as 013's HMIConfig finds it), opened as above,
        /// with the container's event aggregator and no open designer project.
        /// </summary>
        internal static IBuildContext OpenPanel(out Guid panelId)
        {
            var id = panelId = Guid.NewGuid();
            var registers = new[] { AddressProject.Register("LB", 254, AddressWidthType.Bit), AddressProject.Register("LW", 255, AddressWidthType.Word) };
            Func<object[], IRegister> find = args => registers.FirstOrDefault(r => r.RegisterId == (uint)args[0] && r.AddressWidth == (AddressWidthType)args[1]);
            var configuration = Fake.Of<IHmiConfiguration>((name, args) => name == "get_Registers" ? registers
                : name == "GetRegister" ? find(args) : name == "RegisterExists" ? find(args) != null : (object)null);
            var panel = Fake.Of<ILocalDevice>((name, args) => name == "get_Id" ? id : name == "get_DeviceType" ? DeviceType.Local
                : name.EndsWith("GetConfiguration") ? configuration : (object)null);
            var context = Open(panel);
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IHmiProjectService>(new HmiConfigSetTests.NoOpenProject());
            return context;
        }

        /// <summary>Places a stand-in in a private field of the build's services or of another build object.</summary>
        internal static void Keep(object owner, string field, object value)
        {
            owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, value);
        }
    }
}
