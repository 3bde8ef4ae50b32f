/*
 * Supplies the view model for Move shapes in the project view binder scheme. The override resolves
 * a MoveViewModel from the IoC container, passing the view, its MoveInfo model, the project's
 * graph library and the project's language configuration and text library services.
 */
using ICSharpCode.WpfDesign;

using Torvoto.Infrastructure;
using FenviDor.Components.Parts.MovePart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;

namespace Binders.Move
{
    class MoveBinder : ProjectViewBinderBase<MoveInfo, FenviDor.GraphicsDesigner.Presentation.Shapes.Move>
    {
        protected override object CreateViewModel(DesignItem designItem, FenviDor.GraphicsDesigner.Presentation.Shapes.Move view, MoveInfo model, FsProject project)
        {
            // Arguments alternate between a parameter name and its value, so each name must stay
            // next to the value it labels.
            return IoC.Resolve<MoveViewModel>(
                        "view", view, 
                        "model", model,
                        "graphLibInfo", project.GraphLib, 
                        "languageConfigurationService",
                                project.ProjectContext.Services.LanguageConfigurationService,
                        "textLibraryService",
                                project.ProjectContext.Services.TextLibraryService);
        }
    }
}
