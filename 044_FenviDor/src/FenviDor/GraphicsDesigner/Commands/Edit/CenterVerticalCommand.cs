/*
 * Stateless menu command; Run forwards to a static method reached from the global namespace.
 */
using ICSharpCode.Core;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class CenterVerticalCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            global::VerticalCentering.VerticalCenteringAction.ApplyVerticalCentering();
        }
    }
}
