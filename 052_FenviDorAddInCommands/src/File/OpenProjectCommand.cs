/*
 * Delegates opening a project entirely to FsProjectService.
 */
using ICSharpCode.Core;
using FenviDor.Project;

namespace FenviDor.AddIn.Commands.File
{
    public class OpenProjectCommand : AbstractMenuCommand
    {
        #region AbstractMenuCommand 成员

        public override void Run()
        {
            FsProjectService.OpenProject();
        }

        #endregion
    }
}
