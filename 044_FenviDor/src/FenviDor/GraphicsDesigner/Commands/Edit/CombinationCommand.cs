/*
 * Stateless menu command whose Run forwards to a static method reached from the global namespace.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class CombinationCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            global::GroupGraphicsCommands.GroupElementsCommand.ExecuteGroup();
        }
    }
}
