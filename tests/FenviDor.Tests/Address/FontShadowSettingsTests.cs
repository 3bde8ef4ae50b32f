using FenviDor.Font;
using FenviDor.Hmi.Font.Advanced;
using FenviDor.Hmi.Font.Shadow;
using FenviDor.Hmi.Models.Font;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Address
{
    /// <summary>
    /// A font's advanced settings loaded with a shadow: turning the shadow off clears it from the model
    /// and its data (what is saved), turning it on again brings the same shadow back.
    /// </summary>
    public class FontShadowSettingsTests
    {
        [Fact]
        public void TheShadowTurnedOffAndOnAgainComesBackAsItWas()
        {
            var container = new UnityContainer();
            var resolver = new UnityDependencyResolver(container);
            container.RegisterInstance<global::Torvoto.Services.IEventAggregator>(new global::Torvoto.Services.EventAggregator());
            IoC.Initialize(resolver);
            var data = new NewFontAdvancedSettingsData(new NewFontAdvancedSettingsDto
            {
                UseShadow = true,
                Shadow = new NewFontShadowSettingsDto { ShadowColor = "Red", ShadowOffsetX = 2, ShadowOffsetY = 3 },
            });
            var settings = new NewFontAdvancedSettingsInfo(resolver).Load(data);
            Assert.Equal("Red", settings.Shadow.ShadowColor);
            Assert.Equal(3, settings.Shadow.ShadowOffsetY);

            settings.UseShadow = false;
            Assert.Null(settings.Shadow);
            Assert.Null(data.Shadow);

            settings.UseShadow = true;
            Assert.Equal("Red", settings.Shadow.ShadowColor);
            Assert.Equal(2, settings.Shadow.ShadowOffsetX);
            Assert.Equal("Red", data.SaveTo().Shadow.ShadowColor);
        }
    }
}
