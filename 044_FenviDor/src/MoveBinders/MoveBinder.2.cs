/*
 * Creates the view model for a Move shape in a project by resolving MoveViewModel from the IoC
 * container. It passes the view, the model and project services as named arguments.
 */
using FenviDor.Components.Parts.MovePart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using ICSharpCode.WpfDesign;

namespace MoveBinders
{
    internal class MoveBinder : ProjectViewBinderBase<MoveInfo, Move>
    {
        protected override object CreateViewModel(DesignItem designItem, Move view, MoveInfo model, FsProject project)
        {
            // The array holds name and value pairs, each string name followed by its value, taken
            // from the view, the model and the project's graph library and services.
            return Torvoto.Infrastructure.IoC.Resolve<MoveViewModel>(new object[]
            {
                "view", view,
                "model", model,
                "graphLibInfo", project.GraphLib,
                "languageConfigurationService", project.ProjectContext.Services.LanguageConfigurationService,
                "textLibraryService", project.ProjectContext.Services.TextLibraryService
            });
        }
    }
}
