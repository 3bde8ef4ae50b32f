/*
 * Saves the current project after checking the disk that holds the project directory. When space
 * is insufficient, a warning is shown and nothing is saved.
 */
using FenviDor.Project;
using ICSharpCode.Core;
using FenviDor.Hmi.Services;
using FenviDor.Services;
using FenviDor.Services.Fs;

namespace FenviDor.AddIn.Commands.File
{
    public class SaveProjectCommand : AbstractMenuCommand
    {
        #region AbstractMenuCommand 成员

        public override void Run()
        {
            var path =  HmiServices.ProjectService.CurrentProject?.ProjectInformation.ProjectDirectory;
            // With no project open, path is null, so the disk check is skipped and
            // SaveCurrentProject is still called.
            if (path != null && !DiskSpaceHelper.CheckDiskSpace(path))
            {
                Services.Fs.MessageService.ShowWarning(Services.Fs.StringParser.Parse("${res:InsufficientDiskSpace}"));
                return;
            }
            FsProjectService.SaveCurrentProject();
        }

        #endregion
    }
}
