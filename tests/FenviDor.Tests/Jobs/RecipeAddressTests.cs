using System;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Reflection;
using ContinuousLinq;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.FormulaLibrary;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Project;
using FenviDor.HMI.Formula;
using FenviDor.Models;
using FenviDor.Models.HMI;
using FenviDor.Project;
using FenviDor.Services;
using Torvoto;
using Torvoto.Collection;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Jobs
{
    /// <summary>
    /// A recipe address in an open project (004's AddressInfo on 041's FormulaService): it shows its recipe register's
    /// name, and shows the new one once the recipe is renamed (004's AddressFormulaSyncBehavior).
    /// </summary>
    [Collection("IDE host")]
    public class RecipeAddressTests
    {
        [Fact]
        public void ARecipeAddressFollowsItsRecipesName()
        {
            // The services the program's start registers, and the open project (set below).
            IHmiProject project = null;
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance<global::Torvoto.Services.IStringParser>(new global::Torvoto.Services.ResourceStringParser());
            container.RegisterInstance<global::Torvoto.Services.ILoggingService>(new global::Torvoto.Services.TraceLoggingService());
            container.RegisterInstance(Fake.Of<IAddressDeviceManager>(null));
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            IoC.Initialize(new UnityDependencyResolver(container));

            var projectDir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            var recipe = FormulaInfo.CreateAsChild(0);
            recipe.NormalInfo.Name = "Mixing";
            recipe.SaveToFile(Path.Combine(Directory.CreateDirectory(Path.Combine(projectDir, FormulaLibInfo.RelativeDir)).FullName, "Mixing.cfg"));
            new FormulaProjectCreateHandler().ProjectCreated(new FileName(Path.Combine(projectDir, "p.fsproj")));
            var library = FormulaLibInfo.Load(projectDir);
            var formulas = new FormulaService(library, Fake.Of<IFormulaViewService>(null), new DirectoryName(projectDir));

            var devices = new KeyBasedCollection<Guid, IDevice>(new IDevice[0], d => d.Id, (k, n) => { }, k => "not found");
            var deviceService = Fake.Of<IDeviceService>((name, args) =>
                name == "get_Devices" ? devices
                : name == "get_ObservableDevices" ? new ObservableCollection<IObservableDevice>().AsReadOnly()
                : (object)null);
            var services = new FsServiceContainerProvider(new ServiceMap(deviceService, formulas));
            project = Fake.Of<IHmiProject>((name, args) => name == "get_Services" ? services : null);

            var loaded = library.Formulas.Single();
            var address = AddressInfo.CreateAsChild();
            address.DeviceId = AddressModel.RecipeDeviceId;
            address.FormulaRegisterId = new FormulaRegisterKey(loaded.Id, FormulaRegisterType.Word);
            FsProjectService.SetProjectState(ProjectState.HMIInfoLoaded);
            try
            {
                address.EnableReference(project);
                Assert.StartsWith("RPW_Mixing", address.Abbreviation);

                loaded.NormalInfo.Name = "Baking";
                Assert.StartsWith("RPW_Baking", address.Abbreviation);
            }
            finally
            {
                FsProjectService.SetProjectState(ProjectState.ProjectNotLoaded);
                Directory.Delete(projectDir, true);
            }
        }

        /// <summary>The project's services: the device and recipe services given, an answer-nothing one for every other.</summary>
        private class ServiceMap : IServiceProvider
        {
            private readonly IDeviceService _devices;
            private readonly IFormulaService _formulas;
            public ServiceMap(IDeviceService devices, IFormulaService formulas) { _devices = devices; _formulas = formulas; }
            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IDeviceService) ? _devices
                    : serviceType == typeof(IFormulaService) ? _formulas
                    : serviceType.IsInterface ? Fake.Of(serviceType, null) : null;
            }
        }
    }
}
