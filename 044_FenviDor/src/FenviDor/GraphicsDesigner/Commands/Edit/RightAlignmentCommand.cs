/*
 * Menu command that notifies ProjectExecutionService, builds a RightAlignmentAction from the
 * active surface's design context and primary selection, applies it with Redo and submits it as
 * one undoable action.
 */
namespace FenviDor.GraphicsDesigner.Commands.Edit
{

    using ICSharpCode.Core;

    public class RightAlignmentCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            ProjectExecutionService.WorkbenchChanging();

            var surface = DesignSurfaceManager.ActiveDesignSurface;
            var selection = surface.PrimarySelection;
            var action = new RightAlignmentAction(surface.DesignContext, selection);
            action.Redo();
            surface.EditingContext.UnitOfWorkFactory.SubmitUndoableAction(action);
        }
    }
}
