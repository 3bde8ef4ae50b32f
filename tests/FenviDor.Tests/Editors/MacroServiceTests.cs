using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FenviDor.Macro;
using FenviDor.Utility;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Unity;
using Xunit;

namespace FenviDor.Tests.Editors
{
    /// <summary>The project's macro service (003's MacroServiceImpl) over the macro library loaded from HMI\Macro.</summary>
    [Collection("IDE host")]
    public class MacroServiceTests : IDisposable
    {
        private readonly string _project = Path.Combine(Path.GetTempPath(), "fenvidor-macros-" + Guid.NewGuid().ToString("N"));

        public MacroServiceTests()
        {
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
        }

        public void Dispose()
        {
            Directory.Delete(_project, true);
        }

        [Fact]
        public void AMacroEditedAndSavedThroughTheServiceLoadsBackWithTheEdit()
        {
            // the library reads HMI\Macro under the project as MacroCollection names it
            string dir = Path.Combine(_project, "HMI\\Macro\\");
            Directory.CreateDirectory(dir);
            var id = Guid.NewGuid();
            DataContractSerializerHelper.SaveDto(new MacroInfoDto
            {
                UniqueId = id,
                Name = "Pump",
                SourceCode = "int Macro_main(void)\n{\n    return 0;\n}\n",
                AddressCollection = new List<MacroAddressInfoDto>(),
                Version = 1
            }, Path.Combine(dir, id + FenviDor.Hmi.Macro.Const.MacroFileExtension));

            var library = MacroLibInfo.Load(_project);
            var service = new MacroServiceImpl(library);
            Assert.True(service.Exists(id));
            Assert.False(service.Exists(Guid.NewGuid()));
            Assert.Equal("Pump", service.GetMacroName(id));
            Assert.Equal(string.Empty, service.GetMacroName(Guid.NewGuid()));

            const string edited = "int Macro_main(void)\n{\n    return 1;\n}\n";
            library.Macros.Single().SourceCode = edited;
            service.Save();

            var loaded = MacroLibInfo.Load(_project).Macros.Single();
            Assert.Equal(id, loaded.UniqueId);
            Assert.Equal(edited, loaded.SourceCode);
        }
    }
}
