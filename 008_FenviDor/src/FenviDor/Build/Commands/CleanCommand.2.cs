/*
 * Cleans the current project directory. The command is available only while an HMI project is open
 * and its clean operation is not already cleaning, and WPF re-queries that state through
 * CommandManager.RequerySuggested.
 */
using FenviDor.Build.Operations;
using FenviDor.Hmi.Services;
using FenviDor.Project;
using System;
using System.Windows.Input;

namespace FenviDor.Build.Commands
{
    public class CleanCommand : ICommand
    {
        public void Execute(object parameter)
        {
            // Expects an open project, as CanExecute has confirmed; the current project is read
            // again here.
            var project = FsProjectService.CurrentProject;
            var cleanOperation = project.ProjectContext.Services.GetRequiredService<ICleanOperation>();
            cleanOperation.Clean(project.ProjectDirectory, true);
        }

        public bool CanExecute(object parameter)
        {
            var hmiProject = HmiServices.ProjectService.CurrentProject;
            if (hmiProject == null)
                return false;
            var cleanOperation = hmiProject.Services.GetRequiredService<ICleanOperation>();
            return !cleanOperation.IsCleaning;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
