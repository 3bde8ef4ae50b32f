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
    /// <summary>Macros compiled by MacroCompiler (042) with the machine's C compiler: errors come back with the macro's own line.</summary>
    [Collection("IDE host")]
    public class MacroCompilerTests : IDisposable
    {
        private readonly string _output = Path.Combine(Path.GetTempPath(), "fenvidor-macro-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_output))
            {
                Directory.Delete(_output, true);
            }
        }

        public MacroCompilerTests()
        {
            DependencyResolverStartup.Start().RegisterInstance<IEventAggregator>(new EventAggregator());
        }

        // A macro as the project keeps it: its file in HMI\Macro, fetched as MacroCollection does.
        private MacroInfo Macro(string name, string source)
        {
            Directory.CreateDirectory(_output);
            string file = Path.Combine(_output, name + FenviDor.Hmi.Macro.Const.MacroFileExtension);
            DataContractSerializerHelper.SaveDto(new MacroInfoDto
            {
                UniqueId = Guid.NewGuid(),
                Name = name,
                SourceCode = source,
                AddressCollection = new List<MacroAddressInfoDto>(),
                Version = 1
            }, file);
            return MacroInfo.FetchAsChild(file);
        }

        [Fact]
        public void TheFaultyMacroReportsItsLineAndTheCorrectOneBuilds()
        {
            var compiler = new MacroCompiler(null, _output);
            MacroInfo good = Macro("Good", "int Macro_main(void)\n{\n    int i = 0;\n    return i + 1;\n}\n");
            MacroInfo bad = Macro("Bad", "int Macro_main(void)\n{\n    int i = 0\n    return i + 1;\n}\n");

            var goodMessages = new List<MacroCompiler.CompilerMessage>();
            string binary, map;
            Assert.True(compiler.Build(good, goodMessages.Add, out binary, out map));
            Assert.True(File.Exists(binary));
            Assert.DoesNotContain(goodMessages, m => m.Severity == MacroCompiler.CompilerMessageSeverity.Error);
            Assert.True(compiler.CheckBinaryUpToDate(good));

            var badMessages = new List<MacroCompiler.CompilerMessage>();
            Assert.False(compiler.Build(bad, badMessages.Add, out binary, out map));
            Assert.Null(binary);
            MacroCompiler.CompilerMessage error = badMessages.First(m => m.Severity == MacroCompiler.CompilerMessageSeverity.Error);
            Assert.True(error.IsSourceFile);
            Assert.Equal("Bad", error.MacroName);
            // the missing ';' after line 3 is reported on line 3 or 4 (by compiler version) of the macro's own text, not of the translated file
            Assert.InRange(error.LineNumber, 3, 4);
            Assert.False(compiler.CheckBinaryUpToDate(bad));
        }
    }
}
