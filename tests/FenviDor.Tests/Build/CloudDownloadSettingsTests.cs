using System;
using System.IO;
using FenviDor.Build.Views.CloudDownLoad;
using FenviDor.Hmi.Project;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Unity;
using Xunit;

namespace FenviDor.Tests.Build
{
    /// <summary>
    /// The cloud download's settings (008 DownloadProjectSettingsInfo) are saved in the folder of the project
    /// open when they are saved, also after another project was opened in the same session.
    /// </summary>
    [Collection("IDE host")]
    public class CloudDownloadSettingsTests
    {
        [Fact]
        public void SettingsSavedAfterOpeningASecondProjectGoToThatProjectsFolder()
        {
            string first = NewFolder(), second = NewFolder();

            Open(first);
            new DownloadProjectSettingsInfo().Save();
            Open(second);
            new DownloadProjectSettingsInfo().Save();

            Assert.True(File.Exists(Path.Combine(second, "Settings", "SnapSettings.xml")));
        }

        private static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "cloud-download-snap-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        private static void Open(string folder)
        {
            var information = Fake.Of<IHmiProjectInformation>((name, args) =>
                name == "get_ProjectDirectory" ? new global::Torvoto.DirectoryName(folder) : null);
            var project = Fake.Of<IHmiProject>((name, args) => name == "get_ProjectInformation" ? information : null);
            var container = DependencyResolverStartup.Start();
            container.RegisterInstance(Fake.Of<IHmiProjectService>((name, args) => name == "get_CurrentProject" ? project : null));
        }
    }
}
