/*
 * Menu command with no state of its own; Run forwards to a static method reached from the global
 * namespace.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class CenterHorizontalCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            global::Alignment.CenterHorizontal.CenterHorizontalBehavior.RunCenterHorizontal();
        }
    }
}
