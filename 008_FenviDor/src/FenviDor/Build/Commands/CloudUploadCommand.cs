/*
 * Opens the cloud upload dialog: Execute resolves the window manager from the IoC container and
 * shows a new CloudUploadViewModel modally with the default dialog settings.
 */
namespace FenviDor.Build.Commands
{
    using System;
    using System.Windows.Input;
    using Caliburn.Micro;

    using Torvoto.Infrastructure;
    using IoC = Torvoto.Infrastructure.IoC;

    using FenviDor.Build.Views;

    using FenviDor.View;

    /// <summary>
    /// 云上传命令
    /// </summary>
    public class CloudUploadCommand : ICommand
    {
        /// <summary>
        /// 执行方法
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            IWindowManager windowManager = IoC.Resolve<IWindowManager>();
            // A fresh view model is built on each run, so no dialog state carries over between
            // uploads.
            CloudUploadViewModel viewModel = new CloudUploadViewModel();
            windowManager.ShowDialog(viewModel, null, WindowManagerSettings.DefaultShowDialogSettings);
        }

        /// <summary>
        /// 能否执行方法
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            // Always enabled, and CanExecuteChanged is never raised, so bound controls have
            // nothing to requery.
            return true;
        }

        /// <summary>
        /// 执行改变事件
        /// </summary>
        public event EventHandler CanExecuteChanged;
    }
}
