using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using FenviDor.Hmi.Address;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Models.Macro;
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
            MacroInfo good = Macro("Good", "int i = 0;\nint j = 1;\nint k = i + j;\n");
            MacroInfo bad = Macro("Bad", "int i = 0;\nint j = 1\nint k = i + j;\n");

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
            // the missing ';' after line 2 is reported on line 2 or 3 (by compiler version) of the macro's own text, not of the translated file
            Assert.InRange(error.LineNumber, 2, 3);
            Assert.False(compiler.CheckBinaryUpToDate(bad));
        }

        [Fact]
        public void ANewMacroOfTheTemplateBuildsTheEntryTheRuntimeCallsAndSoDoesItsExample()
        {
            // the template that MacroViewModel.CreateMacro gives a new macro, then the template with its example written out
            string template = File.ReadAllText(MacroCompiler.TemplateMacroFilePath);
            string example = template.Split('\n').Single(l => l.Contains("@result@")).Trim();
            var compiler = new MacroCompiler(null, _output);
            foreach (string source in new[] { template, template + example + "\n" })
            {
                var macro = new MacroModel
                {
                    UniqueId = Guid.NewGuid(), Name = "New", MacroType = MacroType.CommonMacro, SourceCode = source,
                    AddressCollection = new[] { "result", "left", "right" }.Select(n => new MacroAddressModel { Name = n, AddressType = AddressType.Word }).ToList()
                };
                var messages = new List<MacroCompiler.CompilerMessage>();
                string binary, map;
                Assert.True(compiler.Build(macro, messages.Add, out binary, out map), string.Join("\n", messages.Select(m => m.Content)));
                var nm = Process.Start(new ProcessStartInfo("nm", "-D \"" + binary + "\"") { UseShellExecute = false, RedirectStandardOutput = true });
                Assert.Matches(" T Macro_main\\b", nm.StandardOutput.ReadToEnd());
            }
        }
    }
}
