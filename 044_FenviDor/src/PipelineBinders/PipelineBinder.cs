/*
 * Binds a Pipeline shape to its PipelineInfo model by building a PipelineViewModel. It passes the
 * view, the model, the project's graph library and the window designer options.
 */
using System.Diagnostics;
using FenviDor.Components.Parts.PipelinePart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi.Options;
using FenviDor.Hmi.Services;
using FenviDor.Project;
using ICSharpCode.WpfDesign;
using PipelineViewModels;

namespace PipelineBinders
{
	internal class PipelineBinder : ProjectViewBinderBase<PipelineInfo, Pipeline>
	{
		#region Overrides of ProjectViewBinderBase<PipelineInfo,Pipeline>

		/// <inheritdoc />
		protected override object CreateViewModel(DesignItem designItem, Pipeline view, PipelineInfo model,
												  FsProject project)
		{
			Debug.Assert(view != null);

			// The options are read from HmiServices, not from the project that is passed in.
			return new PipelineViewModel(view, model, project.GraphLib, HmiServices.WindowDesignerOptions);
		}

		#endregion
	}
}
