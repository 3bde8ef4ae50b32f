/*
 * Starts an upload of the current project through its IUploadOperation. CanExecute disables the
 * command when no project is open or while an upload is already in progress.
 */
using System;
using System.Windows.Input;
using FenviDor.Build.Operations;
using FenviDor.Hmi.Services;
using FenviDor.Project;

namespace FenviDor.Build.Commands
{
    public class UploadCommand : ICommand
    {
        public void Execute(object parameter)
        {
            // The project comes from FsProjectService here, while CanExecute reads
            // HmiServices.ProjectService.
            FsProject fsProject = FsProjectService.CurrentProject;
            // Upload starts only when the check for an "ValneNix" process returns false. The
            // CloseToolsBeforeOperation text is handed to that check.
            if (!ProcessChecker.IsProcessExsits("ValneNix", FenviDor.Services.Fs.StringParser.Parse("${res:CloseToolsBeforeOperation}")))
            {
                fsProject.ProjectContext.Services.GetRequiredService<IUploadOperation>().Upload();
            }
        }

        public bool CanExecute(object parameter)
        {
            var project = HmiServices.ProjectService.CurrentProject;
            if (project == null)
            {
                return false;
            }
            // Only the upload state is checked, so unlike rebuild this command stays enabled
            // during builds or downloads.
            return !project.Services.GetRequiredService<IUploadOperation>().IsUploading;
        }

        /// <summary>
        /// WPF re-queries CanExecute through CommandManager.RequerySuggested.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
