/*
 * Menu command that applies a VerticalAlignmentAction built from the active design context and
 * primary selection, then submits it so undo can reverse it.
 */
namespace FenviDor.GraphicsDesigner.Commands.Edit
{

    using ICSharpCode.Core;

    public class VerticalAlignmentCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            ProjectExecutionService.WorkbenchChanging();
            
            var surface = DesignSurfaceManager.ActiveDesignSurface;
            var selection = surface.PrimarySelection;
            var action = new VerticalAlignmentAction(surface.DesignContext, selection);
            action.Redo();
            surface.EditingContext.UnitOfWorkFactory.SubmitUndoableAction(action);
        }
    }
}
