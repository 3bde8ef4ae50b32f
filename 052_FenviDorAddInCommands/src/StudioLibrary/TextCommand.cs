/*
 * Menu command invoking the "HMI.OpenTextLib" action through the application service.
 */
using Torvoto.Core;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioLibrary
{
    public class TextCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            AppService.Invoke("HMI.OpenTextLib");
        }
    }
}
