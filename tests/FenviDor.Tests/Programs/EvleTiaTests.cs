using System.Diagnostics;
using System.IO;
using System.Threading;
using Xunit;

namespace FenviDor.Tests.Programs
{
    public class EvleTiaTests
    {
        private static readonly string Exe = Path.Combine(MonoProcess.TestBin, "EvleTia.exe");
        private readonly string localAppData = MonoProcess.NewFolder();

        private string UpFile => Path.Combine(localAppData, "Torvoto", "VpnTools", "up.txt");

        private string ReadUpFile()
        {
            try
            {
                return File.ReadAllText(UpFile);
            }
            catch (IOException)
            {
                return null;
            }
        }

        [Fact]
        public void OnConnectItReplacesUpTxt()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(UpFile));
            File.WriteAllText(UpFile, "from an earlier connection");
            var info = new ProcessStartInfo("mono", $"\"{Exe}\" appid secret account password") { UseShellExecute = false, RedirectStandardOutput = true };
            info.EnvironmentVariables["XDG_DATA_HOME"] = localAppData;

            using (var process = Process.Start(info))
            {
                try
                {
                    Assert.EndsWith("Welcome to use tools.", process.StandardOutput.ReadLine()); // after Console.Clear's codes
                    Assert.Equal("Network has connected.", process.StandardOutput.ReadLine());
                    // the program deletes the old file before it writes the new one
                    for (var i = 0; i < 50 && ReadUpFile() != "Connect"; i++)
                        Thread.Sleep(100);
                    Assert.Equal("Connect", ReadUpFile());
                    Assert.False(process.HasExited);
                }
                finally
                {
                    process.Kill();
                }
            }
        }

        [Fact]
        public void WithoutAllFourArgumentsItStopsBeforeLoggingIn()
        {
            var code = MonoProcess.Run(Exe, "appid secret account", new System.Collections.Generic.Dictionary<string, string> { ["XDG_DATA_HOME"] = localAppData }, out var output);

            Assert.NotEqual(0, code);
            Assert.Contains("IndexOutOfRangeException", output);
            Assert.DoesNotContain("Welcome", output);
            Assert.False(File.Exists(UpFile));
        }
    }
}
