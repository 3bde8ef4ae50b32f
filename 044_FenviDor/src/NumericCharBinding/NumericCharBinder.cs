/*
 * Builds the designer view model for a numeric character shape. It pairs the shape and its part
 * info with the graph library, which it reads from the project.
 */
namespace NumericCharBinding {
	using System.Windows;

	using ICSharpCode.WpfDesign;

	using FenviDor.Project;

	using FenviDor.GraphicsDesigner.Binders.Components;

	using FenviDor.GraphicsDesigner.Presentation.Shapes;

	using FenviDor.Components.Parts.NumericCharPart;
	internal class NumericCharBinder : FenviDor.GraphicsDesigner.Binders.ProjectViewBinderBase<FenviDor.Components.Parts.NumericCharPart.NumericCharInfo, FenviDor.GraphicsDesigner.Presentation.Shapes.NumericChar>
	{
		protected override object CreateViewModel(DesignItem designItem, NumericChar value, NumericCharInfo Info, FsProject project)
		{
			return new FenviDor.GraphicsDesigner.Binders.Components.NumericCharViewModel(value, Info, ((FenviDor.HMI.GraphLibInfo)GetGraphLib(project)));
		}

		/// <summary>
		/// Casts the argument to FsProject and returns its GraphLib. A project of any other type
		/// throws InvalidCastException.
		/// </summary>
		internal static object GetGraphLib(object a)
		{
			return ((FenviDor.Project.FsProject)a).GraphLib;
		}
	}
}
