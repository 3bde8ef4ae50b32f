/*
 * Menu command that notifies ProjectExecutionService, applies a SameVerticalSpacingAction built
 * from the active surface's design context and primary selection, and registers it for undo.
 */
namespace FenviDor.GraphicsDesigner.Commands.Edit
{

    using ICSharpCode.Core;

    public class SameVerticalSpacingCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            ProjectExecutionService.WorkbenchChanging();
            
            var surface = DesignSurfaceManager.ActiveDesignSurface;
            var selection = surface.PrimarySelection;
            var action = new SameVerticalSpacingAction(surface.DesignContext, selection);
            action.Redo();
            surface.EditingContext.UnitOfWorkFactory.SubmitUndoableAction(action);
        }
    }
}
