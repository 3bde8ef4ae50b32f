/*
 * Menu command that hands its Run straight to SameWidthAction.Apply, passing nothing and keeping
 * no state.
 */
using ICSharpCode.Core;
using Torvoto.Alignment;


namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class AequilateCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            SameWidthAction.Apply();
        }
    }
}
