using System.Linq;
using System.Reflection;
using FenviDor.Components.DataSource;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartNormal;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartScale;
using FenviDor.Hmi.Project;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Compiler
{
    /// <summary>
    /// A trend chart's direction as its settings dialog offers it (027's TrendChartDirectionCollection) is compiled into
    /// the chart's trend flags (008's TrendChartHelper), which the time and data scales are built beside.
    /// </summary>
    [Collection("IDE host")]
    public class TrendChartDirectionTests
    {
        [Fact]
        public void EachDirectionTheDialogOffersCompilesIntoItsOwnTrendFlags()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var trendFlags = typeof(App.TrendChart.TrendChartHelper).GetMethod("GetTrendFlags", BindingFlags.NonPublic | BindingFlags.Static);

            var flags = TrendChartDirectionCollection.Fetch()
                .Select(d => (uint)trendFlags.Invoke(null, new object[] { new TrendChartNormalModel { Direction = d.Key } }))
                .ToArray();

            // One direction runs along the width (3), the other along the height (1 | 12); bit 16 is always on.
            Assert.Equal(new[] { 29u, 19u }, flags);
        }

        [Fact]
        public void AFourDigitYearDateOnTheTimeAxisGetsTenCharactersOfLabel()
        {
            var textLength = typeof(TrendChartScaleBuild.TrendChartScaleBuilder).GetMethod("GetXScaleTextLength", BindingFlags.NonPublic | BindingFlags.Static);
            var model = new TrendChartScaleModel { IsUseFlagX = true, XScaleValueType = TrendChartXScaleValueType.UseTime, ShowDate = true, DateFormat = DateFormatType.YYYYMMDD };

            Assert.Equal(10u, (uint)textLength.Invoke(null, new object[] { model }));
        }
    }
}
