using System.Linq;
using FenviDor.Components.Graphicses;
using FenviDor.Hmi.Project;
using FenviDor.Models.HMI;
using FenviDor.Tests.LibInfos;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Shapes
{
    /// <summary>
    /// The lamp of a closed shape (018's LampForClosedGraphInfo, held by polygons, rectangles, ellipses, sectors and
    /// static texts) as a screen loads it from its record and saves it back. The shape infos themselves bind their
    /// designer shapes' WPF properties while they load, which Mono can't, so the lamp is loaded on its own.
    /// </summary>
    [Collection("IDE host")]
    public class ClosedShapeLampTests
    {
        private static LampForClosedGraphInfo Load(int version, params LampAddressValueColorItemInfoDto[] colours)
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<IHmiProjectService>(new FormulaLibraryTests.NoProject());
            return LampForClosedGraphInfo.FetchAsChild(new LampForClosedGraphInfoDto
            {
                Version = version,
                UseAsLamp = true,
                ControlAddress = AddressInfoDto.GetBitAddress(),
                IsChangeColor = true,
                Color = "Red",
                IsFlicker = true,
                Frequency = 3,
                UseWordAsLamp = true,
                ControlWordAddress = AddressInfoDto.GetWordAddress(),
                LampWordAddressList = colours.ToList(),
            });
        }

        [Fact]
        public void ALampIsLoadedFromItsRecordAndSavedBackWithItsValueColoursInOrder()
        {
            var lamp = Load(2,
                new LampAddressValueColorItemInfoDto { AddressValue = "1", ValueColor = "Lime" },
                new LampAddressValueColorItemInfoDto { AddressValue = "", ValueColor = "Yellow" });

            Assert.Equal("0", lamp.AddressValueColors[1].AddressValue);

            var saved = new LampForClosedGraphInfoDto();
            lamp.Save(saved);

            Assert.True(saved.UseAsLamp && saved.UseWordAsLamp && saved.IsChangeColor && saved.IsFlicker);
            Assert.Equal("Red", saved.Color);
            Assert.Equal(3, saved.Frequency);
            Assert.Equal(2, saved.Version);
            Assert.NotNull(saved.ControlAddress);
            Assert.NotNull(saved.ControlWordAddress);
            Assert.Equal(new[] { "1:Lime", "0:Yellow" }, saved.LampWordAddressList.Select(c => c.AddressValue + ":" + c.ValueColor));
        }

        [Fact]
        public void ALampStoredBeforeWordLampsLoadsWithoutWordColoursAndSavesAsTheCurrentVersion()
        {
            var lamp = Load(0, new LampAddressValueColorItemInfoDto { AddressValue = "4", ValueColor = "Lime" });

            var saved = new LampForClosedGraphInfoDto();
            lamp.Save(saved);

            Assert.False(saved.UseWordAsLamp);
            Assert.Empty(saved.LampWordAddressList);
            Assert.True(saved.UseAsLamp);
            Assert.Equal(2, saved.Version);
        }
    }
}
