/*
 * Launches the FileDecrypt.exe tool from the application's base path, passing the current UI
 * language code as its only command-line argument. The command is always enabled, and WPF
 * re-evaluates it whenever CommandManager.RequerySuggested fires.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Input;
using Torvoto;
using FenviDor;
using FenviDor.Build.Operations;
using FenviDor.Hmi.Services;
using FenviDor.Options;
using FenviDor.Project;
using ICSharpCode.SharpDevelop;
using ICSharpCode.SharpDevelop.Commands;
using ICSharpCode.SharpDevelop.Gui;
using ICSharpCode.SharpDevelop.Project;
using ICSharpCode.SharpDevelop.Project.Commands;


namespace FenviDor.Build.Commands
{
    public class DecryptCommand : ICommand
    {   
        #region ICommand Members

        public void Execute(Object parameter)
        {
            // Start returns as soon as the process is launched, and disposing the Process object
            // only releases its handle. The tool keeps running, and Execute neither waits for it
            // nor reads its exit code.
            using (Process process = new Process())
            {
                process.StartInfo.FileName = Path.Combine((string)PathManager.BaseDirectory, "FileDecrypt.exe");
                process.StartInfo.Arguments = Torvoto.Infrastructure.IoC.Resolve<ICultureOptions>().CurrentLanguage.Code;
                process.StartInfo.WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory;

                process.Start();
            }
            
        }

        public Boolean CanExecute(Object parameter)
        {
            return true;
        }

        public event System.EventHandler CanExecuteChanged
        {
            add { System.Windows.Input.CommandManager.RequerySuggested += value; }
            remove { System.Windows.Input.CommandManager.RequerySuggested -= value; }
        }

        #endregion
    }
}
