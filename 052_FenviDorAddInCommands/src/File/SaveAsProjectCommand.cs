/*
 * Runs the save-as flow. Only ProjectLoadException is caught and shown with the open-failure
 * caption, and any other exception propagates.
 */
using ICSharpCode.Core;
using FenviDor.Project;

namespace FenviDor.AddIn.Commands.File
{
    public class SaveAsProjectCommand : AbstractMenuCommand
    {
        #region AbstractMenuCommand 成员

        public override void Run()
        {
            try
            {
                FsProjectService.SaveTo();
            }
            catch (FenviDor.Hmi.Project.ProjectLoadException ex)
            {
                ICSharpCode.Core.MessageService.ShowMessage(ex.Message, StringParser.Parse("${res:OpenProjectFailedCaption}"));
            }
        }

        #endregion
    }
}
