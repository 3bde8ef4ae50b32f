/*
 * Menu command whose Run method has an empty body, so invoking it has no effect.
 */
using ICSharpCode.Core;

namespace FenviDor.AddIn.Commands.StudioLibrary
{
    public class OpenGroupsCommand : AbstractMenuCommand
    {
        public override void Run()
        {
        }
    }
}
