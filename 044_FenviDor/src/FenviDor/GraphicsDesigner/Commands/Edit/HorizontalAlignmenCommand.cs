/*
 * Menu command whose Run calls MiddleHorizontalBehavior.RunMiddleHorizontal, passing no arguments
 * and keeping no state of its own.
 */
using ICSharpCode.Core;
using Alignment.MiddleHorizontal;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class HorizontalAlignmenCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            MiddleHorizontalBehavior.RunMiddleHorizontal();
        }
    }
}
