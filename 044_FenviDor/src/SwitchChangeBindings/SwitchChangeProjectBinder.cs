/*
 * Connects switch-change designer items to their view models within a project. CreateViewModel
 * resolves SwitchChangeViewModel through the IoC container and passes its constructor arguments by
 * name, taking the graphic library and language and text services from the project.
 */
using System.Runtime.CompilerServices;
using Torvoto.Infrastructure;
using FenviDor.Components.Parts.SwitchChangePart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using SwitchChangeViewModel = FenviDor.GraphicsDesigner.Binders.Components.SwitchChangeViewModel;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;

namespace SwitchChangeBindings
{
    internal class SwitchChangeProjectBinder : ProjectViewBinderBase<SwitchChangeInfo, SwitchChange>
    {
        protected override object CreateViewModel(ICSharpCode.WpfDesign.DesignItem designItem, SwitchChange designerItem, SwitchChangeInfo info, FsProject project)
        {
            // Only five of the constructor's seven parameters are named here, so languageService
            // and statusService are not given by this call.
            return IoC.Resolve<SwitchChangeViewModel>(
                "view", designerItem,
                "model", info,
                "graphLibInfo", project.GraphLib,
                "languageConfigurationService", project.ProjectContext.Services.LanguageConfigurationService,
                "textLibraryService", project.ProjectContext.Services.TextLibraryService);
        }
    }
}
