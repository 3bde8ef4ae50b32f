using System;
using FenviDor.Macro;
using Xunit;

namespace FenviDor.Tests.Editors
{
    /// <summary>Password-protected macros (042 MacroEncrypt): the source is stored encrypted and only its password opens it.</summary>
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
    }
}
