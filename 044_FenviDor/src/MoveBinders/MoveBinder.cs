/*
 * Project binder for Move shapes that builds the view model by resolving MoveViewModel from the
 * IoC container. It passes the view, the model, the project's graphics library and two project
 * services: language configuration and the text library.
 */
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using FenviDor.Components.Parts.MovePart;
using ICSharpCode.WpfDesign;
using Torvoto.Infrastructure;
using MoveViewModel = FenviDor.GraphicsDesigner.Binders.Components.MoveViewModel;

namespace MoveBinders
{
    internal class MoveBinder : ProjectViewBinderBase<MoveInfo, Move>
    {
        protected override object CreateViewModel(DesignItem designItem, Move view, MoveInfo hmiObject, FsProject project)
        {
            // The array alternates a name string and its value, giving five named arguments for
            // the resolved instance. The design item is not used.
            return
                IoC.Resolve<MoveViewModel>(
                    new object[]
                    {
                        "view", view,
                        "model", hmiObject,
                        "graphLibInfo", project.GraphLib,
                        "languageConfigurationService", project.ProjectContext.Services.LanguageConfigurationService,
                        "textLibraryService", project.ProjectContext.Services.TextLibraryService
                    });
        }
    }
    
}
