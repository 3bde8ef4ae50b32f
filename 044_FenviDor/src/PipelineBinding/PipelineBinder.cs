/*
 * Binds a Pipeline view to its PipelineInfo part by building a PipelineViewModel from the view,
 * the part, the project's graph library and the designer options.
 */
using FenviDor.Components.Parts.PipelinePart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Services;
using FenviDor.Project;

namespace PipelineBinding
{
    class PipelineBinder : ProjectViewBinderBase<PipelineInfo, Pipeline>
    {
        protected override object CreateViewModel(ICSharpCode.WpfDesign.DesignItem designItem, Pipeline view, PipelineInfo part, FsProject project = null)
        {
            // GraphLib is read from project, so a project must be passed here.
            return new PipelineViewModel(view, part, project.GraphLib, HmiServices.WindowDesignerOptions);
        }
    }
}
