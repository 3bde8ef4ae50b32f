/*
 * Checks whether the current project's HMI model allows a cloud download and, if so, starts it
 * from a WPF command. Execute reads the project's HMI info flags. When the model is not eligible,
 * it shows one of several resource-string errors, picked by the product's OEM name, and returns.
 * Otherwise it sets the shared HmiWindowHelper.isBuildTask flag, saves the project and passes the
 * saved file name to the project's ICloudDownloadOperation. CanExecute disables the command while
 * any build, download, rebuild, package, simulate or cloud download operation of the current HMI
 * project reports busy.
 */
namespace FenviDor.Build.Commands
{
    using Caliburn.Micro;
    using Torvoto.Infrastructure;
    using FenviDor.Build.Operations;
    using FenviDor.DAL;
    using FenviDor.HMIWizard;

    using FenviDor.Hmi.Models.Window;

    using FenviDor.Hmi.Project;

    using FenviDor.Hmi.Services;
    using FenviDor.Project;

    using FenviDor.View;
    using System;
    using System.Windows.Input;

    /// <summary>
    /// 云下载命令
    /// </summary>
    public class CloudDownloadCommand : ICommand
    {
        /// <summary>
        /// 执行云下载操作
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            FsProject fsProject = FsProjectService.CurrentProject;
            // When FlinkVisibilty is true, the download is refused only if FLink is 0 and Flink2
            // support is off; any other FLink value passes.
            if (fsProject.HMIInfo.FlinkVisibilty)//是否是Flink3/4
            {
                if (fsProject.HMIInfo.FLink == 0 && !fsProject.HMIInfo.IsSupportFlink2)
                {
                    // Only the message differs by OEM name: "305", or "306" with a true
                    // GetBrandTypeInfo() result, gets CloudDownload_FwayError, and every other
                    // case gets CloudDownload_FLinkError, all under the same title resource.
                    if (FenviDor.Services.Fs.ProductInformation.OemName == "305")
                    {
                        FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:CloudDownload_FwayError}"), FenviDor.Services.Fs.StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
                        return;
                    }
                    if (FenviDor.Services.Fs.ProductInformation.OemName == "306" && HMIBrandTypeDAL.GetBrandTypeInfo())
                    {
                        FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:CloudDownload_FwayError}"), FenviDor.Services.Fs.StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
                        return;
                    }
                    FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:CloudDownload_FLinkError}"), FenviDor.Services.Fs.StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
                    return;
                }
            }
            else//是Fway
            {
                // When FlinkVisibilty is false, only IsSupportFlink2 decides and FLink is not
                // checked.
                if (!fsProject.HMIInfo.IsSupportFlink2)
                {
                    // Same OEM split as above, giving the _Fway model error for "305" or branded
                    // "306" and the plain model error otherwise.
                    if (FenviDor.Services.Fs.ProductInformation.OemName == "305")
                    {
                        FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:CloudDownload_HmiModelError_Fway}"), FenviDor.Services.Fs.StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
                        return;
                    }
                    if (FenviDor.Services.Fs.ProductInformation.OemName == "306" && HMIBrandTypeDAL.GetBrandTypeInfo())
                    {
                        FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:CloudDownload_HmiModelError_Fway}"), FenviDor.Services.Fs.StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
                        return;
                    }
                    FenviDor.Services.Fs.MessageService.ShowMessage(FenviDor.Services.Fs.StringParser.Parse("${res:CloudDownload_HmiModelError}"), FenviDor.Services.Fs.StringParser.Parse("${res:FileBrowser.View.VectorFont.Hint}"));
                    return;
                }
            }
            // ProjectContext may be null; the project is then still flagged and saved below, but
            // no download starts.
            var hmiProject = fsProject.ProjectContext;
            //云下载
            ICloudDownloadOperation cloudDownloadOperation = null;
            if (hmiProject != null)
            {
                cloudDownloadOperation = hmiProject.Services.GetRequiredService<ICloudDownloadOperation>();
            }
            // Set on every path that gets past the checks, even when no download operation was
            // resolved.
            HmiWindowHelper.isBuildTask = true;
            // Saving before the call means the file at fsProject.FileName holds the latest edits
            // when it is handed to CloudDownload.
            FsProjectService.SaveCurrentProject();
            if (cloudDownloadOperation != null)
            {
                cloudDownloadOperation.CloudDownload(fsProject.FileName);
            }
        }


        /// <summary>
        /// 判断是否可执行
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            // Takes the project from HmiServices.ProjectService rather than FsProjectService as
            // Execute does; with no open project the command is disabled.
            var currentHmiProject = FenviDor.Hmi.Services.HmiServices.ProjectService.CurrentProject;
            if (currentHmiProject == null)
            {
                return false;
            }
            var buildOperation = currentHmiProject.Services.GetRequiredService<IBuildOperation>();
            var downLoadOperation = currentHmiProject.Services.GetRequiredService<IDownloadOperation>();
            var rebuildOperation = currentHmiProject.Services.GetRequiredService<IRebuildOperation>();
            var packageOperation = currentHmiProject.Services.GetRequiredService<IPackageOperation>();
            var simulateOperation = currentHmiProject.Services.GetRequiredService<ISimulateOperation>();
            var cloudDownloadOperation = currentHmiProject.Services.GetRequiredService<ICloudDownloadOperation>();
            // The first busy operation returns false, so the command is enabled only when all six
            // report idle, which stops a cloud download from overlapping any of these tasks.
            if (buildOperation.IsBuilding)
            {
                return false;
            }
            if (downLoadOperation.IsDownloading)
            {
                return false;
            }
            if (rebuildOperation.IsReBuilding)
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
            if (cloudDownloadOperation.IsCloudDownloading)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// 可执行改变事件
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            // Forwarding to CommandManager.RequerySuggested makes WPF call CanExecute again on its
            // own requery passes, so changes in the busy flags reach bound controls without this
            // class raising the event.
            add
            {
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }
    }
}
