/*
 * At startup, binds ten build, simulation, transfer and memory actions to string keys in the menu
 * service, so menu entries can reach them by name.
 */
using FenviDor;
using FenviDor.Build.Commands;
using ICSharpCode.Core.Presentation;

namespace BuildMenuCommands
{
    class BuildMenuRegistrar : IInitializationTask
    {
        public void Execute()
        {
            // Each key gets one new command instance, and menu definitions must use these exact
            // key strings.
            MenuService.RegisterKnownCommand("Build", new BuildCommand());
            MenuService.RegisterKnownCommand("ReBuild", new ReBuildCommand());
            MenuService.RegisterKnownCommand("Clean", new CleanCommand());
            MenuService.RegisterKnownCommand("Download", new DownloadCommand());
            MenuService.RegisterKnownCommand("Package", new PackageCommand());
            MenuService.RegisterKnownCommand("Upload", new UploadCommand());
            MenuService.RegisterKnownCommand("OffLineSimulate", new OffLineSimulateCommand());
            MenuService.RegisterKnownCommand("OnLineSimulate", new OnLineSimulateCommand());
            MenuService.RegisterKnownCommand("Decrypt", new DecryptCommand());
            // Menu entries must use this exact key spelling to reach ClearMemoryCommand.
            MenuService.RegisterKnownCommand("ClearMemeory", new ClearMemoryCommand());
        }
    }
}
