using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace FenviDor.Tests.Programs
{
    public class PersonalSettingsResetTests : IDisposable
    {
        private static readonly Assembly Program = Assembly.Load("TorvotoPersonalSettingsReset");

        private readonly string install = MonoProcess.NewFolder();
        private readonly string company = "FenviDorTests" + Guid.NewGuid().ToString("N");

        private string MakeInstallAndSettings()
        {
            // FStudio.exe: any file with a version resource; its product major version names the settings folder.
            var exe = Path.Combine(install, "FStudio.exe");
            File.Copy(typeof(FactAttribute).Assembly.Location, exe);
            File.WriteAllText(exe + ".config",
                "<?xml version=\"1.0\"?><configuration><appSettings>" +
                $"<add key=\"CompanyName\" value=\"{company}\"/><add key=\"ProductName\" value=\"FStudio\"/>" +
                "</appSettings></configuration>");
            var settings = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), company,
                "FStudio" + FileVersionInfo.GetVersionInfo(exe).ProductMajorPart);
            Directory.CreateDirectory(Path.Combine(settings, "Layouts"));
            File.WriteAllText(Path.Combine(settings, "Layouts", "layout.xml"), "<layout/>");
            return settings;
        }

        private System.Collections.Generic.List<string> Run(DialogResult answer, params string[] args)
        {
            var cwd = Environment.CurrentDirectory;
            Environment.CurrentDirectory = install;
            try
            {
                return Dialogs.Answer(answer, () => ProgramRunner.Run(Program, args, out _, out _));
            }
            finally
            {
                Environment.CurrentDirectory = cwd;
            }
        }

        [Fact]
        public void ConfirmedResetDeletesTheSettingsFolder()
        {
            var settings = MakeInstallAndSettings();

            var captions = Run(DialogResult.OK, "en");

            Assert.False(Directory.Exists(settings));
            Assert.Equal(new[] { "Reset Personal Settings", "" }, captions);
        }

        [Fact]
        public void CancelKeepsTheSettingsFolder()
        {
            var settings = MakeInstallAndSettings();

            var captions = Run(DialogResult.Cancel, "zh");

            Assert.True(Directory.Exists(settings));
            Assert.Equal(new[] { "重置用户设置" }, captions);
        }

        public void Dispose()
        {
            var companyFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), company);
            if (Directory.Exists(companyFolder))
                Directory.Delete(companyFolder, true);
            Directory.Delete(install, true);
        }

        [Fact]
        public void WithoutTheDesignerInTheWorkingFolderTheResetFails()
        {
            var captions = Run(DialogResult.OK, "en");

            Assert.Equal(new[] { "Reset Personal Settings", "Reset failed" }, captions);
        }
    }
}
