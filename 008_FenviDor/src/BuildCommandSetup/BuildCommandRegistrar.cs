/*
 * Registers twelve build, simulation, transfer and cloud command objects with the menu service
 * under string keys, as one step of the IInitializationTask interface. Menu definitions can then
 * refer to the commands by those keys.
 */
namespace BuildCommandSetup
{
	using ICSharpCode.Core.Presentation;
	using FenviDor.Build.Commands;

	internal class BuildCommandRegistrar : FenviDor.IInitializationTask
	{
		
		/// <summary>
		/// Each command is created once, when this task runs, so each key stays bound to that
		/// single instance.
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
			// This key is spelled differently from the class name, so anything that looks up this
			// command must use the key exactly as written here.
			MenuService.RegisterKnownCommand("ClearMemeory", new ClearMemoryCommand());
			MenuService.RegisterKnownCommand("CloudDownload", new CloudDownloadCommand());
			MenuService.RegisterKnownCommand("CloudUpload", new CloudUploadCommand());

		}
	}
}
