/*
 * Binds an Elbow shape in the designer to its ElbowComponentInfo model by building an
 * ElbowViewModel over the view, the model and the graph library of the current project.
 */
using System.Diagnostics;
using FenviDor.Components.Parts.ElbowPart;
using FenviDor.GraphicsDesigner.Binders;
using FenviDor.GraphicsDesigner.Binders.Components;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.Hmi;
using FenviDor.Project;
using ICSharpCode.WpfDesign;

namespace ElbowBinders
{
	internal class ElbowBinder : ProjectViewBinderBase<ElbowComponentInfo, Elbow>
	{
		#region Overrides of ProjectViewBinderBase<ElbowComponentInfo,Elbow>

		/// <inheritdoc />
		protected override object CreateViewModel(DesignItem designItem, Elbow view, ElbowComponentInfo model,
												  FsProject project)
		{
			// Debug.Assert is compiled out of release builds, so this check only runs in debug
			// builds.
			Debug.Assert(view != null);
			return new ElbowViewModel(view, model, project.GraphLib);
		}

		#endregion
	}
}
