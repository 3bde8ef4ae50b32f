/*
 * Menu command that repairs the database window information of the open project, then
 * reinitialises its windows and components, showing a wait dialog while it works. It needs a
 * current project; without one it shows a warning and stops. Each of the two repair steps gets
 * half of one progress monitor. After the dialog closes, the combined result decides which message
 * is shown.
 */
using ICSharpCode.Core;
using FenviDor.Asynchronous;
using FenviDor.Project;
using FenviDor.Services.Fs;
using FenviDor.Utility;
using StringParser = FenviDor.Services.Fs.StringParser;
using MessageService = FenviDor.Services.Fs.MessageService;

namespace FenviDor.AddIn.Commands.StudioTools
{
    public class DatabaseOperationRecordComponentFixCommand:AbstractMenuCommand
    {
        public override void Run()
        {
            var project = FsProjectService.CurrentProject;
            if (project == null)
            {
                MessageService.ShowWarning("${res:FenviDor.AddIn.InValidProjectFileName}");
                return;
            }
            PerfLog.AddPerfLog("DatabaseOperationRecordComponentFixCommand Run", LogType.PerfLog);
            var messageResLabel = StringParser.Parse("${res:XML.MainMenu.StudioTools.FixTools.DatabaseOperationRecordComponentFix}");
            var isSucceeded = false;
            // The using block closes the wait dialog before the result message below is shown.
            using (IProgressMonitor progress = AsynchronousWaitDialog.ShowWaitDialog(messageResLabel, false, false))
            {
                var hmiProjectFix = new HmiProjectFix(project.ProjectDirectory);
                try
                {
                    // The second step runs only when the first returns true. An exception in
                    // either step leaves isSucceeded false, so it is reported as a failure.
                    isSucceeded = hmiProjectFix.DatabaseWindowInfoFix(progress.CreateSubTask(0.5))
                                  && hmiProjectFix.InitialWindowAndComponent(true, progress.CreateSubTask(0.5));
                }
                catch
                { }
                finally
                {
                    // Windows loaded by the fix object are released whether the steps succeed,
                    // return false or throw.
                    hmiProjectFix.ReleaseAllWindows();
                }
            }

            if (isSucceeded)
            {
                MessageService.ShowMessage("${res:XML.MainMenu.StudioTools.FixTools.FixSucceeded}");
            }
            else
            {
                MessageService.ShowMessage("${res:XML.MainMenu.StudioTools.FixTools.FixFailed}");
            }
        }
    }
}
