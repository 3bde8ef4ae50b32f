/*
 * Menu command that closes the current project through FsProjectService, passing the flag true.
 */
using ICSharpCode.Core;
using FenviDor.Project;

namespace FenviDor.AddIn.Commands.File
{
    public class CloseProjectCommand: AbstractMenuCommand
    {
        public override void Run()
        {
            FsProjectService.CloseCurrentProject(true);
        }
    }
}
