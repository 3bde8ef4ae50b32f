using System;
using System.Windows.Input;
using FenviDor.Build.Operations;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Project;
using FenviDor.Services;
namespace FenviDor.Build.Commands
{
	public class DecompileCommand : ICommand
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
			if (!ProcessChecker.IsProcessExsits("ValneNix", Fs.StringParser.Parse("${res:CloseToolsBeforeOperation}")))
			{
				IDecompileOperation requiredService = currentProject.ProjectContext.Services.GetRequiredService<IDecompileOperation>(null);
				requiredService.Decompile();
			}
		}

		public bool CanExecute(object parameter)
		{
			IHmiProject currentProject = HmiServices.ProjectService.CurrentProject;
			if (currentProject == null)
			{
				return false;
			}
			IDecompileOperation requiredService = currentProject.Services.GetRequiredService<IDecompileOperation>(null);
			return !requiredService.IsDecompiling;
		}
	}
}
