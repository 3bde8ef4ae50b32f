using System;
using System.IO;
using System.Linq;
using System.Text;
using FenviDor.Tests.Programs;
using ProjectPackaging;
using Torvoto;
using Torvoto.Services;
using Xunit;

namespace FenviDor.Tests.Operations
{
    /// <summary>
    /// Packing the project's source before a download or decompile: the packer from the program folder gets the
    /// project's settings, windows, globals and project file with the decompile password, and the archive it leaves
    /// is the only proof of success (the packer's stand-in records what it was asked and writes the archive, a tar).
    /// </summary>
    public class ProjectPackagerTests
    {
        [Fact]
        public void ZipProjectHandsThePackerTheSourceFoldersAndKeepsTheArchiveItWrote()
        {
            var project = MonoProcess.NewFolder();
            foreach (var folder in new[] { "Settings", "HMI", "Global" })
                Directory.CreateDirectory(Path.Combine(project, folder));
            File.WriteAllText(Path.Combine(project, "Demo.fsprj"), "");
            var log = Path.Combine(MonoProcess.NewFolder(), "device-tools.log");
            Environment.SetEnvironmentVariable("DEVICE_TOOLS_LOG", log);
            Asynchronous.Error error;
            try
            {
                error = ProjectPackager.ZipProject(new DirectoryName(project), "pa\"ss\\", new FileSystem(), new ResourceStringParser());
            }
            finally
            {
                Environment.SetEnvironmentVariable("DEVICE_TOOLS_LOG", null);
            }

            var p = project + "\\";
            Assert.Equal(new[] { "fspack a " + p + "bin\\upload\\uncompiler " + p + "Settings " + p + "HMI " + p + "Global " + p + "*.fsprj -ppa\"ss\\" },
                File.ReadAllLines(log));
            Assert.Null(error);
            var upload = Path.Combine(project, "bin", "upload");
            Assert.Equal(new[] { "uncompiler" }, Directory.GetFiles(upload).Select(Path.GetFileName));
        }

        [Fact]
        public void PackageFindsThePackTarThePackerWroteAndCopiesItToTheChosenFile()
        {
            var project = MonoProcess.NewFolder();
            Directory.CreateDirectory(Path.Combine(project, "V1", "bin"));
            File.WriteAllText(Path.Combine(project, "V1", "bin", "fshmi.bin"), "image");
            var target = Path.Combine(MonoProcess.NewFolder(), "Demo.fpg");

            ProjectPacking.ProjectPacker.PackDirectoryTreeIncremental(new DirectoryName(project), new FileName(target), new FileSystem(), new ResourceStringParser(), "V1");

            Assert.False(File.Exists(Path.Combine(project, "pack.tar")));
            Assert.True(File.Exists(target));
        }
    }
}
