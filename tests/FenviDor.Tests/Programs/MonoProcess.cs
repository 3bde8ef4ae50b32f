using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;

namespace FenviDor.Tests.Programs
{
    /// <summary>Starts a standalone program under Mono in its own process, the way the README starts it.</summary>
    internal static class MonoProcess
    {
        public static readonly string RepoRoot = FindRoot(AppDomain.CurrentDomain.BaseDirectory);

        public static readonly string TestBin = AppDomain.CurrentDomain.BaseDirectory;

        private static readonly Lazy<string> RunFolder = new Lazy<string>(() =>
        {
            var path = Path.Combine(Path.GetTempPath(), "FenviDorProgramTests-" + Guid.NewGuid().ToString("N"));
            AppDomain.CurrentDomain.DomainUnload += (s, e) => Directory.Delete(path, true);
            return path;
        });

        /// <summary>A fresh folder under the temp folder, for one test; all go when the tests end.</summary>
        public static string NewFolder()
        {
            var path = Path.Combine(RunFolder.Value, Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        /// <summary>Copies the program's files (exe, config, native stand-ins) from the test output into a folder.</summary>
        public static string CopyProgram(string exeName, string folder, params string[] extraFiles)
        {
            Directory.CreateDirectory(folder);
            foreach (var name in new[] { exeName, exeName + ".config" }.Concat(extraFiles))
                File.Copy(Path.Combine(TestBin, name), Path.Combine(folder, name), true);
            return Path.Combine(folder, exeName);
        }

        public static int Run(string exe, string arguments, IDictionary<string, string> environment, out string output, string workingDirectory = null, int timeoutMs = 60000)
        {
            var info = new ProcessStartInfo("mono", "\"" + exe + "\" " + arguments)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
                WorkingDirectory = workingDirectory ?? Path.GetDirectoryName(exe),
            };
            foreach (var pair in environment)
                info.EnvironmentVariables[pair.Key] = pair.Value;
            using (var process = Process.Start(info))
            {
                var error = process.StandardError.ReadToEndAsync();
                output = process.StandardOutput.ReadToEnd();
                if (!process.WaitForExit(timeoutMs))
                {
                    process.Kill();
                    throw new TimeoutException(exe + " did not end");
                }
                output += error.Result;
                return process.ExitCode;
            }
        }

        private static string FindRoot(string dir)
        {
            while (dir != null && !File.Exists(Path.Combine(dir, "FenviDor.sln")))
                dir = Path.GetDirectoryName(dir.TrimEnd(Path.DirectorySeparatorChar));
            return dir;
        }
    }
}
