/*
 * Command that asks the current HMI project's graph library service to batch-add graphs; with no
 * open project it does nothing.
 */
using FenviDor.Hmi.Services;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioLibrary
{
    public class BatchAddGraphsCommand : AbstractCommand
    {
        public override void Run()
        {
            if (HmiServices.ProjectService.CurrentProject != null)
            {
                HmiServices.ProjectService.CurrentProject.Services.ProjectGraphLibraryService.BatchAddGraphs();
            }
        }
    }
}
