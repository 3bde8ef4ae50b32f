using System;
using FenviDor.Hmi;
using FenviDor.Hmi.AddressLabel;
using FenviDor.Hmi.Components.Parts.MediaPlayerPart;
using FenviDor.Hmi.Models.Address;
using FenviDor.Hmi.Models.Components.Parts.MediaPlayerPart;
using FenviDor.Tests.Address;
using Torvoto.Infrastructure;
using Xunit;

namespace FenviDor.Tests.Components
{
    /// <summary>
    /// A media player placed new (its settings as 018's MediaPlayerInfo makes them: the status off and so no status
    /// address) opens on its settings page (017's MediaPlayerNormalInfo, loaded as 027's MediaPlayerViewModel loads
    /// it) with a status address to edit.
    /// </summary>
    [Collection("IDE host")]
    public class MediaPlayerNormalInfoTests
    {
        [Fact]
        public void ANewPlayerOpensOnItsSettingsWithAStatusAddress()
        {
            var panelId = Guid.NewGuid();
            var project = new AddressProject(panelId, null);
            var data = new MediaPlayerNormalData
            {
                BackgroundColor = "#FF80C5FF",
                PathAddress = AddressData.CreateWord(project.DeviceService, DataType.Number, true),
                ControlAddress = AddressData.CreateWord(project.DeviceService, DataType.Number, true)
            };

            var settings = new MediaPlayerNormalInfo(IoC.Resolver)
                .Load(data, project.DeviceService, Fake.Of<IAddressLabelService>(null));

            Assert.NotNull(settings.StatusAddress);
            Assert.Equal(panelId, settings.StatusAddress.Raw.DeviceId);
            Assert.Same(data.StatusAddress, settings.StatusAddress.Data);
        }
    }
}
