using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using Xunit;

namespace FenviDor.Tests.Programs
{
    public class SetupEngineTests
    {
        [Fact]
        public void TheSetupsLastStepInstallsThePatchUpdateServiceAndItsUninstallCleansUp()
        {
            var root = MonoProcess.NewFolder();
            var install = Path.Combine(root, "Program Files", "FStudio");
            var bin = Path.Combine(install, "bin");
            var exe = MonoProcess.CopyProgram("ServiceInstallation.exe", bin, "libWin32.so");
            // The step starts ServiceInstallation.exe by shell execution: under Mono that finds an executable file on the PATH.
            Process.Start("chmod", "+x \"" + exe + "\"").WaitForExit();
            File.WriteAllText(Path.Combine(bin, "FSPatchUpdateD.exe"), "");
            Directory.CreateDirectory(Path.Combine(root, "Windows"));
            var environment = new Dictionary<string, string>
            {
                ["HOME"] = root,
                ["XDG_CONFIG_HOME"] = Path.Combine(root, "AppData"),
                ["SystemRoot"] = Path.Combine(root, "Windows"),
                ["WINDOWS_SERVICES_DIR"] = Path.Combine(root, "services"),
                ["PATH"] = bin + ":" + Path.Combine(MonoProcess.RepoRoot, "stubs", "WindowsCommands") + ":" + System.Environment.GetEnvironmentVariable("PATH"),
            };
            var engine = Path.Combine(MonoProcess.TestBin, "FenviDorSetupEngine.exe");
            var variables = " \"" + install + "\" ProductName=FStudio-Development \"ProductTitle=FStudio 2.0\" ProductCompanyName=Torvoto";
            var copy = Path.Combine(root, "AppData", "Torvoto", "FStudio-Development2", "ServiceInfo", "ServiceInstallation.exe");

            Assert.Equal(0, MonoProcess.Run(engine, "install" + variables, environment, out var output, root));

            Assert.Equal(new[] { "binPath=" + Path.Combine(bin, "FSPatchUpdateD.exe"), "state=RUNNING" }, File.ReadAllLines(Path.Combine(root, "services", "FSPatchUpdateD")));
            Assert.True(File.Exists(copy), output);

            // The install ran with Burn's full display (a double-clicked setup), the uninstall runs without one.
            Assert.Equal(0, MonoProcess.Run(engine, "/quiet uninstall" + variables, environment, out output, root));

            Assert.False(File.Exists(copy), output);
        }
    }
}
