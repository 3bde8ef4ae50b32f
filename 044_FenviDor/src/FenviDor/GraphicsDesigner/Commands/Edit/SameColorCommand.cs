/*
 * Menu command whose Run body is empty, so invoking it changes nothing.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class SameColorCommand : AbstractMenuCommand
    {
        public override void Run()
        {
        }
    }
}
