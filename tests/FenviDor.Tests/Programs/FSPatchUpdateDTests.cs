using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using Xunit;

namespace FenviDor.Tests.Programs
{
    public class FSPatchUpdateDTests : IDisposable
    {
        private readonly string root = MonoProcess.NewFolder();
        private readonly List<Process> processes = new List<Process>();

        /// <summary>The services of both editions (066's FSPatchUpdateD; 065's FSPatchUpdate, on 066's helpers).</summary>
        [Theory]
        [InlineData("FSPatchUpdateD.exe", "FStudio-Development2")]
        [InlineData("FSPatchUpdate.exe", "FStudio2")]
        public void TheServiceAppliesTheNewestPatchOfItsVersionAndRollsItBack(string program, string roaming)
        {
            var bin = Path.Combine(root, "FStudio", "bin");
            var exe = MonoProcess.CopyProgram(program, bin, "FSPatchUpdateD.exe", "Newtonsoft.Json.dll", "ICSharpCode.SharpZipLib.dll",
                "System.Buffers.dll", "System.Memory.dll", "System.Numerics.Vectors.dll", "System.Runtime.CompilerServices.Unsafe.dll");
            var app = Path.Combine(bin, "App.dll");
            File.WriteAllText(app, "installed");
            // The installed 2.8.1.0, as the installer records it in the registry.
            foreach (var product in new[] { "fstudio", "fstudio-development" })
            {
                var key = Path.Combine(root, "registry", "LocalMachine", "software", "wow6432node", "torvoto", product, "2.8");
                Directory.CreateDirectory(key);
                File.WriteAllText(Path.Combine(key, "values.xml"), "<values><value name=\"InstallVersion\" type=\"string\">2.8.1.0</value></values>");
            }
            var product2 = Path.Combine(root, "AppData", "Torvoto", roaming);
            Directory.CreateDirectory(product2);
            Directory.CreateDirectory(Path.Combine(root, "Windows"));
            File.WriteAllText(Path.Combine(root, "Windows", "PathRoaming.txt"), Path.Combine(root, "AppData") + "\r\n");
            // The server offers patches of the installed build and of another one; 2.8.1.12 is the newest of 2.8.1.
            var patches = Path.Combine(root, "patches");
            Directory.CreateDirectory(patches);
            foreach (var version in new[] { "2.8.1.5", "2.8.1.12", "2.8.2.1" })
                MakePatch(Path.Combine(patches, version + ".patch"), version, "bin/App.dll", "patched to " + version);

            var port = FreePort();
            Start(Path.Combine(MonoProcess.TestBin, "PatchUpdateServer.exe"), port + " \"" + patches + "\"", "listening");
            var config = File.ReadAllText(exe + ".config").Replace("localhost:8086", "localhost:" + port).Replace("\"900000\"", "\"1000\"");
            File.WriteAllText(exe + ".config", config);
            var service = new ProcessStartInfo("mono-service", $"--debug \"-d:{bin}\" \"-l:{Path.Combine(root, "service.lock")}\" {program}") { UseShellExecute = false };
            service.EnvironmentVariables["SystemRoot"] = Path.Combine(root, "Windows");
            service.EnvironmentVariables["MONO_REGISTRY_PATH"] = Path.Combine(root, "registry");
            processes.Add(Process.Start(service));

            Assert.True(WaitFor(() => File.ReadAllText(app) == "patched to 2.8.1.12"), Log(product2));
            Assert.Contains("<NowPatchVersion>2.8.1.12</NowPatchVersion>", File.ReadAllText(Path.Combine(product2, "PatchBackup", "RecordPatchVersion.xml")));

            // The designer asks for the roll back through FSUpdateBackupInfo.txt.
            File.WriteAllText(Path.Combine(product2, "FSUpdateBackupInfo.txt"), "true");

            Assert.True(WaitFor(() => File.ReadAllText(app) == "installed"), Log(product2));
            Assert.True(WaitFor(() => File.ReadAllText(Path.Combine(product2, "FSUpdateBackupInfo.txt")) == "false"));
        }

        /// <summary>066's unpacking of a downloaded patch: zip tools that add only files leave out the folder entries.</summary>
        [Fact]
        public void APatchWhoseSubfolderHasNoEntryOfItsOwnIsUnpackedIntoIt()
        {
            var patch = Path.Combine(root, "2.8.1.12.patch");
            var bytes = Encoding.UTF8.GetBytes("patched");
            using (var zip = new ZipOutputStream(File.Create(patch)))
            {
                zip.PutNextEntry(new ZipEntry("bin/App.dll"));
                zip.Write(bytes, 0, bytes.Length);
            }

            FSPatchUpdateD.FSPatchUpdateDService.UnZip(patch, Path.Combine(root, "unpacked"));

            Assert.Equal("patched", File.ReadAllText(Path.Combine(root, "unpacked", "bin", "App.dll")));
        }

        private static void MakePatch(string path, string version, string file, string content)
        {
            var bytes = Encoding.UTF8.GetBytes(content);
            string md5;
            using (var hash = MD5.Create())
                md5 = BitConverter.ToString(hash.ComputeHash(bytes)).Replace("-", "");
            var data = Encoding.UTF8.GetBytes("<?xml version=\"1.0\"?><PatchData><PatchVersion>" + version + "</PatchVersion><FSMinVersion>2.8.1.0</FSMinVersion>" +
                $"<FileDetail><BaseModelInfo><File>{file}</File><MD5>{md5}</MD5><Oper>UPDATE</Oper></BaseModelInfo></FileDetail></PatchData>");
            using (var zip = new ZipOutputStream(File.Create(path)))
            {
                // Folders come as entries of their own, before their files, as zip tools write them.
                zip.PutNextEntry(new ZipEntry(Path.GetDirectoryName(file) + "/"));
                foreach (var entry in new[] { Tuple.Create("PatchData.dat", data), Tuple.Create(file, bytes) })
                {
                    zip.PutNextEntry(new ZipEntry(entry.Item1));
                    zip.Write(entry.Item2, 0, entry.Item2.Length);
                }
            }
        }

        private void Start(string exe, string arguments, string readyLine)
        {
            var process = Process.Start(new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments) { UseShellExecute = false, RedirectStandardOutput = true });
            processes.Add(process);
            Assert.Contains(readyLine, process.StandardOutput.ReadLine());
            process.StandardOutput.BaseStream.CopyToAsync(Stream.Null);
        }

        private static int FreePort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        private static bool WaitFor(Func<bool> condition)
        {
            for (var i = 0; i < 300; i++, Thread.Sleep(100))
            {
                try
                {
                    if (condition())
                        return true;
                }
                catch (IOException)
                {
                    // the service is writing the file
                }
            }
            return false;
        }

        private static string Log(string product2)
        {
            var log = Path.Combine(product2, "logService.txt");
            return File.Exists(log) ? File.ReadAllText(log) : "no log";
        }

        public void Dispose()
        {
            foreach (var process in processes)
            {
                if (!process.HasExited)
                    process.Kill();
                process.Dispose();
            }
        }
    }
}
