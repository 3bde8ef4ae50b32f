using System;
using System.Linq;
using FenviDor.HMI;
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
    /// 004's models loaded from stored records that lack a part (an address label, a number or an old
    /// watch item with no address, a mode box with none of its parts, a trigger condition with no list),
    /// carry a value the loader used to drop (an internal MQTT point, an audio file's library subfolder),
    /// and the type-mode list.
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

        [Fact]
        public void AFileInALibrarySubfolderKeepsItsPathThroughSaving()
        {
            var stored = new AudioFileInfoDto { FileId = Guid.NewGuid(), Name = "beep", FileName = @"HMI\Lib\Audio\Alarms\beep.wav" };
            var audio = AudioFileInfo.FetchAsChild(stored);

            var saved = new AudioFileInfoDto();
            audio.Save(saved);

            Assert.Equal(@"HMI\Lib\Audio\Alarms\beep.wav", saved.FileName);
        }

        [Fact]
        public void AModeBoxStoredWithoutItsPartsSwitchesToTrigger()
        {
            var modeBox = ModeBoxInfo.FetchAsChild(new ModeBoxInfoDto());

            modeBox.DataMode = DataMode.Trigger;

            Assert.True(modeBox.TriggerConditionInfo.WordCondition.AValue.Enable);
        }

        [Fact]
        public void ANumberStoredWithoutAnAddressSavesAgain()
        {
            var number = NumberInfo.FetchAsChild(new NumberInfoDto { Type = NumberTypeDto.Variable, Enable = true });

            var saved = new NumberInfoDto();
            number.Save(saved);

            Assert.Equal(NumberTypeDto.Variable, saved.Type);
            Assert.NotNull(saved.Variable);
        }

        [Fact]
        public void AConditionStoredWithoutAListGetsAnEmptyOne()
        {
            var condition = PLCTriggerConditionInfo.FetchAsChild(new PLCTriggerConditionInfoDto());

            Assert.Empty(condition.ConditionControls);
        }

        [Fact]
        public void AnOldItemWithoutAnAddressLoads()
        {
            var item = WatchAddressItemInfo.FetchAsChild(new WatchAddressItemInfoDto { Name = "Temperature", Version = 0 });

            Assert.Equal("Temperature", item.Name);
        }
    }
}
