/*
 * Menu command that runs a three-step repair on the open project's HMI data. It fixes database
 * window information, reinitialises windows and components with false as the flag (the
 * operation-record command passes true), then calls DeleteBuildCacheWindowSwitch. Without a
 * current project it warns and stops. The steps short-circuit, so a false result skips the
 * remaining steps, and the result message is shown while the wait dialog is still open.
 */
using ICSharpCode.Core;
using ICSharpCode.SharpDevelop.Gui;
using FenviDor.Services.Fs;
using FenviDor.Project;
using FenviDor.Asynchronous;
using FenviDor.Utility;
using StringParser = FenviDor.Services.Fs.StringParser;
using MessageService = FenviDor.Services.Fs.MessageService;

namespace FenviDor.AddIn.Commands.StudioTools
{
    public class DatabaseWindowInfoFixCommand:AbstractMenuCommand
    {
        public override void Run()
        {
            var project = FsProjectService.CurrentProject;
            if (project == null)
            {
                MessageService.ShowWarning("${res:FenviDor.AddIn.InValidProjectFileName}");
                return;
            }
            PerfLog.AddPerfLog("DatabaseWindowInfoFixCommand Run", LogType.PerfLog);
            var messageResLabel = StringParser.Parse("${res:XML.MainMenu.StudioTools.FixTools.DatabaseWindowInfoFix}");
            using (IProgressMonitor progress = AsynchronousWaitDialog.ShowWaitDialog(messageResLabel, false, false))
            {
                var hmiProjectFix = new HmiProjectFix(project.ProjectDirectory);
                try
                {
                    // The first two steps each take half of the progress monitor, so the third
                    // step reports no progress of its own.
                    if (hmiProjectFix.DatabaseWindowInfoFix(progress.CreateSubTask(0.5))
                        && hmiProjectFix.InitialWindowAndComponent(false, progress.CreateSubTask(0.5))
                        && hmiProjectFix.DeleteBuildCacheWindowSwitch())
                    {
                        MessageService.ShowMessage("${res:XML.MainMenu.StudioTools.FixTools.FixSucceeded}");
                    }
                    else
                    {
                        MessageService.ShowMessage("${res:XML.MainMenu.StudioTools.FixTools.FixFailed}");
                    }
                }
                catch
                {

                }
                finally
                {
                    // Loaded windows are always released. An exception in any step ends up in the
                    // empty catch above, so neither message is shown in that case.
                    hmiProjectFix.ReleaseAllWindows();
                }
            }
        }
    }
}
