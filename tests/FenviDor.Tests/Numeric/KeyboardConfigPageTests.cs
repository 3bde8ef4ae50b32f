using System;
using System.Linq;
using FenviDor.Components.Common.KeyBoardSetting;
using FenviDor.Components.Parts.NumericCharPart;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common;
using FenviDor.Hmi.Components.Common.Keyboard;
using FenviDor.Hmi.Components.Parts.NumericCharPart;
using IDeviceService = FenviDor.Hmi.Device.IDeviceService;
using FenviDor.Hmi.Models.Components.Common.Keyboard;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Window;
using FenviDor.Services;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Numeric
{
    /// <summary>The keyboard page of a recipe or numeric input (017 KeyboardConfigViewModel over KeyboardConfigInfo):
    /// its lists offer the open project's keyboard windows.</summary>
    [Collection("IDE host")]
    public class KeyboardConfigPageTests
    {
        [Fact]
        public void ThePageListsTheKeyboardWindowsTheOpenProjectOffersForItsKind()
        {
            var keyboardId = Guid.NewGuid();
            var resolver = OpenProject(keyboardId);
            var model = resolver.Resolve<KeyboardConfigInfo>().Load(
                new KeyboardConfigData(new KeyBoardConfigDto { KeyMode = KeyModeDto.TouchControl, UsePopKeyBoard = SettingPopKeyDto.No }),
                Fake.Of<IDeviceService>(), Fake.Of<IAddressLabelService>());
            var page = new KeyboardConfigViewModel(resolver) { Model = model, KeyboardType = KeyboardType.Recipe };

            Assert.Equal(new[] { keyboardId }, page.NumberKeyBoardType.Select(w => w.Key));
            Assert.Equal(new[] { keyboardId }, page.KeyBoardType.Select(w => w.Key));

            page.KeyboardType = KeyboardType.Character;

            Assert.Empty(page.NumberKeyBoardType);
            Assert.Equal(new[] { keyboardId }, page.KeyBoardType.Select(w => w.Key));
        }

        /// <summary>An open project with one keyboard window.</summary>
        private static IDependencyResolver OpenProject(Guid keyboardId)
        {
            var settings = Fake.Of<IWindowSettings>((name, args) =>
                name == "get_UniqueId" ? keyboardId : name == "get_Id" ? 1 : name == "get_Name" ? "Keys" : name == "get_Type" ? WindowType.Keyboard : (object)null);
            var window = Fake.Of<IWindowInformation>((name, args) => name == "get_Settings" ? settings : null);
            var windowManager = Fake.Of<IHmiWindowManager>((name, args) =>
                name == "GetWindows" ? ((WindowType)args[0] == WindowType.Keyboard ? new[] { window } : new IWindowInformation[0])
                : name == "Exists" ? (object)((Guid)args[0] == keyboardId)
                : null);
            var windowService = Fake.Of<IHmiWindowService>((name, args) => name == "get_WindowManager" ? windowManager : null);
            var services = new FsServiceContainerProvider(new ServiceMap(windowService));
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_Services" ? services : null);
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            return container.Resolve<IDependencyResolver>();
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
