using System.IO;
using System.Reflection;
using System.Runtime.Serialization;
using FenviDor.Hmi;
using FenviDor.Project;
using FenviDor.Tests.Programs;
using FenviDor.Utility;
using Torvoto.Infrastructure.EnterpriseLibrary;
using Torvoto.Services;
using Xunit;

namespace FenviDor.Tests.Project
{
    /// <summary>
    /// Before it upgrades a project the upgrader (007 HmiProjectUpdater, run by FsProjectService.LoadProject) copies it to
    /// Backups; a protected project, opened with its password and so decrypted, has the backup's project file
    /// encrypted again as the project was, so that the backup opens with the password its settings hold.
    /// </summary>
    [Collection("IDE host")]
    public class UpgradeBackupTests
    {
        [Fact]
        public void AProtectedProjectsBackupOpensWithItsPassword()
        {
            DependencyResolverStartup.Start();
            var folder = MonoProcess.NewFolder();
            var projectFile = HmiPathManager.GetProjectFileName(folder, "Line1");
            DataContractSerializerHelper.SaveDto(new FsProjectDto { EnableHMI = true, Version = "3.0", SoftwareVersion = "3.0.14000.0" }, projectFile);
            var plain = File.ReadAllText(projectFile);
            // The password dialog found the settings' password hash (the current scheme).
            FsProjectService.isOldEncryptVersion = false;
            // The upgrader's constructor takes the product information, whose interface names a WPF type Mono lacks.
            var updater = (HmiProjectUpdater)FormatterServices.GetUninitializedObject(typeof(HmiProjectUpdater));
            Set(updater, "_fileSystem", new FileSystem());
            Set(updater, "_projectStatusService", Fake.Of<IFsProjectStatusService>());
            updater.Initialize(new ICSharpCode.Core.FileName(projectFile), true, "secret");

            Assert.True((bool)typeof(HmiProjectUpdater).GetMethod("Backup", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(updater, null));

            var backup = Path.Combine(folder, "Backups", "Line1_3.0", "Line1" + HmiPathManager.ProjectFileExtension);
            Assert.NotEqual(plain, File.ReadAllText(backup));
            typeof(FsProjectService).GetMethod("DecryptProjectFile", BindingFlags.NonPublic | BindingFlags.Static, null, new[] { typeof(string), typeof(string) }, null)
                .Invoke(null, new object[] { backup, "secret" });
            Assert.Equal(plain, File.ReadAllText(backup));
        }

        private static void Set(object owner, string field, object value)
        {
            owner.GetType().GetField(field, BindingFlags.NonPublic | BindingFlags.Instance).SetValue(owner, value);
        }
    }
}
