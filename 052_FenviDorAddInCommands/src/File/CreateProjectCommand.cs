/*
 * Menu command that starts project creation through the project service and shows a failed load to
 * the user instead of letting it escape.
 */
using FenviDor.Hmi.Project;
using FenviDor.Project;
using FenviDor.Services.Fs;
using ICSharpCode.Core;
using Torvoto.Presentation.Services;

namespace FenviDor.AddIn.Commands.File
{
    public class CreateProjectCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            try
            {
                FsProjectService.CreateProject();
            }
            catch (ProjectLoadException ex)
            {
                Torvoto.Presentation.Services.MessageService.Show((ex).Message,
                    ICSharpCode.Core.StringParser.Parse("${res:CreateProjectFailedCaption}"));
            }
          
        }
    }
}
