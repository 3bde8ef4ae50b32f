/*
 * Library menu command that invokes the "HMI.CreateGraph" application service action.
 */
using ICSharpCode.Core;
using Torvoto.Core;

namespace FenviDor.AddIn.Commands.StudioLibrary
{
    public class AddGraphCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            AppService.Invoke("HMI.CreateGraph");
        }
    }
}
