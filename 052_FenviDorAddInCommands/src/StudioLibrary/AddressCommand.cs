/*
 * Menu command invoking the "OpenAddressLabelManager" action through the application service.
 */
using Torvoto.Core;
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioLibrary
{
    public class AddressCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            AppService.Invoke("OpenAddressLabelManager");
        }
    }
}
