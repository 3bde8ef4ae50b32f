/*
 * Starts a build of the current project as a WPF command. Execute passes a packing gate and a
 * free-disk-space check, then saves the project and hands its file name to the build operation.
 * CanExecute disables the command while any build-related operation of the HMI project is running.
 */
using System;
using System.Windows;
using System.Windows.Input;

using ProjectPacking;
using Torvoto.Presentation.Services;
using FenviDor.Build.Operations;
using FenviDor.Hmi.Models.Window;
using FenviDor.Project;

namespace FenviDor.Build.Commands
{
    public class BuildCommand : ICommand
    {
        public void Execute(object parameter)
        {
            string message;
            // If the packing gate refuses, a null message means the command stops silently.
            if (!ProjectPacker.CanOpenGui(out message))
            {
                if (message != null)
                {
                    MessageService.Show(message);
                }
                return;
            }

            var fsProject = FsProjectService.CurrentProject;
            // The space check uses the project file path; on a false result nothing is saved or
            // built and the warning below is shown.
            if (DiskSpaceHelper.CheckDiskSpace(fsProject.FileName.ToString()))
            {
                var buildService = fsProject.ProjectContext.Services.GetRequiredService<IBuildOperation>();
                // The flag is raised before saving, so it is already set while the save runs, and
                // the project is saved before Build receives its file name.
                HmiWindowHelper.isBuildTask = true;
                FsProjectService.SaveCurrentProject();
                buildService.Build(fsProject.FileName);
                return;
            }
            FenviDor.Services.Fs.MessageService.ShowWarning(FenviDor.Services.Fs.StringParser.Parse("${res:InsufficientDiskSpace}"));
        }

        public bool CanExecute(object parameter)
        {
            // The busy state is read from the HMI project service, not the FS project that Execute
            // uses; with no HMI project loaded the command is disabled.
            var hmiProject = FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject;
            if (hmiProject == null)
            {
                return false;
            }

            var buildService = hmiProject.Services.GetRequiredService<IBuildOperation>();
            var downloadService = hmiProject.Services.GetRequiredService<IDownloadOperation>();
            var rebuildService = hmiProject.Services.GetRequiredService<IRebuildOperation>();
            var packageService = hmiProject.Services.GetRequiredService<IPackageOperation>();
            var simulateService = hmiProject.Services.GetRequiredService<ISimulateOperation>();
            var cloudDownloadService = hmiProject.Services.GetRequiredService<ICloudDownloadOperation>();
            return !(buildService.IsBuilding
                || downloadService.IsDownloading
                || rebuildService.IsReBuilding
                || packageService.IsPackaging
                || simulateService.IsSimulating
                || cloudDownloadService.IsCloudDownloading);
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
