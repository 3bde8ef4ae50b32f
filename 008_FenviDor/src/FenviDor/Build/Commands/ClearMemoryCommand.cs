/*
 * Opens a modal clear-memory dialog for the current project, using the project's
 * optimization-service flag as a guard so a second dialog of this kind is not opened while one is
 * showing. Execute returns early when there is no project or the flag is already set. Otherwise it
 * sets the flag, blocks in ShowDialog, and then clears the flag. CanExecute always returns true,
 * so this guard lives entirely in Execute.
 */
using System;
using System.Windows.Input;
using Torvoto.Infrastructure;
using IoC = Torvoto.Infrastructure.IoC;
using Caliburn.Micro;
using FenviDor.View;
using FenviDor.Build.Views;
using FenviDor.Hmi.Project;
using FenviDor.Hmi.Services;

namespace FenviDor.Build.Commands
{
    public class ClearMemoryCommand : ICommand
    {
        #region ICommand 成员

        /// <summary>
        /// 定义在调用此命令时调用的方法。
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            if (HmiServices.ProjectService.CurrentProject == null)
            {
                return;
            }
            // A set flag means this dialog is already open, so a repeated invocation does nothing.
            if (HmiServices.ProjectService.CurrentProject.Services.AutoSystemOptimzieService.IsOpenSystemOptimize)
            {
                return;
            }
            HmiServices.ProjectService.CurrentProject.Services.AutoSystemOptimzieService.IsOpenSystemOptimize = true;
            var vm = new ClearMemoryViewModel();
            // ShowDialog blocks until the dialog closes, so the flag below is reset only after the
            // user finishes with it.
            IoC.Resolve<IWindowManager>().ShowDialog(vm, null, WindowManagerSettings.DefaultShowDialogSettings);
            HmiServices.ProjectService.CurrentProject.Services.AutoSystemOptimzieService.IsOpenSystemOptimize = false;
        }

        /// <summary>
        /// 确定此命令是否可以在其当前状态下执行。
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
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
