using System;
using System.Reflection;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.Components.Parts.TrendChartPart;
using FenviDor.HMI;
using FenviDor.Hmi.Components.Parts.TrendChartPart;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Components.Parts.TrendChartPart.TrendChartChannel;
using FenviDor.Hmi.Project;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// A trend chart's scale (018's TrendChartScaleInfo) from a file of the first version: a time axis gets its time
    /// shown, and every old scale gets the year-first date formats with the "-" separator. Its channel setting (045's
    /// TrendChartChannelModel) from such a file, with no hidden register, gets one pipe when no data sample gives one.
    /// </summary>
    [Collection("IDE host")]
    public class TrendChartScaleInfoTests
    {
        [Fact]
        public void AnOldTimeAxisIsUpgradedToShowItsTimeWithYearFirstDates()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var dto = new TrendChartScaleInfoDto { Version = 0, XScaleValueType = TrendChartXScaleValueTypeDto.UseTime };

            var scale = TrendChartScaleInfo.FetchAsChild(dto);

            Assert.True(scale.ShowTime);
            Assert.Equal(TrendChartXScaleValueType.UseTime, scale.XScaleValueType);
            Assert.Equal(DateFormatType.YYMMDD, scale.DateFormat);
            Assert.Equal(DateSeparatorType.Line, scale.DateSeparator);
            Assert.Equal(DateFormatType.YYYYMMDD, scale.LiveDateFormat);

            var saved = new TrendChartScaleInfoDto();
            scale.Save(saved);
            Assert.Equal(DateFormatTypeDto.YYMMDD, saved.DateFormat);
            Assert.Equal(DateSeparatorDto.Line, saved.DateSeparator);
            Assert.True(saved.ShowTime);
        }

        [Fact]
        public void AnOldChannelSettingWithoutAHiddenRegisterGetsOnePipe()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());

            var channel = TrendChartChannelModel.Load(new TrendChartChannelInfoDto { Version = 0 });

            Assert.Equal(1, channel.EachPipeNum);
        }
    }
}
