/*
 * Menu command that runs the variable tag index repair on the open project, but only after several
 * checks. A project must be open, and the VariableTagSupportMultiArray app setting must parse as
 * true. If the system settings already hold a non-empty VariableTagIndexFixCommand entry, the user
 * must confirm a repeat run. It then closes all views with saving and runs the repair under a wait
 * dialog using the whole progress monitor. The result is reported after the dialog closes.
 */
using ICSharpCode.Core;
using FenviDor.Services.Fs;
using FenviDor.Project;
using FenviDor.Asynchronous;
using System.Configuration;
using FenviDor.DAL;
using FenviDor.Workbench;
using FenviDor.Utility;
using StringParser = FenviDor.Services.Fs.StringParser;
using MessageService = FenviDor.Services.Fs.MessageService;

namespace FenviDor.AddIn.Commands.StudioTools
{
    /// <summary>
    /// 变量及绑定变量位置索引修复
    /// </summary>
    /// <remarks>
    /// 数组变量升级为多维数组绑定变量
    /// </remarks>
	/// <seealso cref="FenviDor.AddIn.Commands.StudioTools.VariableTagIndexFixCommand" />
    public class VariableTagIndexFixCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            var project = FsProjectService.CurrentProject;
            if (project == null)
            {
                MessageService.ShowWarning("${res:FenviDor.AddIn.InValidProjectFileName}");
                return;
            }
			// A missing or unparsable setting counts as false, so the command is refused unless
			// the value parses as true; bool.TryParse ignores case.
			if(bool.TryParse(ConfigurationManager.AppSettings["VariableTagSupportMultiArray"],out bool support) == false
				 || support == false)
			{
                MessageService.ShowWarning("${res:FenviDor.AddIn.Commands.StudioTools.VariableTagIndexFixCommand.NoSupport}");
                return;
			}
            // A non-empty value under this key marks an earlier run, so the user is asked before
            // repeating; declining ends the command with nothing changed.
            if (!string.IsNullOrEmpty(SystemSettingDAL.GetSystemSettingByKey("VariableTagIndexFixCommand")))
            {
                if (!MessageService.AskQuestion("${res:FenviDor.AddIn.Commands.StudioTools.VariableTagIndexFixCommand.ConfirmToFixAgain}", "${res:MessageBox_CaptionTip}"))
                {
                    return;
                }
            }

            // All views are closed and saved before the fix object is created over the project
            // directory.
            Services.Fs.Workbench.CloseAllViewsAndSave();
            PerfLog.AddPerfLog("VariableTagIndexFixCommand Run", LogType.PerfLog);
            var messageResLabel = StringParser.Parse("${res:XML.MainMenu.StudioTools.FixTools.VariableTagIndexFix}");
            var isSucceeded = false;
            using (IProgressMonitor progress = AsynchronousWaitDialog.ShowWaitDialog(messageResLabel, false, false))
            {
                var hmiProjectFix = new HmiProjectFix(project.ProjectDirectory);
                try
                {
                    // Unlike the database fix commands, the repair gets the whole monitor rather
                    // than a sub-task. An exception leaves isSucceeded false.
                    isSucceeded = hmiProjectFix.VariableTagIndexFix(progress);
                }
                catch
                { }
                finally
                {
                    // Loaded windows are released on every path, including when the repair throws.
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
