/*
 * Menu command whose Run, when invoked through ICSharpCode.Core, forwards with no arguments to
 * SetSameHeightOperation.Execute3.
 */
using ICSharpCode.Core;
using SameHeightOperations;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class AccordantCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            SetSameHeightOperation.Execute3();
        }
    }
}
