/*
 * Menu command that invokes the "HMI.OpenHMIGraphLibView" action on the application service.
 */
using Torvoto.Core;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioLibrary
{
    public class BrowseGraphLibCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            AppService.Invoke("HMI.OpenHMIGraphLibView");
        }
    }
}
