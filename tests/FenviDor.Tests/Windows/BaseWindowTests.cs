using System;
using System.IO;
using System.Linq;
using FenviDor.HMI.Window;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Window;
using FenviDor.Services;
using FenviDor.Tests.Programs;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;
using WindowsNumberCollection = FenviDor.Hmi.Components.Parts.Switch.WindowOperSwitchAction.WindowsNumberCollection;

namespace FenviDor.Tests.Windows
{
    /// <summary>
    /// The base (basic) window as New Window and the window pickers name it: its default name and folder (039's
    /// CreateWindowViewModel through HmiWindowHelper and HMIWindowService), and the window-operation switch's list of
    /// windows to show, which lists each base window once.
    /// </summary>
    [Collection("IDE host")]
    public class BaseWindowTests
    {
        [Fact]
        public void ABaseWindowHasItsDefaultNameFolderAndListing()
        {
            var first = Guid.NewGuid();
            var second = Guid.NewGuid();
            var folder = MonoProcess.NewFolder();
            OpenProject(folder, Window(first, 1, "Main"), Window(second, 2, "Alarms"));

            Assert.EndsWith("(3)", HmiWindowHelper.GetDefaultDescription(WindowType.Basic, 3));
            var directory = HMIWindowService.GetConfigDir(WindowType.Basic);
            Assert.StartsWith(folder, directory);
            Assert.Equal("Basic", directory.Split('\\', '/').Last());
            Assert.Equal(new[] { first, second }, WindowsNumberCollection.Fetch().Select(w => w.Key));
        }

        [Fact]
        public void TheFirstDropDownWindowIsOfferedNumberOne()
        {
            OpenProject(MonoProcess.NewFolder());

            Assert.Equal(1, HMIWindowService.GetVacantWindowId(WindowType.DropDown));
        }

        private static IWindowInformation Window(Guid id, int number, string name)
        {
            var settings = Fake.Of<IWindowSettings>((member, args) =>
                member == "get_UniqueId" ? id : member == "get_Id" ? number : member == "get_Name" ? name
                : member == "get_Type" ? WindowType.Basic : (object)null);
            return Fake.Of<IWindowInformation>((member, args) => member == "get_Settings" ? settings : null);
        }

        /// <summary>An open project in the folder whose window manager holds the given base windows.</summary>
        private static void OpenProject(string folder, params IWindowInformation[] basicWindows)
        {
            var windowManager = Fake.Of<IHmiWindowManager>((member, args) =>
                member == "GetWindows" ? ((WindowType)args[0] == WindowType.Basic ? basicWindows : new IWindowInformation[0]) : null);
            var windowService = Fake.Of<IHmiWindowService>((member, args) => member == "get_WindowManager" ? windowManager : null);
            var services = new FsServiceContainerProvider(new ServiceMap(windowService));
            var information = Fake.Of<IHmiProjectInformation>((member, args) =>
                member == "get_ProjectDirectory" ? new global::Torvoto.DirectoryName(folder) : null);
            var project = Fake.Of<IHmiProject>((member, args) =>
                member == "get_Services" ? services : member == "get_ProjectInformation" ? information : null);
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>((member, args) => member == "get_CurrentProject" ? project : null));
        }

        private class ServiceMap : IServiceProvider
        {
            private readonly IHmiWindowService _windowService;
            public ServiceMap(IHmiWindowService windowService) { _windowService = windowService; }
            public object GetService(Type serviceType)
            {
                return serviceType == typeof(IHmiWindowService) ? _windowService : serviceType.IsInterface ? Fake.Of(serviceType, null) : null;
            }
        }
    }
}
