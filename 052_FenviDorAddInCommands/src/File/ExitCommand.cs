using FenviDor.Project;
using FenviDor.Services.Fs;
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;

namespace FenviDor.AddIn.Commands.File
{
    /// <summary>
    /// Closes the current project and then the main window; with no open project it closes the main window directly.
    /// </summary>
    public class ExitCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            if (FsProjectService.CurrentProject != null)
            {
                // Subscribed before closing so the handler can close the main window when
                // ProjectClosed is raised.
                FsProjectService.ProjectClosed += FS1ProjectService_ProjectClosed;
                if (FsProjectService.CloseCurrentProject(true))
                {
                    WorkbenchSingleton.MainWindow.Close();
                }
                else
                {
                    // Close was refused, so the handler is removed to keep a later close from
                    // shutting the main window.
                    FsProjectService.ProjectClosed -= FS1ProjectService_ProjectClosed;
                }
            }
            else
            {
                WorkbenchSingleton.MainWindow.Close();
            }
        }

        /// <summary>
        /// Closes the main window when the project reports it has closed.
        /// </summary>
        void FS1ProjectService_ProjectClosed(object sender, FsProjectEventArgs e)
        {
            WorkbenchSingleton.MainWindow.Close();
        }
    }
}
