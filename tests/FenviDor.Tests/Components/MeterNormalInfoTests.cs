using System;
using System.Reflection;
using FenviDor.Components.Parts.MeterPart;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Components.Parts.MeterPart;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// A meter's dial, range, bands and colours (018's MeterNormalInfo) as a screen loads them from its DTO and
    /// saves them back, with no project open.
    /// </summary>
    [Collection("IDE host")]
    public class MeterNormalInfoTests
    {
        [Fact]
        public void AMeterKeepsItsStoredAnglesOnLoadAndAChosenDialPresetReplacesThemOnSave()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());
            var dto = new MeterNormalInfoDto
            {
                DialSetting = DialTypeDto.LowerSemiCircle,
                StartingAngle = 10,
                EndAngle = 200,
                MinValue = ValuesTypeDto.Constant,
                MinConstantValue = -5,
                MaxValue = ValuesTypeDto.Constant,
                MaxConstantValue = 50,
                DisplayRangeOfScale = true,
                LowerValue = ValuesTypeDto.Constant,
                LowerConstantValue = 5,
                LowerVariablesValue = new AddressInfoDto { AddressType = AddressTypeDto.Word },
                UpperValue = ValuesTypeDto.Constant,
                UpperConstantValue = 40,
                UpperVariablesValue = new AddressInfoDto { AddressType = AddressTypeDto.Word },
                PartialWidth = 12,
                NormalZoneColor = "Green",
                LowerColor = "Blue",
                UpperColor = "Red",
            };

            var meter = MeterNormalInfo.FetchAsChild(dto);

            // The preset is read first and the stored angles after it, so a customised dial keeps its angles.
            Assert.Equal(DialType.LowerSemiCircle, meter.DialSetting);
            Assert.Equal(10, meter.StartingAngle);
            Assert.Equal(200, meter.EndAngle);
            var saved = new MeterNormalInfoDto();
            meter.Save(saved);
            Assert.Equal(DialTypeDto.LowerSemiCircle, saved.DialSetting);
            Assert.Equal(10, saved.StartingAngle);
            Assert.Equal(200, saved.EndAngle);
            Assert.Equal(-5, saved.MinConstantValue);
            Assert.Equal(50, saved.MaxConstantValue);
            Assert.True(saved.DisplayRangeOfScale);
            Assert.Equal(5, saved.LowerConstantValue);
            Assert.Equal(40, saved.UpperConstantValue);
            Assert.Equal(AddressTypeDto.Word, saved.UpperVariablesValue.AddressType);
            Assert.Equal(12, saved.PartialWidth);
            Assert.Equal("Blue", saved.LowerColor);
            Assert.Equal("Red", saved.UpperColor);

            // Choosing the upper half-circle preset writes its angles, and they are what is saved.
            meter.DialSetting = DialType.OnTheSemicircle;
            meter.Save(saved);
            Assert.Equal(DialTypeDto.OnTheSemicircle, saved.DialSetting);
            Assert.Equal(180, saved.StartingAngle);
            Assert.Equal(360, saved.EndAngle);
        }

        [Fact]
        public void AMeterStoredWithoutBandAddressesLoadsWithWordBandAddresses()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<IHmiProjectService>());

            var meter = MeterNormalInfo.FetchAsChild(new MeterNormalInfoDto { MaxConstantValue = 100 });

            var saved = new MeterNormalInfoDto();
            meter.Save(saved);
            Assert.Equal(AddressTypeDto.Word, saved.LowerVariablesValue.AddressType);
            Assert.Equal(AddressTypeDto.Word, saved.UpperVariablesValue.AddressType);
        }
    }
}
