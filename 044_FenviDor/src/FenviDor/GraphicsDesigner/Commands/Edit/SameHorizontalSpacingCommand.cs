/*
 * Menu command that notifies ProjectExecutionService, then runs a SameHorizontalSpacingAction over
 * the active design surface, passing the surface's primary selection.
 */
namespace FenviDor.GraphicsDesigner.Commands.Edit
{

    using ICSharpCode.Core;

    public class SameHorizontalSpacingCommand : AbstractMenuCommand
    {
        public override void Run()
        {
             ProjectExecutionService.WorkbenchChanging();
            
            var surface = DesignSurfaceManager.ActiveDesignSurface;
            var selection = surface.PrimarySelection;
            var action = new SameHorizontalSpacingAction(surface.DesignContext, selection);
            // Redo applies the change before the action is submitted for undo.
            action.Redo();
            surface.EditingContext.UnitOfWorkFactory.SubmitUndoableAction(action);
        }
    }
}
