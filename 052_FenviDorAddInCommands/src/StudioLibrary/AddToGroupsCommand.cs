/*
 * Menu command whose Run performs no action when invoked.
 */
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioLibrary
{
    public class AddToGroupsCommand : AbstractMenuCommand
    {
        public override void Run()
        {
        }
    }
}
