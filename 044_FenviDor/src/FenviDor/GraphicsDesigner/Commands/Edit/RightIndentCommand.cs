/*
 * Menu command forwarding Run to MoveRightOperation.MoveRightOnActiveView, with no arguments and
 * no state of its own.
 */
using ICSharpCode.Core;
using App.Nudging;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class RightIndentCommand : AbstractMenuCommand
    {

        public override void Run()
        {
            MoveRightOperation.MoveRightOnActiveView();
        }
    }
}
