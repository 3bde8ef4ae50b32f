/*
 * Registers twelve build-menu command objects with MenuService under string keys when
 * initialization runs, so menu items can look commands up by those names.
 */
using FenviDor;
using FenviDor.Build;
using FenviDor.Build.Commands;
using ICSharpCode.Core.Presentation;

namespace BuildMenuCommands
{
    internal class BuildCommandsInitializer : IInitializationTask
    {
        /// <summary>
        /// Creates one instance of each command for its key; running Execute again registers new
        /// instances under the same keys.
        /// </summary>
        public void Execute()
        {
            MenuService.RegisterKnownCommand("Build", new BuildCommand());
            MenuService.RegisterKnownCommand("ReBuild", new ReBuildCommand());
            MenuService.RegisterKnownCommand("Clean", new CleanCommand());
            MenuService.RegisterKnownCommand("Download", new DownloadCommand());
            MenuService.RegisterKnownCommand("Package", new PackageCommand());
            MenuService.RegisterKnownCommand("Upload", new UploadCommand());
            MenuService.RegisterKnownCommand("OffLineSimulate", new OffLineSimulateCommand());
            MenuService.RegisterKnownCommand("OnLineSimulate", new OnLineSimulateCommand());
            MenuService.RegisterKnownCommand("Decrypt", new DecryptCommand());
            // The key is spelled "ClearMemeory" and does not match the class name, so lookups must
            // use this exact string.
            MenuService.RegisterKnownCommand("ClearMemeory", new ClearMemoryCommand());
            MenuService.RegisterKnownCommand("CloudDownload", new CloudDownloadCommand());
            MenuService.RegisterKnownCommand("CloudUpload", new CloudUploadCommand());
        }
    }
}
