using System;
using System.IO;
using FenviDor.PatchUpdate;
using Xunit;

namespace FenviDor.Tests.Update
{
    /// <summary>
    /// 007's firmware helper copies an unpacked patch over the install folder, subfolders included; the update
    /// reports a failed replace when it returns false.
    /// </summary>
    public class PatchReplaceTests : IDisposable
    {
        private readonly string _root = Path.Combine(Path.GetTempPath(), "patch-replace-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            Directory.Delete(_root, true);
        }

        [Fact]
        public void ASubfolderThatCannotBeCopiedFailsTheReplace()
        {
            var patch = Path.Combine(_root, "patch");
            var install = Path.Combine(_root, "install");
            Directory.CreateDirectory(Path.Combine(patch, "bin"));
            File.WriteAllText(Path.Combine(patch, "readme.txt"), "new");
            File.WriteAllText(Path.Combine(patch, "bin", "app.dll"), "new");
            Directory.CreateDirectory(install);
            // A file stands where the patch's bin folder has to go.
            File.WriteAllText(Path.Combine(install, "bin"), "old");

            var replaced = FirmwareHelper.ReplacePatchFile(patch, install);

            Assert.False(replaced);
            Assert.Equal("new", File.ReadAllText(Path.Combine(install, "readme.txt")));
        }
    }
}
