/*
 * Makes sure an unpacked copy of the bundled AIHelp archive exists under the config directory's AI
 * folder, then passes the path of its index.html to the AI question window. The check runs while a
 * wait dialog shows progress. The extracted folder is deleted and extracted again when the archive
 * is newer than the extracted index.html. Any exception is logged and swallowed, so on failure the
 * window is not shown.
 */
using System;
using System.IO;
using System.Reflection;
using ICSharpCode.Core;
using FenviDor.Asynchronous;
using FenviDor.Services;

namespace FenviDor.AddIn.Commands.AI
{
    public class AIAssistant : AbstractMenuCommand
    {
        #region AbstractMenuCommand 成员
        /// <inheritdoc />
        public override void Run()
        {
            try
            {
                // Declared outside the using block so the path is still available after the wait
                // dialog is disposed, which happens before the window opens.
                var alHtmlPath = string.Empty;
                using (var wm = FenviDor.Services.Fs.AsynchronousWaitDialog.ShowWaitDialog(Services.Fs.StringParser.Parse("${res:Torvoto_AI_Question_Tips}"), false, false))
                {
                    wm.Progress = 0.1D;

                    var helpFilePath = System.IO.Path.Combine(PathManager.HelpDirectory, "AIHelp");

                    FileInfo helpFilePathInfo = null;
                    if (!string.IsNullOrEmpty(helpFilePath))
                    {
                        helpFilePathInfo = new FileInfo(helpFilePath);
                    }
                    var helpDirectoryName = new DirectoryName(Path.Combine(PropertyService.ConfigDirectory, "AI"));

                    if (!Directory.Exists(helpDirectoryName))
                    {
                        Directory.CreateDirectory(helpDirectoryName);
                    }

                    LoggingService.Error("helpDirectoryName===>" + helpDirectoryName);

                    alHtmlPath = Path.Combine(helpDirectoryName, "index.html");
                    FileInfo alHtmlPathInfo = null;

                    if (System.IO.File.Exists(alHtmlPath))
                    {
                        alHtmlPathInfo = new FileInfo(alHtmlPath);
                    }

                    wm.Progress = 0.5D;
                    
                    // Refresh rule: both files must exist and the extracted page must be older.
                    // For example, an archive written today and an index.html written last month
                    // clears the folder. If deletion fails, index.html remains and no extraction
                    // follows.
                    if (alHtmlPathInfo != null && helpFilePathInfo != null && alHtmlPathInfo.LastWriteTime < helpFilePathInfo.LastWriteTime)
                    {
                        try
                        {
                            Directory.Delete(helpDirectoryName, true);
                        }
                        catch
                        {
                            // ignored
                        }
                    }

                    // Covers a first run, where nothing has been extracted yet, and the case where
                    // the stale folder was just deleted.
                    if (!System.IO.File.Exists(alHtmlPath))
                    {
                        wm.Progress = 0.8D;
                        if (!string.IsNullOrEmpty(helpFilePath))
                        {
                            DefaultContextualHelpService.UnZip(new FileName(helpFilePath),helpDirectoryName);
                        }
                    }

                    wm.Progress = 1D;
                }

                LoggingService.Error("alHtmlPath===>" + alHtmlPath);
                Torvoto.Infrastructure.IoC.Resolve<AIQuestionIntelManager>().ShowAIQuestionIntel(alHtmlPath);
            }
            catch (TargetInvocationException tie)
            {
                LoggingService.Error("TargetInvocationException===>" + tie.InnerException?.Message);
                LoggingService.Error("TargetInvocationException Stack===>" + tie.StackTrace);
            }
            catch (Exception ex)
            {
                LoggingService.Error("AIAssistant Exception===>" + ex.Message);
                LoggingService.Error("Exception Stack===>" + ex.StackTrace);
            }
            
        }

        #endregion
    }
}
