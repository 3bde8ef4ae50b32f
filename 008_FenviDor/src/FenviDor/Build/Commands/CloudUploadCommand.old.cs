/*
 * Opens the cloud upload dialog by showing a new CloudUploadViewModel modally through the window
 * manager resolved from the IoC container.
 */
using System;
using System.Windows.Input;

namespace FenviDor.Build.Commands
{
    public class CloudUploadCommand : ICommand
    {
        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            var windowManager = Infrastructure.IoC.Resolve<Caliburn.Micro.IWindowManager>();
            var viewModel = new Views.CloudUploadViewModel();
            windowManager.ShowDialog(viewModel, null, FenviDor.View.WindowManagerSettings.DefaultShowDialogSettings);
        }

        public bool CanExecute(object parameter)
        {
            // The command stays enabled whatever the project state.
            return true;
        }
    }
}
