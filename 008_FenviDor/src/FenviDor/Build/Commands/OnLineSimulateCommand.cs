/*
 * Starts an online simulation of the current project. CanExecute reads the project from
 * HmiServices and disables the command while that project's simulate operation reports
 * IsSimulating. Execute instead reads FsProjectService.CurrentProject and resolves the simulate
 * operation from that project's context. It then marks a build task, saves the project, switches
 * the operation to online mode and passes the project's file name to Simulate. Bound controls
 * re-query enablement through CommandManager.RequerySuggested.
 */
using System;
using System.Windows.Input;
using FenviDor.Build.Operations;
using FenviDor.Project;
using FenviDor.Hmi;
using Torvoto.Infrastructure;
using Torvoto.Services;
using FenviDor.Build.Views;
using Caliburn.Micro;
using FenviDor.Hmi.Services;
using Unity;

namespace FenviDor.Build.Commands
{
    /// <summary>
    /// 在线模拟操作
    /// </summary>
    public class OnLineSimulateCommand : ICommand
    {
        #region ICommand 成员

        /// <summary>
        /// 定义在调用此命令时调用的方法。
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            var project = FsProjectService.CurrentProject;

            var buildOperation = project.ProjectContext.Services.GetRequiredService<ISimulateOperation>();
            FenviDor.Hmi.Models.Window.HmiWindowHelper.isBuildTask = true;
            // Simulate receives only a file name, so saving first makes that file carry the
            // current edits.
            FsProjectService.SaveCurrentProject();
            // Set before Simulate so this run happens in online mode.
            buildOperation.IsOnLine = true;
            buildOperation.Simulate(project.FileName);
        }

        /// <summary>
        /// 确定此命令是否可以在其当前状态下执行。
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            var project = HmiServices.ProjectService.CurrentProject;
            if (project == null)
                return false;
            // Returns false while a simulation is running, which blocks a second start until
            // IsSimulating clears.
            return !project.Services.GetRequiredService<ISimulateOperation>().IsSimulating;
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
