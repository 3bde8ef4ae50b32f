/*
 * Opens the data conversion edit dialog modally. Once the dialog closes, it deletes the
 * "ImportzipedFolder" directory under the current project's HMI project directory, if that
 * directory exists.
 */
using System;
using System.Windows.Input;
using IoC = Torvoto.Infrastructure.IoC;
using FenviDor.Build.Views;
using Caliburn.Micro;
using FenviDor.View;
using FenviDor.Hmi.Services;
using FenviDor.Project;
using System.IO;

namespace FenviDor.Build.Commands
{
    public class DataConverEditCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        #region ICommand 成员

        /// <param name="parameter">The parameter.</param>
        /// <returns><c>true</c> if this instance can execute the specified parameter; otherwise, <c>false</c>.</returns>
        public bool CanExecute(object parameter)
        {
            return true;
        }

        public void Execute(object parameter)
        {
            var vm = new DataConverEditViewModel();
            // ShowDialog blocks until the dialog closes, so the cleanup below runs only after
            // editing has finished.
            IoC.Resolve<IWindowManager>().ShowDialog(vm, settings: WindowManagerSettings.DefaultShowDialogSettings);
            var project = HmiServices.ProjectService.CurrentProject?.ProjectInformation as FsProject;
            // With no open project, or one that is not an FsProject, nothing is deleted.
            if (project == null)
            {
                return;
            }
            var zipPath = Path.Combine(project.HMIConfigInfo.ProjectDirectory, "ImportzipedFolder");
            if (Directory.Exists(zipPath))
            {
                // The recursive flag also removes the folder's files and subfolders; a
                // non-recursive delete would throw on a non-empty folder.
                Directory.Delete(zipPath, true);
            }
        }

        #endregion
    }
}
