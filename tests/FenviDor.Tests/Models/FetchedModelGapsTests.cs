using System;
using System.Linq;
using FenviDor.Hmi;
using FenviDor.Models.HMI;
using FenviDor.Models.HMI.MqttModel;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Models
{
    /// <summary>
    /// 004's models loaded from stored records that lack a part (an address label with no address)
    /// or carry a value the loader used to drop (an internal MQTT point), and the type-mode list.
    /// </summary>
    public class FetchedModelGapsTests
    {
        public FetchedModelGapsTests()
        {
            // Addresses are models: they take the event aggregator from the container, as the add-in registers it.
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
        }

        [Fact]
        public void ALabelStoredWithoutAnAddressSavesAgain()
        {
            var label = AddressLabelInfo.FetchAsChild(new AddressLabelInfoDto { Id = Guid.NewGuid(), Name = "Motor" });

            var saved = label.Save(new AddressLabelInfoDto());

            Assert.Equal("Motor", saved.Name);
            Assert.NotNull(saved.AddressInfo);
        }

        [Fact]
        public void AnInternalMqttPointStaysInternalAfterExportAndImport()
        {
            var point = new MqttAddressMonitorPointInfoModel { TagId = 7, Name = "Speed", MonitorInternalTagType = AddressMonitorInternalType.Internal };

            var exported = point.SetMqttAddressMonitorPointInfoModel(point);
            var imported = new MqttAddressMonitorPointInfoModel().GetMqttAddressMonitorPointInfoModel(exported);

            Assert.Equal(AddressMonitorInternalType.Internal, imported.MonitorInternalTagType);
            Assert.Equal("Speed", imported.Name);
        }

        [Fact]
        public void TheTypeModeListOffersConstantAndAddress()
        {
            var items = TypeModeItems.Fetch();

            Assert.Equal(new[] { TypeModeType.Constant, TypeModeType.AddressInfo }, items.Select(i => i.Key).ToArray());
        }
    }
}
