using System.Linq;
using FenviDor.Components.Parts.HistoryDataPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Project;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// The history display's "restore default order" (027 HistoryDataNormalViewModel.Default, 018
    /// HistoryDataTableCollection.ReOrder): row number, series, date, time, then the channels.
    /// </summary>
    [Collection("IDE host")]
    public class HistoryDataDefaultOrderTests
    {
        private static HistoryDataTableCollection Columns(params (HistoryDataTableTypesDto type, int channel)[] columns)
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            return HistoryDataTableCollection.FetchAsChild(columns.Select(c => new HistoryDataTableInfoDto { HistoryDataTableType = c.type, ChannelId = c.channel, Version = 1 }));
        }

        [Fact]
        public void TheDefaultOrderPutsTheRowNumberFirstAndTheChannelsLast()
        {
            var columns = Columns((HistoryDataTableTypesDto.Channel, 1), (HistoryDataTableTypesDto.Time, 0), (HistoryDataTableTypesDto.Channel, 2),
                (HistoryDataTableTypesDto.RowNo, 0), (HistoryDataTableTypesDto.Date, 0), (HistoryDataTableTypesDto.Series, 0));

            columns.ReOrder();

            Assert.Equal(new[] { "RowNo0", "Series0", "Date0", "Time0", "Channel1", "Channel2" }, columns.Select(c => c.HistoryDataTableType + "" + c.ChannelId));

            // before a data source is chosen the table has no channel column
            var noSource = Columns((HistoryDataTableTypesDto.Time, 0), (HistoryDataTableTypesDto.Series, 0), (HistoryDataTableTypesDto.RowNo, 0), (HistoryDataTableTypesDto.Date, 0));

            noSource.ReOrder();

            Assert.Equal(new[] { "RowNo", "Series", "Date", "Time" }, noSource.Select(c => c.HistoryDataTableType.ToString()));
        }
    }
}
