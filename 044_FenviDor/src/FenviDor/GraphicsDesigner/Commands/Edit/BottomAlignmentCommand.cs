/*
 * Menu command whose Run calls BottomAlignBehavior.RunBottomAlignment; the command passes no
 * arguments and keeps no state.
 */
using ICSharpCode.Core;
using Alignment.Bottom;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class BottomAlignmentCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            BottomAlignBehavior.RunBottomAlignment();
        }
    }
}
