/*
 * Wires a WPF command to the project's download operation. Execute resolves the operation from the
 * project's services, marks a build task on HmiWindowHelper, saves the project and passes its file
 * name to Download, all only when the ValneNix process check returns false.
 */
using System;
using System.Windows.Input;
using Torvoto.Services;
using FenviDor.Build.Operations;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Project;
using FenviDor.Services;
namespace FenviDor.Build.Commands
{
	public class DownloadCommand : ICommand
	{
		public event EventHandler CanExecuteChanged
		{
			add
			{
				CommandManager.RequerySuggested += value;
			}
			remove
			{
				CommandManager.RequerySuggested -= value;
			}
		}

		public void Execute(object parameter)
		{
			FsProject currentProject = (FsProject)FsProjectService.CurrentProject;
			// When IsProcessExsits returns true the whole download is skipped; the second argument
			// is the text the parser resolves from the CloseToolsBeforeOperation resource key.
			if (!ProcessChecker.IsProcessExsits("ValneNix", Fs.StringParser.Parse("${res:CloseToolsBeforeOperation}")))
			{
				IDownloadOperation requiredService = ((ServiceProviderBase)((IHmiProject)currentProject.ProjectContext).Services).GetRequiredService<IDownloadOperation>(null);
				HmiWindowHelper.isBuildTask = true;
				// Saving before Download means the file named by FileName holds the current edits.
				FsProjectService.SaveCurrentProject();
				requiredService.Download(currentProject.FileName);
			}
		}

		public bool CanExecute(object parameter)
		{
			IHmiProject currentProject = HmiServices.ProjectService.CurrentProject;
			if (currentProject == null)
			{
				return false;
			}
			IDownloadOperation downloadOperation = ((ServiceProviderBase)currentProject.Services).GetRequiredService<IDownloadOperation>(null);
			IBuildOperation buildOperation = ((ServiceProviderBase)currentProject.Services).GetRequiredService<IBuildOperation>(null);
			IRebuildOperation rebuildOperation = ((ServiceProviderBase)currentProject.Services).GetRequiredService<IRebuildOperation>(null);
			ICloudDownloadOperation cloudDownloadOperation = ((ServiceProviderBase)currentProject.Services).GetRequiredService<ICloudDownloadOperation>(null);
			// Build, download, rebuild and cloud download exclude each other here: any one of them
			// in progress disables the command.
			if (!buildOperation.IsBuilding && !downloadOperation.IsDownloading && !rebuildOperation.IsReBuilding)
			{
				return !cloudDownloadOperation.IsCloudDownloading;
			}
			return false;
		}
	}
}
