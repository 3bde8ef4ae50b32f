using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;
using System.Security.Cryptography;
using FenviDor.Build.Views.CloudDownLoad;
using FenviDor.Tests.Programs;
using Xunit;

namespace FenviDor.Tests.Jobs
{
    /// <summary>
    /// Before a cloud download the project's bin folder is copied to Bin_Backup and described to the server as a
    /// snapshot: a folder tree whose files carry their MD5 (uppercase hex, no separators), the backup folder named
    /// "Bin"; each distinct MD5 is remembered with its file, which is what the file check and upload go by.
    /// The dialog's constructor needs the designer (WPF, an open project), so the view model is made without it.
    /// </summary>
    public class CloudDownloadSnapshotTests
    {
        [Fact]
        public void TheBackupIsDescribedAsABinTreeOfFileMd5s()
        {
            var backup = Path.Combine(MonoProcess.NewFolder(), "Bin_Backup");
            Directory.CreateDirectory(Path.Combine(backup, "Subbin1"));
            File.WriteAllText(Path.Combine(backup, "fshmi.bin"), "image");
            File.WriteAllText(Path.Combine(backup, "Setup"), "setup");
            File.WriteAllText(Path.Combine(backup, "Subbin1", "fshmi.bin"), "image");

            var viewModel = (CloudDownloadViewModel)FormatterServices.GetUninitializedObject(typeof(CloudDownloadViewModel));
            typeof(CloudDownloadViewModel).GetField("boxNameMap", BindingFlags.Instance | BindingFlags.NonPublic)
                .SetValue(viewModel, new Dictionary<string, string>());
            var tree = (FolderDescriptorModel)typeof(CloudDownloadViewModel)
                .GetMethod("BuildFolderTree", BindingFlags.Instance | BindingFlags.NonPublic)
                .Invoke(viewModel, new object[] { "Bin_Backup", backup });

            Assert.Equal("Bin", tree.Name);
            Assert.Equal(new[] { "Setup", "fshmi.bin" }, tree.FileDescriptors.Select(f => f.Name).OrderBy(n => n, StringComparer.Ordinal));
            var sub = Assert.Single(tree.SubFoders);
            Assert.Equal("Subbin1", sub.Name);
            var image = Md5("image");
            Assert.Equal(image, tree.FileDescriptors.Single(f => f.Name == "fshmi.bin").Md5);
            Assert.Equal(image, Assert.Single(sub.FileDescriptors).Md5);

            var files = (Dictionary<string, string>)typeof(CloudDownloadViewModel)
                .GetField("boxNameMap", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(viewModel);
            Assert.Equal(new[] { image, Md5("setup") }.OrderBy(m => m), files.Keys.OrderBy(m => m));
            Assert.Equal(Path.Combine(backup, "fshmi.bin"), files[image]);
        }

        private static string Md5(string text)
        {
            using (var md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(System.Text.Encoding.UTF8.GetBytes(text))).Replace("-", string.Empty);
            }
        }
    }
}
