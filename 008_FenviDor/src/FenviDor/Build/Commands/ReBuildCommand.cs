/*
 * Rebuilds the current project. Execute first asks ProjectPacker whether the GUI may open, then
 * checks disk space for the project file, saves the project and calls ReBuild on the
 * IRebuildOperation resolved from the project's services. CanExecute keeps the command disabled
 * when no project is open or while any build, download, rebuild, package, simulate or cloud
 * download operation is running.
 */
using System;
using System.Windows.Input;
using ProjectPacking;
using Torvoto.Presentation.Services;
using FenviDor.Build.Operations;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Services;
using FenviDor.Project;

namespace FenviDor.Build.Commands
{
    public class ReBuildCommand : ICommand
    {
        public void Execute(object parameter)
        {
            string message;
            if (!ProjectPacker.CanOpenGui(out message))
            {
                // A refusal with a null message aborts silently; only a non-null message is shown.
                if (message != null)
                {
                    MessageService.Show(message);
                }
                return;
            }

            // Execute takes the project from FsProjectService, while CanExecute tests
            // HmiServices.ProjectService.
            FsProject fsProject = FsProjectService.CurrentProject;
            if (DiskSpaceHelper.CheckDiskSpace(fsProject.FileName.ToString()))
            {
                IRebuildOperation operation = fsProject.ProjectContext.Services.GetRequiredService<IRebuildOperation>();
                // The flag is set before saving and rebuilding, and this method never clears it.
                HmiWindowHelper.isBuildTask = true;
                // Saving comes first, so ReBuild receives the file name of a project already
                // written to disk.
                FsProjectService.SaveCurrentProject();
                operation.ReBuild(fsProject.FileName);
            }
            else
            {
                // When space is short, nothing is saved or rebuilt and only the localized warning
                // appears.
                FenviDor.Services.Fs.MessageService.ShowWarning(FenviDor.Services.Fs.StringParser.Parse("${res:InsufficientDiskSpace}"));
            }
        }


        public bool CanExecute(object parameter)
        {
            var project = HmiServices.ProjectService.CurrentProject;
            if (project == null)
            {
                return false;
            }

            // All six operations are resolved before any check runs, even when the first check
            // already returns false.
            var buildOperation = project.Services.GetRequiredService<IBuildOperation>();
            var downloadOperation = project.Services.GetRequiredService<IDownloadOperation>();
            var reBuildOperation = project.Services.GetRequiredService<IRebuildOperation>();
            var packageOperation = project.Services.GetRequiredService<IPackageOperation>();
            var simulateOperation = project.Services.GetRequiredService<ISimulateOperation>();
            var cloudDownloadOperation = project.Services.GetRequiredService<ICloudDownloadOperation>();

            if (buildOperation.IsBuilding)
            {
                return false;
            }

            if (downloadOperation.IsDownloading)
            {
                return false;
            }

            if (reBuildOperation.IsReBuilding)
            {
                return false;
            }

            if (packageOperation.IsPackaging)
            {
                return false;
            }

            if (simulateOperation.IsSimulating)
            {
                return false;
            }

            // The result is true only when none of the six operations is busy.
            return !cloudDownloadOperation.IsCloudDownloading;
        }

        /// <summary>
        /// Handlers attach to CommandManager.RequerySuggested, so WPF re-evaluates CanExecute
        /// whenever that event fires.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
