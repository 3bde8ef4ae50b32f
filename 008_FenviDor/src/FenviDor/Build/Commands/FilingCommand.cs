/*
 * Archives the current project: Execute saves the project, then passes the project's file name to
 * the package operation. CanExecute enables the command only when a project is open and no build,
 * download, rebuild, package, simulate or cloud download is running. Enabled state is re-queried
 * through WPF's CommandManager.
 */
using System;
using System.Windows.Input;
using FenviDor.Build.Operations;
using FenviDor.Hmi.Services;
using FenviDor.Project;
using System.Xml.Serialization;

namespace FenviDor.Build.Commands
{
    /// <summary>
    /// 文件存档.
    /// </summary>
    public class FilingCommand : ICommand
    {
        public void Execute(object parameter)
        {
            var currentProject = FsProjectService.CurrentProject;
            var filePackageOperation = currentProject.ProjectContext.Services.GetRequiredService<IPackageOperation>();//重新获取最新的悬挂对象
            // Saving before FilingPackage means the archive is built from the project as it is now
            // on disk.
            FsProjectService.SaveCurrentProject();
            filePackageOperation.FilingPackage(currentProject.FileName);
        }

        public bool CanExecute(object parameter)
        {
            var project = HmiServices.ProjectService.CurrentProject;

            // With no open project there is nothing to archive, so the command is disabled.
            if (project == null) return false;

            var services = project.Services;

            var buildOperation = services.GetRequiredService<IBuildOperation>();
            var downloadOperation = services.GetRequiredService<IDownloadOperation>();
            var rebuildOperation = services.GetRequiredService<IRebuildOperation>();
            var packageOperation = services.GetRequiredService<IPackageOperation>();
            var simulateOperation = services.GetRequiredService<ISimulateOperation>();
            var cloudOperation = services.GetRequiredService<ICloudDownloadOperation>();

            var res = !cloudOperation.IsCloudDownloading;

            // All six operations must be idle; any one busy flag disables archiving.
            if (!downloadOperation.IsDownloading &&
                !buildOperation.IsBuilding &&
                !rebuildOperation.IsReBuilding &&
                !packageOperation.IsPackaging &&
                !simulateOperation.IsSimulating &&
                res)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Forwarding to RequerySuggested lets WPF call CanExecute again whenever it re-evaluates
        /// commands, since the busy flags raise no event here.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
