using System;
using System.IO;
using System.Runtime.Serialization;
using FenviDor.Hmi;
using FenviDor.Hmi.Macro;
using FenviDor.Hmi.Project;
using FenviDor.Macro;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Editors
{
    /// <summary>Password-protected macros (042 MacroEncrypt): the source is stored encrypted and only its password opens it.</summary>
    [Collection("IDE host")]
    public class MacroPasswordTests
    {
        private const string Source = "void Macro_main(IN *p)\n{\n    int i = 0;\n    i++;\n}\n";

        [Fact]
        public void AnEncryptedMacroOpensWithItsPasswordOnly()
        {
            string stored = MacroEncrypt.Encrypt(Source, "secret1");

            Assert.NotEqual(Source, stored);
            Assert.Equal(Source, MacroEncrypt.Decrypt(stored, "secret1"));

            string opened = null;
            Exception failure = Record.Exception(() => opened = MacroEncrypt.Decrypt(stored, "secret2"));
            Assert.True(failure != null || opened != Source);
        }

        [Fact]
        public void AnEmptyPasswordFileOpensAsNoPassword()
        {
            var folder = new global::Torvoto.DirectoryName(Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()));
            var information = Fake.Of<IHmiProjectInformation>((name, args) => name == "get_ProjectDirectory" ? folder : null);
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_ProjectInformation" ? information : null);
            DependencyResolverStartup.Start().RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
            var file = (string)HmiPathManager.Macro.GetMacroProtectingFileName(folder);
            Directory.CreateDirectory(Path.GetDirectoryName(Path.GetFullPath(file)));
            using (var stream = File.Create(file))
                new DataContractSerializer(typeof(MacroPasswordInfoDto)).WriteObject(stream, null);

            var service = new MacroPasswordConfigService();

            Assert.False(service.IsUse(MacroType.CommonMacro));
            Assert.Equal(string.Empty, service.Password(MacroType.CommonMacro));
        }
    }
}
