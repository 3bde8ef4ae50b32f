/*
 * Menu command that asks ComponentLockManager for the active workbench's instance and calls Unlock
 * on it.
 */
using ICSharpCode.Core;
using ComponentLocking;

namespace FenviDor.GraphicsDesigner.Commands.Edit
{
    public class UnlockCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            var comp = ComponentLockManager.GetForActiveWorkbench();
            // A null lookup, such as no matching workbench, makes Run return quietly instead of
            // throwing.
            if (comp != null)
            {
                comp.Unlock();
            }
            else
            {
                return;
            }
        }

    }
}
