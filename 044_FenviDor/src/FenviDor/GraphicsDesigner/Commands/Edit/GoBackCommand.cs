/*
 * Menu command that forwards Run to MoveBackwardOperation.Execute2 with no arguments and no state
 * of its own.
 */
using ICSharpCode.Core;
using SendBackwardOperations;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class GoBackCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            MoveBackwardOperation.Execute2();
        }
    }
}
