/*
 * Starts an upload of the current project through its IUploadOperation, unless a ValneNix process
 * is running. CanExecute enables the command only when an HMI project is open and no upload is
 * already in progress. WPF requeries it through CommandManager.RequerySuggested.
 */
using System;
using System.Windows.Input;

using FenviDor;
using FenviDor.Project;

using FenviDor.Hmi.Services;
using FenviDor.Hmi.Project;
using FenviDor.Build.Operations;


namespace FenviDor.Build.Commands
{
    public class UploadCommand : ICommand
    {
        #region ICommand Members

        public void Execute(Object parameter)
        {
            // Execute takes the project from FsProjectService, whereas CanExecute reads it from
            // HmiServices.
            FsProject project = FsProjectService.CurrentProject;

            // If the ValneNix process is running, the upload is skipped; the check is given the
            // resource message asking to close the tools first.
            if (ProcessChecker.IsProcessExsits("ValneNix", FenviDor.Services.Fs.StringParser.Parse("${res:CloseToolsBeforeOperation}")))
            {
                return;
            }

            IUploadOperation upload = project.ProjectContext.Services.GetRequiredService<IUploadOperation>();
            upload.Upload();
        }

        public Boolean CanExecute(Object parameter)
        {
            IHmiProject project = HmiServices.ProjectService.CurrentProject;
            if (project == null)
            {
                return false;
            }

            IUploadOperation upload = project.Services.GetRequiredService<IUploadOperation>();            
            // IsUploading blocks a second upload. Unlike the rebuild command, no other operation
            // such as a build or download is checked here.
            if (upload.IsUploading)
            {
                return false;
            }

            return true;
        }

        public event System.EventHandler CanExecuteChanged
        {
            add { System.Windows.Input.CommandManager.RequerySuggested += value; }
            remove { System.Windows.Input.CommandManager.RequerySuggested -= value; }
        }

        #endregion
    }
}
