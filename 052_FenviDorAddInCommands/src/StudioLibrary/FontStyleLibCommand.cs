/*
 * Opens the font style library of the current HMI project; when no project is open the command
 * does nothing.
 */
using FenviDor.Hmi.Services;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioLibrary
{
    public class FontStyleLibCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                HmiServices.ProjectService.CurrentProject.Services.FontStyleLibraryService.OpenFontStyleLib();
            }
        }
    }
}
