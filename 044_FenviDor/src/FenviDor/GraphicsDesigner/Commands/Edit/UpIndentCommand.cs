/*
 * Menu command forwarding Run to MoveUpOperation.MoveUpOnActiveView with no arguments and no state
 * of its own.
 */
using ICSharpCode.Core;
using App.Arranging;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class UpIndentCommand : AbstractMenuCommand
    {

        public override void Run()
        {
            MoveUpOperation.MoveUpOnActiveView();
        }
    }
}
