using System;
using System.Collections.ObjectModel;
using System.Linq;
using ContinuousLinq;
using FenviDor.Hmi;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Project;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.Services;
using Torvoto.Collection;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Address
{
    /// <summary>
    /// The project's address references (FsProject.References, read as the IAddressReference of the address browser
    /// and the search pad): a model that joins the project records the addresses it uses, by its reference relations,
    /// and drops them when one stops counting (a number's address while the number is a constant) or it leaves.
    /// </summary>
    [Collection("IDE host")]
    public class AddressReferenceTests
    {
        [Fact]
        public void AJoinedNumberRecordsItsAddressWhileItIsAVariable()
        {
            IHmiProject project = null;
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance<global::Torvoto.Services.IStringParser>(new global::Torvoto.Services.ResourceStringParser());
            container.RegisterInstance<global::Torvoto.Services.ILoggingService>(new global::Torvoto.Services.TraceLoggingService());
            container.RegisterInstance(Fake.Of<IAddressDeviceManager>(null));
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            IoC.Initialize(new UnityDependencyResolver(container));

            var devices = new KeyBasedCollection<Guid, IDevice>(new IDevice[0], d => d.Id, (k, n) => { }, k => "not found");
            var deviceService = Fake.Of<IDeviceService>((name, args) =>
                name == "get_Devices" ? devices
                : name == "get_ObservableDevices" ? new ObservableCollection<IObservableDevice>().AsReadOnly()
                : (object)null);
            var services = new FsServiceContainerProvider(new Services(deviceService));
            var fsProject = (FsProject)Activator.CreateInstance(typeof(FsProject), true);
            project = Fake.Of<IHmiProject>((name, args) =>
                name == "get_Services" ? services : name == "get_ProjectInformation" ? (object)fsProject : null);
            var addresses = (IAddressReference)fsProject.References.GetReadable("Address");

            var number = NumberInfo.CreateAsChild();
            number.Type = NumberType.Variable;
            FsProjectService.SetProjectState(ProjectState.HMIInfoLoaded);
            try
            {
                number.EnableReference(project);
                Assert.Same(number.Variable, addresses.Keys.Single());
                var reference = addresses.GetReferences(number.Variable).Single();
                Assert.Same(number, reference.Reference);
                Assert.Equal("Variable", reference.PropertyName);

                number.Type = NumberType.Constant;
                Assert.Empty(addresses.Keys);
                number.Type = NumberType.Variable;
                Assert.Single(addresses.Keys);

                number.DisableReference();
                Assert.Empty(addresses.Keys);
            }
            finally
            {
                FsProjectService.SetProjectState(ProjectState.ProjectNotLoaded);
            }
        }

        /// <summary>The project's services: the device service given, no recipes, an answer-nothing one for every other.</summary>
        private class Services : IServiceProvider
        {
            private readonly IDeviceService _devices;
            public Services(IDeviceService devices) { _devices = devices; }
            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IDeviceService) ? _devices
                    : serviceType == typeof(IFormulaService) ? Fake.Of<IFormulaService>((name, args) => name == "get_Formulas" ? new ObservableCollection<IFormulaInfo>().AsReadOnly() : null)
                    : serviceType.IsInterface ? Fake.Of(serviceType, null) : null;
            }
        }
    }
}
