/*
 * Stateless menu command; Run forwards to a static method reached from the global namespace.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class UpAndDownCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            global::GraphicsFlipping.FlipVerticalAction.ExecuteCommand();
        }
    }
}
