/*
 * Menu command whose Run calls LeftAlignBehavior.RunLeftAlignment with no arguments; the command
 * itself keeps no state.
 */
using ICSharpCode.Core;
using Alignment.Left;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class LeftAlignmentCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            LeftAlignBehavior.RunLeftAlignment();
        }
    }
}
