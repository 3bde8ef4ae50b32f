/*
 * Wires a WPF command to the project's simulate operation, running it in offline mode on the saved
 * project file and disabling the command while a simulation runs.
 */
using System;
using System.Windows.Input;
using FenviDor.Build.Operations;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Project;
namespace FenviDor.Build.Commands
{
	/// <summary>
	/// Toolbar command that saves the project and starts an offline simulation; unlike the others,
	/// it does not check for ValneNix.
	/// </summary>
	public class OffLineSimulateCommand : ICommand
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
			FsProject currentProject = FsProjectService.CurrentProject;
			ISimulateOperation requiredService = currentProject.ProjectContext.Services.GetRequiredService<ISimulateOperation>(null);
			HmiWindowHelper.isBuildTask = true;
			FsProjectService.SaveCurrentProject();
			// IsOnLine is set on every run before Simulate, so the mode is chosen here rather than
			// taken from whatever the resolved operation already held.
			requiredService.IsOnLine = false;
			requiredService.Simulate(currentProject.FileName);
		}

		public bool CanExecute(object parameter)
		{
			IHmiProject currentProject = HmiServices.ProjectService.CurrentProject;
			if (currentProject != null)
			{
				// Only IsSimulating is checked, so unlike the download command a running build or
				// download does not disable simulation.
				return !currentProject.Services.GetRequiredService<ISimulateOperation>(null).IsSimulating;
			}
			return false;
		}
	}
}
