using System;
using FenviDor.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.ControlSettingsNew;
using FenviDor.Hmi.Device;
using FenviDor.Hmi.Models.Components.Parts.ControlSettingsNew;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// 017's control settings of a part, loaded from its stored form as the part's settings page does.
    /// </summary>
    [Collection("IDE host")]
    public class ControlSettingsInfoTests
    {
        [Fact]
        public void TurningTheKeyboardOnKeepsTheStoredKey()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            var dto = ControlSettingsDto.Default();
            dto.UseKeyboard = false;
            dto.KeyId = 7;
            var data = new ControlSettingsData(dto);
            var settings = container.Resolve<ControlSettingsInfo>()
                .Load(data, Fake.Of<IDeviceService>(), Fake.Of<IAddressLabelService>());

            settings.UseKeyboard = true;

            Assert.Equal(7, settings.KeyId);
        }
    }
}
