/*
 * Packages the current project into a project file. Execute saves the project and passes its file
 * name to the package operation resolved from the project's service context. CanExecute allows
 * packaging only when an HMI project is open and none of its build, download, rebuild, package,
 * simulate or cloud-download operations reports itself busy. WPF re-evaluates CanExecute on
 * CommandManager.RequerySuggested, so the command becomes available again once every one of these
 * flags has cleared.
 */
using System;
using System.Windows.Input;
using FenviDor.Project;
using FenviDor.Hmi;
using FenviDor.Hmi.Services;

namespace FenviDor.Build.Commands
{
    /// <summary>
    /// 生成工程文件
    /// </summary>
    public class PackageCommand : ICommand
    {
        #region ICommand 成员

        /// <summary>
        /// 定义在调用此命令时调用的方法。
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            // Assumes a current FsProject; CanExecute returning false when there is no project is
            // the only check before the project is dereferenced.
            var project = FsProjectService.CurrentProject;

            var buildOperation = project.ProjectContext.Services.GetRequiredService<Operations.IPackageOperation>();
            // Set before saving and packaging, the same order the online simulate command uses.
            FenviDor.Hmi.Models.Window.HmiWindowHelper.isBuildTask = true;
            // Package receives only a file name, so saving first makes the packaged file reflect
            // unsaved edits.
            FsProjectService.SaveCurrentProject();
            buildOperation.Package(project.FileName);
        }

        /// <summary>
        /// 确定此命令是否可以在其当前状态下执行。
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            var hmiProject = HmiServices.ProjectService.CurrentProject;
            if (hmiProject == null)
                return false;

            #region 编译
            // The checks run in sequence and return false at the first busy operation, so
            // packaging cannot overlap any of these tasks.
            var buildService = hmiProject.Services.GetRequiredService<Operations.IBuildOperation>();
             if(buildService.IsBuilding)
                 return false;
            #endregion

            #region 下载
            var downloadService = hmiProject.Services.GetRequiredService<Operations.IDownloadOperation>();
            if (downloadService.IsDownloading)
                return false;
            #endregion

            #region 重新编译
            var rebuildService = hmiProject.Services.GetRequiredService<Operations.IRebuildOperation>();
            if (rebuildService.IsReBuilding)
                return false;
            #endregion

            #region 系统工程包生成
            var packageService = hmiProject.Services.GetRequiredService<Operations.IPackageOperation>();
            // Packaging is also blocked by its own flag, so a repeated click while a package is
            // being built is refused.
            if (packageService.IsPackaging)
                return false;
            #endregion

            #region 模拟
            var simulateService = hmiProject.Services.GetRequiredService<Operations.ISimulateOperation>();
            if (simulateService.IsSimulating)
                return false;
            #endregion

            #region 远程下载
            var remoteDownloadService = hmiProject.Services.GetRequiredService<Operations.ICloudDownloadOperation>();
            if (remoteDownloadService.IsCloudDownloading)
                return false;
            #endregion

            // Reached only when a project exists and all six operations are idle.
            return true;
        }

        /// <summary>
        /// 在更改影响调用此命令是否有效的情况下发生。
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        #endregion
    }
}
