using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using FenviDor.Update.AddIn.Update;
using FenviDor.Workbench;
using Torvoto.Infrastructure;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using wyDay.Controls;
using Xunit;

namespace FenviDor.Tests.Update
{
    /// <summary>
    /// Check for update (061 CheckForUpdateCommand, which the menu item runs as a new command each click): a check
    /// that fails tells the user once, however often the menu was used before.
    /// </summary>
    [Collection("IDE host")]
    public class UpdateCheckTests
    {
        [Fact]
        public void EachFailedCheckShowsOneMessage()
        {
            // The update description the setting names (the test's App.config) is absent, so each check fails.
            File.Delete(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "update-description.txt"));
            var messages = new List<string>();
            var backend = new AutomaticUpdaterBackend { GUID = "P-C" };
            var container = new UnityContainer();
            container.RegisterInstance(Fake.Of<IMessageService>((name, args) => { if (name == "ShowMessage") messages.Add((string)args[0]); return null; }));
            container.RegisterInstance(Fake.Of<IMessageLoop>((name, args) =>
            {
                if (name != "InvokeAsync")
                    return null;
                ((Action)args[0])();
                return Task.FromResult(0);
            }));
            // as the add-in's AutoUpdateService checks
            container.RegisterInstance(Fake.Of<IAutoUpdateService>((name, args) =>
            {
                if (name == "ForceCheckForUpdate")
                    backend.ForceCheckForUpdate(true);
                return name == "get_AuBackend" ? backend : null;
            }));
            container.RegisterInstance<ILoggingService>(new TraceLoggingService());
            container.RegisterInstance<IStringParser>(new ResourceStringParser());
            IoC.Initialize(new UnityDependencyResolver(container));

            new CheckForUpdateCommand().Run();
            new CheckForUpdateCommand().Run();

            Assert.Equal(2, messages.Count);
        }
    }
}
