using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ErrorReporting;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Models.Macro;
using FenviDor.Locating;
using FenviDor.Macro;
using PathUtilities;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// The build's macro check (008's MacroService.Check, as the main pass calls it with the project's macro folder):
    /// each macro is compiled with the machine's C compiler into the folder that the simulator's settings name
    /// (PathProvider.MacroDirectory) and the package copies.
    /// </summary>
    [Collection("IDE host")]
    public class MacroFolderTests : IDisposable
    {
        private readonly string _project = Path.Combine(Path.GetTempPath(), "fenvidor-build-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_project))
            {
                Directory.Delete(_project, true);
            }
        }

        [Fact]
        public void TheMainPassCompilesEachMacroIntoTheFolderTheSimulatorReads()
        {
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance(Fake.Of<FenviDor.Workbench.IMessageLoop>((name, args) => name == "get_Thread" ? Thread.CurrentThread : null));
            var macro = new MacroModel
            {
                UniqueId = Guid.NewGuid(), Name = "Pump", MacroType = MacroType.CommonMacro,
                AddressCollection = new List<MacroAddressModel>(), SourceCode = "int i = 0;\ni++;\n"
            };
            var service = new MacroServices.MacroService();
            service.Initialize(new[] { macro }, new MacroPasswordInfoDto(), new MacroPasswordInfoDto());
            var rules = new RuleContext(Fake.Of<IStringParser>((name, args) => args[0]), Fake.Of<FenviDor.Workbench.IErrorPad>());
            string folder = (string)PathProvider.MacroDirectory(_project);
            rules.OutputDir = folder;

            service.Check(rules, new Location()).Wait();
            Assert.False(rules.HasErrors);
            Assert.True(File.Exists(Path.Combine(folder, (string)MacroCompiler.GetWin32BinaryFileName(macro.UniqueId))));
        }
    }
}
