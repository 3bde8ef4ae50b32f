/*
 * Menu command that runs a ToBottomAction built from the active surface's design context alone,
 * with no selection argument, and submits it for undo after applying it.
 */
namespace FenviDor.GraphicsDesigner.Commands.Edit
{

    using ICSharpCode.Core;

    public class ToBottomCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            ProjectExecutionService.WorkbenchChanging();
            
            var surface = DesignSurfaceManager.ActiveDesignSurface;
            var action = new ToBottomAction(surface.DesignContext);
            action.Redo();
            surface.EditingContext.UnitOfWorkFactory.SubmitUndoableAction(action);
        }
    }
}
