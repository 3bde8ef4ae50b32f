/*
 * Menu command that asks the application service to run the "HMI.CreateGraph" action.
 */
using Torvoto.Core;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.Darwing
{
    public class CreateGraphCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            AppService.Invoke("HMI.CreateGraph");
        }
    }
}
