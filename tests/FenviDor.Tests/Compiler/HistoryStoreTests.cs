using System;
using FenviDor.Build.Common.Structs;
using FenviDor.Components.Parts.CustomFileManager;
using FenviDor.Components.Parts.DbOperation;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Device.Configuration;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Models.HMI;
using FenviDor.Services;
using HistoryDataStore;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Compiler
{
    /// <summary>The compiler's history store (008 HistoryDataStore.StoreBuilder): the alarm (AlertEventBuilder), sample
    /// (SmpLogBuilder) and system-segment (PropertyAccessors) builders turn a project's history settings, loaded as the
    /// project loads them, into the TExStore record whose flag the image reader (047 TExStore) explains.</summary>
    [Collection("IDE host")]
    public class HistoryStoreTests
    {
        // The open project: its local device's configuration restricted (IsGimped) or not.
        private static void OpenProject(bool gimped)
        {
            var configuration = Fake.Of<IHmiConfiguration>((name, args) => name == "get_IsGimped" ? (object)gimped : null);
            var panel = Fake.Of<ILocalDevice>((name, args) => name == "TryGetConfiguration" ? configuration : null);
            var deviceService = Fake.Of<IDeviceService>((name, args) => name == "GetLocalDevice" ? panel : null);
            var services = new FsServiceContainerProvider(Fake.Of<IServiceProvider>((name, args) =>
                (Type)args[0] == typeof(IDeviceService) ? deviceService : null));
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_Services" ? services : null);
            var container = new UnityContainer();
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            IoC.Initialize(new UnityDependencyResolver(container));
        }

        private static HistoryDataSaveModel Load(HistoryDataSaveTargetDto target, HistoryDataSaveLimitTypeDto limitType = HistoryDataSaveLimitTypeDto.Days,
            GroupDeleteTypeDto deleteType = GroupDeleteTypeDto.AllDelete)
        {
            return HistoryDataSaveModel.Load(new HistoryDataSaveInfoDto
            {
                Version = 6, Target = target, SubDirectoryName = "log", MaxLimit = 30, MaxItems = 500, MaxMemory = 100,
                HistoryDataSaveLimitType = limitType, DeleteType = deleteType,
                DbOperationData = new DbOperationDto(), FileManagerData = new FileManagerDto(),
            });
        }

        [Theory]
        [InlineData(HistoryDataSaveTargetDto.UnSave, 0u | 256u)]
        [InlineData(HistoryDataSaveTargetDto.HMI, 1u)]
        [InlineData(HistoryDataSaveTargetDto.SD, 2u)]
        [InlineData(HistoryDataSaveTargetDto.USB1, 3u)]
        [InlineData(HistoryDataSaveTargetDto.USB2, 4u)]
        public void EachTargetGetsTheMediumTheImageReaderNames(HistoryDataSaveTargetDto target, uint flag)
        {
            OpenProject(false);
            var model = Load(target);

            // The alarm builder passes isDeWindow true, the sample and system-segment builders false.
            TExStore alarm = StoreBuilder.BuildHistoryStore(model, null, true);
            TExStore sample = StoreBuilder.BuildHistoryStore(model, null, false);

            Assert.Equal(flag, alarm._flag);
            Assert.Equal(flag, sample._flag);
            Assert.Equal(target == HistoryDataSaveTargetDto.UnSave ? 100u : 30u, sample._maxStore);
        }

        [Fact]
        public void UsbThreeHasNoMediumCodeAndIsReported()
        {
            OpenProject(false);

            var error = Assert.Throws<InvalidOperationException>(() => StoreBuilder.BuildHistoryStore(Load(HistoryDataSaveTargetDto.USB3), null, false));

            Assert.Contains("USB3", error.Message);
        }

        [Fact]
        public void SavingByItemsIsTheSingleFileModeWithItsDeleteType()
        {
            OpenProject(false);

            TExStore store = StoreBuilder.BuildHistoryStore(Load(HistoryDataSaveTargetDto.SD, HistoryDataSaveLimitTypeDto.Items, GroupDeleteTypeDto.GroupDelete), null, false);
            TExStore all = StoreBuilder.BuildHistoryStore(Load(HistoryDataSaveTargetDto.SD, HistoryDataSaveLimitTypeDto.Items), null, false);

            Assert.Equal(2u | 256u | 2097152u, store._flag);
            Assert.Equal(500u, store._maxStore);
            Assert.Equal(1u, store._limit._flag);
            Assert.Equal(2u | 256u, all._flag);
            Assert.Null(all._limit);
        }

        [Fact]
        public void ARestrictedDevicesHistoryIsBuiltOnTheHmi()
        {
            OpenProject(true);

            TExStore store = StoreBuilder.BuildHistoryStore(Load(HistoryDataSaveTargetDto.USB2), null, false);

            Assert.Equal(1u, store._flag);
        }
    }
}
