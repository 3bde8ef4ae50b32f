using System;
using System.IO;
using FenviDor.HMI.Controls;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.AddrLabel
{
    /// <summary>
    /// The address label library opens its SIEMENS and FL5 forms for a device whose PLC the shipped
    /// ..\data\dataTypes lists name (AddressLabelServiceImpl reads them beside the program).
    /// </summary>
    [Collection("IDE host")]
    public class ImportExportDeviceTests
    {
        [Fact]
        public void TheCatalogueSerialPlcTakesTheSiemensAndFl5FormsAndTheEthernetPlcNeither()
        {
            int plcId = 100;
            var deviceService = Fake.Of<IDeviceService>((name, args) => name == "GetPLCIdByDeviceId" ? (object)(int?)plcId : null);
            var services = new FsServiceContainerProvider(Fake.Of<IServiceProvider>((name, args) => deviceService));
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_Services" ? services : null);
            var container = new UnityContainer();
            var events = new global::Torvoto.Services.EventAggregator();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(events);
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            IoC.Initialize(new UnityDependencyResolver(container));
            var labels = new AddressLabelServiceImpl(AddressLabelLibInfo.TryLoadAsChild(Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".cfg")),
                events);

            Assert.True(labels.IsSIEMENSDevice(Guid.NewGuid()));
            Assert.True(labels.IsFL5Device(Guid.NewGuid()));
            plcId = 200;
            Assert.False(labels.IsSIEMENSDevice(Guid.NewGuid()));
            Assert.False(labels.IsFL5Device(Guid.NewGuid()));
        }
    }
}
