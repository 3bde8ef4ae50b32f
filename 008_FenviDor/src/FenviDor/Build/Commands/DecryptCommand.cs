/*
 * Runs the external FileDecrypt.exe from PathManager.BaseDirectory and passes the current
 * culture's language code as its single argument; the command is always enabled.
 */
using System;
using System.Diagnostics;
using System.Windows.Input;
using FenviDor.Options;

namespace FenviDor.Build.Commands
{
    public class DecryptCommand : ICommand
    {
        public void Execute(object parameter)
        {
            using (Process process = new Process())
            {
                process.StartInfo.FileName = System.IO.Path.Combine((string)PathManager.BaseDirectory, "FileDecrypt.exe");
                process.StartInfo.Arguments = Torvoto.Infrastructure.IoC.Resolve<ICultureOptions>().CurrentLanguage.Code;
                process.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;
                // Start returns without waiting. Disposing the Process at the end of the using
                // block releases only the handle, so the launched program keeps running.
                process.Start();
            }
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }

        public event EventHandler CanExecuteChanged
        {
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
