/*
 * Runs the cloud download for the current project when its HMI info permits it, and otherwise
 * shows one error message chosen from the FLink flags and the OEM name. Execute saves the project
 * and sets HmiWindowHelper.isBuildTask before passing the project file name to the project's
 * ICloudDownloadOperation service. CanExecute keeps the command disabled while no HMI project is
 * open or while any build, download, rebuild, package, simulate or cloud download operation of
 * that project is running.
 */
using FenviDor.Hmi.Models.Window;
using System;
using System.Windows.Input;

namespace FenviDor.Build.Commands
{
    public class CloudDownloadCommand : ICommand
    {
        public event EventHandler CanExecuteChanged
        {
            // Forwarding subscriptions to CommandManager.RequerySuggested makes WPF recheck
            // CanExecute on its own requery events, so the menu item re-enables after an operation
            // finishes without this class raising anything.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }

        public void Execute(object parameter)
        {
            FenviDor.Project.FsProject currentProject = null;
            currentProject = (FenviDor.Project.FsProject)Project.FsProjectService.CurrentProject;

            // IsSupportFlink2 satisfies both this check and the inner one, so such projects go
            // straight to the download.
            if (currentProject.HMIInfo.FlinkVisibilty || currentProject.HMIInfo.IsSupportFlink2)
            {
                // A FlinkVisibilty project with FLink equal to 0 and no Flink2 support does not
                // download and falls through to the error messages below.
                if (currentProject.HMIInfo.FLink != 0 || currentProject.HMIInfo.IsSupportFlink2)
                {
                    // If the project context is not an IHmiProject, the null-conditional gives
                    // null; the project is still saved, but no download starts.
                    var platformService = (currentProject.ProjectContext as Hmi.Project.IHmiProject)?.Services.GetRequiredService<Operations.ICloudDownloadOperation>();

                    // The flag is set before the save and is not reset here.
                    Hmi.Models.Window.HmiWindowHelper.isBuildTask = true;
                    // Saving first means the file that CloudDownload receives by name holds the
                    // current edits.
                    Project.FsProjectService.SaveCurrentProject();

                    if (platformService != null)
                    {
                        platformService.CloudDownload(currentProject.FileName);
                    }
                    return;
                }

                // OEM name "305" always gets the Fway variant of the error, "306" gets it only
                // when GetBrandTypeInfo returns true, and every other case gets the generic FLink
                // error.
                if (Services.Fs.ProductInformation.OemName == "305")
                {
                    Services.Fs.MessageService.ShowMessage(Services.Fs.StringParser.Parse("${res:CloudDownload_FwayError}"), Services.Fs.StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
                    return;
                }

                if (Services.Fs.ProductInformation.OemName == "306" && DAL.HMIBrandTypeDAL.GetBrandTypeInfo())
                {
                    Services.Fs.MessageService.ShowMessage(Services.Fs.StringParser.Parse("${res:CloudDownload_FwayError}"), Services.Fs.StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
                    return;
                }

                Services.Fs.MessageService.ShowMessage(Services.Fs.StringParser.Parse("${res:CloudDownload_FLinkError}"), Services.Fs.StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
            }
            else if (Services.Fs.ProductInformation.OemName == "305")
            {
                // A model without FLink support gets the model error, with the same OEM-based
                // choice between the Fway resource and the plain one.
                Services.Fs.MessageService.ShowMessage(Services.Fs.StringParser.Parse("${res:CloudDownload_HmiModelError_Fway}"), Services.Fs.StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
            }
            else if (Services.Fs.ProductInformation.OemName == "306" && DAL.HMIBrandTypeDAL.GetBrandTypeInfo())
            {
                Services.Fs.MessageService.ShowMessage(Services.Fs.StringParser.Parse("${res:CloudDownload_HmiModelError_Fway}"), Services.Fs.StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
            }
            else
            {
                Services.Fs.MessageService.ShowMessage(Services.Fs.StringParser.Parse("${res:CloudDownload_HmiModelError}"), Services.Fs.StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
            }
        }

        /// <summary>
        /// 对应工程文件有效性改变，如果选中项目关闭，需要禁用相应的菜单功能
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            // A null project, for example after the project is closed, disables the command.
            var hmiProject = (Hmi.Project.IHmiProject)Hmi.Services.HmiServices.ProjectService.CurrentProject;

            if (hmiProject == null)
            {
                return false;
            }

            // All six operation services are resolved up front, so a cloud download cannot start
            // while another operation of the same project is running.
            var buildService = hmiProject.Services.GetRequiredService<Operations.IBuildOperation>();
            var downloadService = hmiProject.Services.GetRequiredService<Operations.IDownloadOperation>();
            var rebuildService = hmiProject.Services.GetRequiredService<Operations.IRebuildOperation>();
            var packageService = hmiProject.Services.GetRequiredService<Operations.IPackageOperation>();
            var simulateService = hmiProject.Services.GetRequiredService<Operations.ISimulateOperation>();
            var cloudDownloadService = hmiProject.Services.GetRequiredService<Operations.ICloudDownloadOperation>();

            //对应工程正在生成时，禁用。
            if (buildService.IsBuilding)
            {
                return false;
            }

            if (downloadService.IsDownloading)
            {
                return false;
            }

            //有工程生成时禁用菜单。
            if (rebuildService.IsReBuilding)
            {
                return false;
            }

            if (packageService.IsPackaging)
            {
                return false;
            }

            if (simulateService.IsSimulating)
            {
                return false;
            }

            //对应工程“发送中”禁用。
            return !cloudDownloadService.IsCloudDownloading;
        }
    }
}
