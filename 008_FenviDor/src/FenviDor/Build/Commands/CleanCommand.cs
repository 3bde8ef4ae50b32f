/*
 * Cleans the current project's directory as a WPF command. It is enabled only while the HMI
 * project has no clean in progress, and WPF's global requery event decides when that state is
 * checked again.
 */
using System;
using System.Windows.Input;

using FenviDor.Build.Operations;
using FenviDor.Project;

namespace FenviDor.Build.Commands
{
    public class CleanCommand : ICommand
    {
        public void Execute(object parameter)
        {
            var fsProject = FsProjectService.CurrentProject;
            var buildService = fsProject.ProjectContext.Services.GetRequiredService<ICleanOperation>();
            buildService.Clean(fsProject.ProjectDirectory, true);
        }
        public bool CanExecute(object parameter)
        {
            var hmiProject = FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject;
            // With no loaded HMI project the command is disabled. Only the clean operation's busy
            // flag is checked, not build or download state.
            if (hmiProject == null)
            {
                return false;
            }

            var buildService = hmiProject.Services.GetRequiredService<ICleanOperation>();
            return !buildService.IsCleaning;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
