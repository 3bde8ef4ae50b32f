using System;
using System.Linq;
using System.Reflection;
using FenviDor.Components.Common.GuiQuery;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Hmi;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Common.GuiQuery;
using FenviDor.Hmi.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models.Components.Common.GuiQuery;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services;
using Torvoto.Collection;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using FenviDor.Tests.Address;
using Xunit;

namespace FenviDor.Tests.Controls
{
    /// <summary>
    /// 017's query settings (GuiQueryInfo) over the record 045's GuiQueryData saves: the query kind decides which
    /// addresses the settings hold and the record keeps.
    /// </summary>
    public class GuiQueryInfoTests
    {
        private static readonly Guid PanelId = Guid.NewGuid();

        [Fact]
        public void AKeywordQueryTurnedIntoAMultiConditionOneSavesItsExtensionAndParameterAddressesInsteadOfTheKeyword()
        {
            var query = Load(new GuiQueryDto
            {
                UseQuery = true,
                QueryType = SearchTypeDto.Keyword,
                TriggerAddress = Word(10),
                SearchAddress = Word(20),
                KeywordSearchAddress = Word(30),
            }, out var data);
            Assert.Equal(30u, query.KeywordSearchAddress.Raw.MainAddress);
            Assert.Null(query.SearchExtensionAddress);

            query.QureyType = SearchType.MultiSearchCondition;

            Assert.Null(query.KeywordSearchAddress);
            var saved = data.SaveTo();
            Assert.Equal(SearchTypeDto.MultiSearchCondition, saved.QueryType);
            Assert.Null(saved.KeywordSearchAddress);
            Assert.NotNull(saved.SearchExtensionAddress);
            Assert.NotNull(saved.ParameterAddress);
            Assert.Equal(20u, saved.SearchAddress.Raw.MainAddress);
        }

        [Fact]
        public void AQueryTurnedOffTakesAnotherTypeWithoutBreakingItsRules()
        {
            var query = Load(new GuiQueryDto
            {
                UseQuery = true,
                QueryType = SearchTypeDto.Keyword,
                TriggerAddress = Word(10),
                SearchAddress = Word(20),
                KeywordSearchAddress = Word(30),
            }, out _);
            query.UseQuery = false;

            query.QureyType = SearchType.Recipe;

            Assert.True(query.IsValid, query.BrokenRulesCollection.FirstOrDefault()?.Description);
        }

        [Fact]
        public void AMultiConditionQueryTurnedOffAndOnAgainGetsItsParameterAddressBack()
        {
            var query = Load(new GuiQueryDto
            {
                UseQuery = true,
                QueryType = SearchTypeDto.MultiSearchCondition,
                TriggerAddress = Word(10),
                SearchAddress = Word(20),
                SearchExtensionAddress = Word(40),
                ParameterAddress = Word(50),
            }, out _);
            query.UseQuery = false;
            query.UseQuery = true;
            Assert.True(query.IsValid, query.BrokenRulesCollection.FirstOrDefault()?.Description);
            Assert.NotNull(query.ParameterAddress);
        }

        /// <summary>Loads the query settings of <paramref name="dto"/> in a project whose panel has the LW register.</summary>
        private static GuiQueryInfo Load(GuiQueryDto dto, out GuiQueryData data)
        {
            var registers = new[] { AddressProject.Register("LW", 255, AddressWidthType.Word) };
            var configuration = Fake.Of<IHmiConfiguration>((name, args) =>
                name == "get_Registers" ? registers
                : name == "GetRegister" ? registers.FirstOrDefault(r => r.RegisterId == (uint)args[0] && r.AddressWidth == (AddressWidthType)args[1])
                : name == "RegisterExists" ? registers.Any(r => r.RegisterId == (uint)args[0] && r.AddressWidth == (AddressWidthType)args[1])
                : (object)null);
            var panel = Fake.Of<ILocalDevice>((name, args) =>
                name == "get_Id" ? PanelId : name.EndsWith("GetConfiguration") ? configuration : (object)null);
            var devices = new KeyBasedCollection<Guid, IDevice>(new IDevice[] { panel }, d => d.Id, (k, n) => { }, k => "not found");
            var deviceService = Fake.Of<IDeviceService>((name, args) =>
                name == "GetLocalDeviceId" ? PanelId
                : name == "GetLocalDevice" ? panel
                : name == "get_Devices" ? devices
                : name == "Exists" ? (object)((Guid)args[0] == PanelId)
                : null);
            var container = new UnityContainer();
            var resolver = new UnityDependencyResolver(container);
            var events = new global::Torvoto.Services.EventAggregator();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(events);
            container.RegisterInstance<global::Torvoto.Services.IStringParser>(new global::Torvoto.Services.ResourceStringParser());
            var services = new FsServiceContainerProvider(new ServiceMap(deviceService));
            var information = Fake.Of<IHmiProjectInformation>((name, args) =>
                name == "get_ProjectDirectory" ? new global::Torvoto.DirectoryName(System.IO.Path.GetTempPath()) : null);
            var project = Fake.Of<IHmiProject>((name, args) =>
                name == "get_Services" ? services : name == "get_ProjectInformation" ? information : null);
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            IoC.Initialize(resolver);
            // As the configuration start-up task does when a project opens.
            FenviDor.HMIWizard.Configurations.VariableTagManager.Instance.Initial();

            data = new GuiQueryData(dto);
            return resolver.Resolve<GuiQueryInfo>().Load(data, events, deviceService, Fake.Of<IAddressLabelService>(null));
        }

        private static AddressDto Word(uint mainAddress)
        {
            return new AddressDto
            {
                AddressType = AddressTypeDto.Word,
                Version = 5,
                OccupiedWord = 1,
                AddressLength = 1,
                Raw = new AddressRawDto
                {
                    DeviceId = PanelId, RegisterId = 255, AddressWidth = AddressWidthTypeDto.Word,
                    MainAddress = mainAddress, Version = 4, Length = 1,
                },
            };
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
