/*
 * Menu command that notifies ProjectExecutionService, creates a TopAlignmentAction from the active
 * surface's context and primary selection, applies it with Redo and submits it as undoable.
 */
namespace FenviDor.GraphicsDesigner.Commands.Edit
{

    using ICSharpCode.Core;

    public class TopAlignmentCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            ProjectExecutionService.WorkbenchChanging();
            
            var surface = DesignSurfaceManager.ActiveDesignSurface;
            var selection = surface.PrimarySelection;
            var action = new TopAlignmentAction(surface.DesignContext, selection);
            action.Redo();
            surface.EditingContext.UnitOfWorkFactory.SubmitUndoableAction(action);
        }
    }
}
