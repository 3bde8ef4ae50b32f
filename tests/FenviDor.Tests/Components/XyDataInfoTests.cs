using System;
using System.Linq;
using System.Reflection;
using FenviDor.Components.Parts.XYChartPart;
using FenviDor.Hmi;
using FenviDor.Hmi.Project;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// The data-point count of an XY chart (018's XyDataInfo): a constant count must be a whole number from 1 to
    /// 4096; an address count is not checked by that rule. An axis scale (ScaleSettingInfo) loaded without its ends gets a
    /// new scale's ends.
    /// </summary>
    [Collection("IDE host")]
    public class XyDataInfoTests
    {
        [Fact]
        public void AConstantPointCountOutsideOneTo4096IsAnErrorAndAnAddressCountIsNot()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            // The rule's message is the resource text formatted with the range.
            container.RegisterInstance<IStringParser>(new RangeText());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var data = XyDataInfo.CreateAsChild();

            data.Constant = "10";
            Assert.DoesNotContain(data.BrokenRulesCollection, r => r.Property == nameof(XyDataInfo.Constant));

            foreach (var bad in new[] { "0", "4097", "-5", "1.5", "" })
            {
                data.Constant = bad;
                Assert.Contains(data.BrokenRulesCollection, r => r.Property == nameof(XyDataInfo.Constant));
            }

            data.Constant = "4096";
            Assert.DoesNotContain(data.BrokenRulesCollection, r => r.Property == nameof(XyDataInfo.Constant));

            // Switching to an address count reruns the rule, which then lets any text pass.
            data.Constant = "0";
            data.Type = NumberType.Variable;
            Assert.DoesNotContain(data.BrokenRulesCollection, r => r.Property == nameof(XyDataInfo.Constant));
        }

        [Fact]
        public void TheErrorOfAConstantPointCountNamesTheRange()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IStringParser>(new RangeText());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var data = XyDataInfo.CreateAsChild();

            data.Constant = "5000";
            var broken = data.BrokenRulesCollection.Single(r => r.Property == nameof(XyDataInfo.Constant));
            Assert.Equal("from 1 to 4096", broken.Description);
        }

        [Fact]
        public void AnAxisScaleLoadedWithoutItsEndsTakesAChangeOfItsMarks()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var scale = ScaleSettingInfo.FetchAsChild(new ScaleSettingInfoDto { UseSetting = true, ValueSettingMode = ValueSettingModeDto.Current });

            scale.UseMark = true;

            Assert.Equal(0, scale.CurrentMinimum.Constant);
            Assert.Equal(100, scale.CurrentMaximum.Constant);
            Assert.True(scale.IsValid);
        }

        private class RangeText : IStringParser
        {
            public string Parse(string text) => text == "${res:InvalidRangeValue}" ? "from {0} to {1}" : text;
        }
    }
}
