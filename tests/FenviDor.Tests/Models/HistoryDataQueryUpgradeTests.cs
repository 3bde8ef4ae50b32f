using System;
using System.Linq;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Configurations.DataSample;
using FenviDor.Hmi.Models.Components.Parts.HistoryDataPart;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using FenviDor.Services;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Models
{
    /// <summary>
    /// An old history display (045 HistoryDataModel, record before version 4): its keyword channel address is resized
    /// to the channels of its non-serial data source.
    /// </summary>
    [Collection("IDE host")]
    public class HistoryDataQueryUpgradeTests
    {
        [Fact]
        public void AByteReferencedChannelAddressIsRoundedToWholeDoubleWordBlocks()
        {
            var channels = Enumerable.Range(0, 20).Select(i => Fake.Of<IDataSampleChannelNonSerialItemModel>()).ToList();
            var nonSerial = Fake.Of<IDataSampleChannelNonSerialModel>((name, args) => name == "get_ChannelInfos" ? channels : null);
            var sample = Fake.Of<IDataSampleModel>((name, args) => name == "get_NonSerialInfo" ? nonSerial : name == "get_PropertyInfo" ? Fake.Of<IDataSamplePropertyModel>() : null);
            var samples = Fake.Of<IDataSampleService>((name, args) => name == "GetDataSampleInfoByDataSampleId" ? sample : null);
            var services = new FsServiceContainerProvider(Fake.Of<IServiceProvider>((name, args) => (Type)args[0] == typeof(IDataSampleService) ? samples : null));
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_Services" ? services : null);
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));

            // A word search register reads the channels in 32-bit blocks (shift 2); the old query gets a byte-referenced bit address.
            var model = HistoryDataModel.Load(new HistoryDataInfoDto
            {
                Version = 3,
                HistoryDataNormalInfo = new HistoryDataNormalInfoDto { DataSourceId = Guid.NewGuid() },
                HistoryDataQueryInfo = new HistoryDataQueryInfoDto { Version = 1, SearchRegisterAddress = AddressInfoDto.GetWordAddress() },
            });

            // 20 channels fit one 32-bit block: two words.
            Assert.Equal(2, model.HistoryDataQueryInfo.SearchChannelAddress.BitCount);
        }
    }
}
