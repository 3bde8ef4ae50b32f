/*
 * Menu command that applies a ToTopAction, which receives only the design context and not the
 * selection, then submits it to the undo system.
 */
namespace FenviDor.GraphicsDesigner.Commands.Edit
{

    using ICSharpCode.Core;

    public class ToTopCommand : AbstractMenuCommand
    {
        public override void Run()
        {
            ProjectExecutionService.WorkbenchChanging();
            
            var surface = DesignSurfaceManager.ActiveDesignSurface;
            var action = new ToTopAction(surface.DesignContext);
            action.Redo();
            surface.EditingContext.UnitOfWorkFactory.SubmitUndoableAction(action);
        }
    }
}
