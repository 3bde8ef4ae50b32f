using System;
using System.Reflection;
using FenviDor.Components.Parts.DiskCurvePart;
using FenviDor.Components.Parts.HelpToolsPart;
using FenviDor.HMI;
using FenviDor.Hmi.Configurations;
using FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.Normal;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// A disk curve's scale (018's DiskCurveScaleInfo) loaded from a file of the first version: the upgrade gives it
    /// the live and new-version date formats with the "~" separator, and saving writes the current version.
    /// </summary>
    [Collection("IDE host")]
    public class DiskCurveScaleInfoTests
    {
        [Fact]
        public void AnOldScaleIsUpgradedToTheDateFormatsOfTheCurrentVersionAndSavedAsIt()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var dto = new DiskCurveScaleInfoDto { Version = 0, FontInfoY = FontInfoDto.Default(), FontInfoTime = FontInfoDto.Default() };

            var scale = DiskCurveScaleInfo.FetchAsChild(dto);

            Assert.Equal(DateFormatType.Short, scale.LiveDateFormat);
            Assert.Equal(DateSeparatorType.SquigglyLine, scale.LiveDateSeparator);
            Assert.Equal(DateFormatType.Normal, scale.DateFormatType);
            Assert.Equal(DateSeparatorType.SquigglyLine, scale.DateSeparator);
            Assert.Equal(5, scale.TimeMainScale);

            var saved = new DiskCurveScaleInfoDto();
            scale.Save(saved);
            Assert.Equal(3, saved.Version);
            Assert.Equal(DateFormatTypeDto.Normal, saved.DateFormatType);
            Assert.Equal(DateSeparatorDto.SquigglyLine, saved.DateSeparator);
            Assert.Equal(DateFormatTypeDto.Short, saved.LiveDateFormat);
        }

        [Fact]
        public void AScaleStoredWithoutFontsIsSavedWithTheFontsOfANewScale()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var saved = new DiskCurveScaleInfoDto();

            DiskCurveScaleInfo.FetchAsChild(new DiskCurveScaleInfoDto { Version = 3 }).Save(saved);

            Assert.Equal(8d, saved.FontInfoY.FontSize);
            Assert.Equal(8d, saved.FontInfoTime.FontSize);
        }

        [Fact]
        public void ADiskCurvesDayCountIsKeptThroughSaveAndLoad()
        {
            // 045's DiskCurveNormalModel, as DiskCurveModel loads and saves a disk curve's normal settings.
            var model = DiskCurveNormalModel.Load(new DiskCurveNormalInfoDto());
            model.DayLength = 7;
            var saved = new DiskCurveNormalInfoDto();
            model.Save(saved);

            Assert.Equal(7, DiskCurveNormalModel.Load(saved).DayLength);
        }

        [Fact]
        public void ANewScaleHasATimeAndDateLabelTheBuildLaysOut()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var saved = new DiskCurveScaleInfoDto();
            DiskCurveScaleInfo.CreateAsChild().Save(saved);
            var timeWidth = typeof(DiskCurveBuilders.DiskCurveBuildHelpers).GetMethod("ComputeTimeWidth", BindingFlags.NonPublic | BindingFlags.Static);

            // The wider of the time (hh:mm:ss, 8) and the date (yyyy-mm-dd, 10), as the disk curve's builder sizes the label.
            var width = timeWidth.Invoke(null, new object[] { FenviDor.Hmi.Models.Components.Parts.DiskCurvePart.DiskCurveScaleModel.Load(saved) });

            Assert.Equal(10u, width);
        }
    }
}
