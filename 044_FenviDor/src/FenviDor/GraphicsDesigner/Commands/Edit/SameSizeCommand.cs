/*
 * Menu command that builds a SameSizeAction from the active surface's context and primary
 * selection after notifying ProjectExecutionService.
 */
namespace FenviDor.GraphicsDesigner.Commands.Edit
{

    using ICSharpCode.Core;

    public class SameSizeCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            ProjectExecutionService.WorkbenchChanging();
            
            var surface = DesignSurfaceManager.ActiveDesignSurface;
            var selection = surface.PrimarySelection;
            var action = new SameSizeAction(surface.DesignContext, selection);
            action.Redo();
            // The action has already been applied by Redo, so submitting it records the change as
            // a single undoable step.
            surface.EditingContext.UnitOfWorkFactory.SubmitUndoableAction(action);
        }
    }
}
