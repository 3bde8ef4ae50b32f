using System;
using System.IO;
using FenviDor.HMI.Window;
using FenviDor.Hmi.Window;
using FenviDor.Utility;
using Torvoto;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Xunit;

namespace FenviDor.Tests.Windows
{
    [Collection("IDE host")]
    public class WindowSettingsTests
    {
        // Renumbering a closed window (CreateWindowViewModel's Id shift) goes through the settings in the
        // window manager's list: the new number must reach the window's file, keeping the rest of it.
        [Fact]
        public void ChangedIdIsWrittenToTheWindowFile()
        {
            DependencyResolverStartup.Start();
            var path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".wcfg");
            try
            {
                var dto = new HMIWindowInfoDto { UniqueId = Guid.NewGuid(), Id = 3, Name = "Main", Type = HMIWindowTypeDto.Keyboard, Width = 800, Height = 480 };
                DataContractSerializerHelper.SaveDto(dto, path);

                var settings = new WindowSettingsFromFile(new FileName(path));
                Assert.Equal(WindowType.Keyboard, settings.Type);
                settings.ChangeId(4);

                var reread = new WindowSettingsFromFile(new FileName(path));
                Assert.Equal(4, reread.Id);
                Assert.Equal(dto.UniqueId, reread.UniqueId);
                Assert.Equal("Main", reread.Name);
                Assert.Equal(800, reread.Width);
            }
            finally
            {
                File.Delete(path);
            }
        }
    }
}
