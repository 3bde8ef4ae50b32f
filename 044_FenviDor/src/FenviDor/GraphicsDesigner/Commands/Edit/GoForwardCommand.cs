/*
 * Menu command forwarding Run to Forwarding.BringForwardCommand.ApplyForward, written with
 * global:: so lookup starts at the root namespace.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class GoForwardCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            global::Forwarding.BringForwardCommand.ApplyForward();
        }
    }
}
