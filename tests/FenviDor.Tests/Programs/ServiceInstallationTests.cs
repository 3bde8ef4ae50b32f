using System.Collections.Generic;
using System.IO;
using Xunit;

namespace FenviDor.Tests.Programs
{
    public class ServiceInstallationTests
    {
        private readonly string root = MonoProcess.NewFolder();

        private Dictionary<string, string> Environment() => new Dictionary<string, string>
        {
            ["HOME"] = root,
            ["XDG_CONFIG_HOME"] = Path.Combine(root, "AppData"),
            ["SystemRoot"] = Path.Combine(root, "Windows"),
            ["WINDOWS_SERVICES_DIR"] = Path.Combine(root, "services"),
            ["PATH"] = Path.Combine(MonoProcess.RepoRoot, "stubs", "WindowsCommands") + ":" + System.Environment.GetEnvironmentVariable("PATH"),
        };

        [Fact]
        public void InstallCreatesAndStartsTheServiceAndUninstallRemovesItWithTheInstallFolder()
        {
            var install = Path.Combine(root, "Program Files", "FStudio");
            var bin = Path.Combine(install, "bin");
            var exe = MonoProcess.CopyProgram("ServiceInstallation.exe", bin, "libWin32.so");
            File.WriteAllText(Path.Combine(bin, "FSPatchUpdateD.exe"), "");
            Directory.CreateDirectory(Path.Combine(root, "Windows"));
            var service = Path.Combine(root, "services", "FSPatchUpdateD");

            Assert.Equal(0, MonoProcess.Run(exe, "FSPatchUpdateD install \"" + install + "\"", Environment(), out var output));

            Assert.Equal(new[] { "binPath=" + Path.Combine(bin, "FSPatchUpdateD.exe"), "state=RUNNING" }, File.ReadAllLines(service));
            var serviceInfo = Path.Combine(root, "AppData", "Torvoto", "FStudio-Development2");
            Assert.Equal(install, File.ReadAllText(Path.Combine(serviceInfo, "ServiceInfo", "InstallFolder.txt")));
            Assert.Equal(Path.Combine(root, "AppData") + "\r\n", File.ReadAllText(Path.Combine(root, "Windows", "PathRoaming.txt")));

            Assert.Equal(0, MonoProcess.Run(exe, "FSPatchUpdateD Uninstall \"" + install + "\"", Environment(), out output, root));

            Assert.False(File.Exists(service), output);
            Assert.False(Directory.Exists(install));
            Assert.Contains("DeleteService SUCCESS", File.ReadAllText(Path.Combine(serviceInfo, "logPub.txt")));
        }

        [Fact]
        public void WithOneArgumentOnlyThePathFileIsWritten()
        {
            var exe = MonoProcess.CopyProgram("ServiceInstallation.exe", Path.Combine(root, "bin"), "libWin32.so");
            Directory.CreateDirectory(Path.Combine(root, "Windows"));

            Assert.Equal(0, MonoProcess.Run(exe, "install", Environment(), out _));

            Assert.True(File.Exists(Path.Combine(root, "Windows", "PathRoaming.txt")));
            Assert.False(Directory.Exists(Path.Combine(root, "services")));
        }
    }
}
