/*
 * Binds each PieChart view to its PieChartInfo model through a texts gallery view model fed by the
 * project's graphics library and its language and text services.
 */
using ICSharpCode.WpfDesign;
using Torvoto.Annotations;
using FenviDor.Components.Parts.PieChartPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Project;
using PieChartViewModels;

namespace PieChartBinders
{
    internal class PieChartBinder : ProjectViewBinderBase<PieChartInfo, PieChart>
    {

        /// <summary>
        /// designItem may be null and goes unused; project supplies the graph library and services.
        /// </summary>
        protected override object CreateViewModel([CanBeNull]DesignItem designItem,
            [NotNull]PieChart view,
            [NotNull]PieChartInfo model,
            [NotNull]FsProject project)
        {
            return new PieChartTextsGalleryViewModel(view, model, project.GraphLib, project.ProjectContext.Services.LanguageConfigurationService, project.ProjectContext.Services.TextLibraryService, project.ProjectContext.Services.LanguageService);
        }
    }
}
