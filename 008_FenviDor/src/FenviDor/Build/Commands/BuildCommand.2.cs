/*
 * Runs a build of the current project from the UI. Execute stops if the packer check fails or disk
 * space is short; otherwise it saves the project and hands its file name to the project's build
 * operation. CanExecute disables the command when no HMI project is open or when any build,
 * download, rebuild, package, simulate or cloud-download operation is running.
 */
using Torvoto.Presentation.Services;
using FenviDor.Build.Operations;
using FenviDor.Hmi.Models.Window;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;
using FenviDor.Project;
using ProjectPacking;
using System;
using System.Windows;
using System.Windows.Input;

namespace FenviDor.Build.Commands
{
    public class BuildCommand : ICommand
    {
        public void Execute(object parameter)
        {
            string msg;
            // If the check fails and gives a null message, the command returns without showing
            // anything.
            if (!ProjectPacker.CanOpenGui(out msg))
            {
                if (msg != null)
                    MessageService.Show(msg);
                return;
            }
            var project = FsProjectService.CurrentProject;
            // The space check uses the project file path. If it fails, a localized warning is
            // shown and the command stops before any save or build.
            if (!DiskSpaceHelper.CheckDiskSpace(project.FileName.ToString()))
            {
                FenviDor.Services.Fs.MessageService.ShowWarning(FenviDor.Services.Fs.StringParser.Parse("${res:InsufficientDiskSpace}"));
                return;
            }
            var buildOperation = project.ProjectContext.Services.GetRequiredService<IBuildOperation>();
            // The flag is set and the project is saved before Build starts, so Build receives the
            // file name of a freshly saved project.
            HmiWindowHelper.isBuildTask = true;
            FsProjectService.SaveCurrentProject();
            buildOperation.Build(project.FileName);
        }

        public bool CanExecute(object parameter)
        {
            IHmiProject hmiProject = HmiServices.ProjectService.CurrentProject;
            if (hmiProject == null)
                return false;
            var buildOperation = hmiProject.Services.GetRequiredService<IBuildOperation>();
            var downloadOperation = hmiProject.Services.GetRequiredService<IDownloadOperation>();
            var rebuildOperation = hmiProject.Services.GetRequiredService<IRebuildOperation>();
            var packageOperation = hmiProject.Services.GetRequiredService<IPackageOperation>();
            var simulateOperation = hmiProject.Services.GetRequiredService<ISimulateOperation>();
            var cloudDownloadOperation = hmiProject.Services.GetRequiredService<ICloudDownloadOperation>();
            // True only when none of the six operations reports that it is running.
            return !buildOperation.IsBuilding
                && !downloadOperation.IsDownloading
                && !rebuildOperation.IsReBuilding
                && !packageOperation.IsPackaging
                && !simulateOperation.IsSimulating
                && !cloudDownloadOperation.IsCloudDownloading;
        }

        /// <summary>
        /// WPF re-queries CanExecute whenever CommandManager raises RequerySuggested, so this class
        /// never raises the event itself.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
