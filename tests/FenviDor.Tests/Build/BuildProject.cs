using System;
using System.Reflection;
using BuildContexts;
using BuildServices;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Device;
using Torvoto.Collection;
using Torvoto.Infrastructure.EnterpriseLibrary;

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
            Keep(services, "_deviceTagLibraryService", Fake.Of<DeviceTags2.IDeviceTagService>());
            return Fake.Of<IBuildContext>((name, args) => name == "get_Services" ? services : null);
        }

        /// <summary>Places a stand-in in a private field of the build's services or of another build object.</summary>
        internal static void Keep(object owner, string field, object value)
        {
            owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, value);
        }
    }
}
