/*
 * Runs a full rebuild of the current project, but only when the packer allows the GUI to open and
 * the disk-space check on the project file passes. It then flags a build task, saves the project
 * and passes the project's file name to its IRebuildOperation. CanExecute enables the command only
 * for an open HMI project with no build, download, rebuild, package, simulate or cloud-download
 * operation running.
 */
using System;
using System.Windows.Input;
using System.Windows;
using FenviDor.Project;
using Torvoto.Services;
using FenviDor.Hmi.Services;
using FenviDor.Hmi.Project;
using FenviDor.Build.Operations;
using FenviDor.Hmi.Models;
using FenviDor.Hmi.Models.Window;
using Torvoto.Infrastructure;
using FenviDor.Options;
using ICSharpCode.SharpDevelop;
using ProjectPacking;
using SD = ICSharpCode.SharpDevelop;

namespace FenviDor.Build.Commands
{
	/// <summary>
	/// 重新编译
	/// Command handler for full Rebuild all command.
	/// </summary>
	public class ReBuildCommand: ICommand
	{
		#region ICommand Members

		public void Execute(Object parameter)
		{
		    string message;
		    // CanOpenGui can refuse with a null message, in which case the command returns
		    // silently. A non-null message is shown before returning.
		    if (!ProjectPacker.CanOpenGui(out message))
            {
                if (message != null)
                {
                    Torvoto.Presentation.Services.MessageService.Show(message);
                }

                return;
            }

		    FsProject project = FsProjectService.CurrentProject;

            // A failed check stops the rebuild before the project is saved or any operation is
            // resolved.
            if (!DiskSpaceHelper.CheckDiskSpace(project.FileName.ToString()))
            {
                message = FenviDor.Services.Fs.StringParser.Parse("${res:InsufficientDiskSpace}");
                FenviDor.Services.Fs.MessageService.ShowWarning(message);

                return;
            }

		    IRebuildOperation rebuild = project.ProjectContext.Services.GetRequiredService<IRebuildOperation>();

		    //强行同步HMI和Device工程
		    HmiWindowHelper.isBuildTask = true;
		    // The flag is set before saving, so it is already in effect during both the save and
		    // the rebuild that follows.
		    FsProjectService.SaveCurrentProject();

		    rebuild.ReBuild(project.FileName);
		}

		public Boolean CanExecute(Object parameter)
		{
            // The as cast yields null both when no project is open and when the current project is
            // not an IHmiProject. Either case disables the command.
            IHmiProject project = HmiServices.ProjectService.CurrentProject as IHmiProject;
            if (project == null)
            {
                return false;
            }

            // The services are checked in this order, and the first busy one returns false.
            IBuildOperation build = project.Services.GetRequiredService<IBuildOperation>();
		    if (build.IsBuilding)
		    {
                return false;
		    }

            IDownloadOperation download = project.Services.GetRequiredService<IDownloadOperation>();
            if (download.IsDownloading)
            {
                return false;
            }

            IRebuildOperation rebuild = project.Services.GetRequiredService<IRebuildOperation>();
            if (rebuild.IsReBuilding)
            {
                return false;
            }

            IPackageOperation package = project.Services.GetRequiredService<IPackageOperation>();
            if (package.IsPackaging)
            {
                return false;
            }

            ISimulateOperation simulate = project.Services.GetRequiredService<ISimulateOperation>();
            if (simulate.IsSimulating)
            {
                return false;
            }

            ICloudDownloadOperation _cloudDownload = project.Services.GetRequiredService<ICloudDownloadOperation>();
            if (_cloudDownload.IsCloudDownloading)
            {
                //正在执行一键下载任务，不允许执行一键构建SAP任务
                return false;
            }

			return true;
		}

		#region ICommand Members

		public event EventHandler CanExecuteChanged
		{
			add { CommandManager.RequerySuggested += value; }
			remove { CommandManager.RequerySuggested -= value; }
		}

		#endregion
		#endregion
	}
}
