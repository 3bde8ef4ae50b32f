using System;
using System.IO;
using System.Resources;
using System.Linq;
using FenviDor.Hmi.AutoRecover;
using ICSharpCode.Core;
using Torvoto.Core;
using Xunit;

namespace FenviDor.Tests.Host
{
    // PropertyService and ResourceService are the host's global state: these tests run one at a time.
    [Collection("IDE host")]
    public class HostServicesTests
    {
        [Fact]
        public void ServiceInvokeFailureMessageIsTheRegisteredLocalizedText()
        {
            var dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"))).FullName;
            using (var writer = new ResourceWriter(Path.Combine(dir, "AddInStrings.resources")))
                writer.AddResource("Torvoto.Core.AppService.ServiceInvokeFail", "Service {0} failed.");
            ResourceService.RegisterNeutralStrings(ResourceManager.CreateFileBasedResourceManager("AddInStrings", dir, null));

            var ex = new ServiceInvokeException("OpenWindow", new object[0], new InvalidOperationException());

            Assert.Equal("Service OpenWindow failed.", ex.Message);
        }

        [Fact]
        public void AutoRecoverOptionsAreSavedAndReadBack()
        {
            var dir = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            PropertyService.InitializeService(dir, "HostTestProperties");
            var options = new AutoRecoverOptions { UseAutoRecover = false, Interval = 7 };
            PropertyService.Save();

            PropertyService.InitializeService(dir, "HostTestProperties");
            var reloaded = new AutoRecoverOptions();

            Assert.False(reloaded.UseAutoRecover);
            Assert.Equal(7, reloaded.Interval);
            Assert.Equal(30, reloaded.MaxStep);
        }
    }
}
