/*
 * Binds a recipe display shape to its part info. The view-model object it returns is built only
 * from the shape and that info.
 */
namespace RecipeDisplayBinding {
	using System.Windows;

	using ICSharpCode.WpfDesign;

	using FenviDor.Project;

	using FenviDor.GraphicsDesigner.Presentation.Shapes;

	using FenviDor.Components.Parts.RecipePart;
	internal class RecipeDisplayBinder : FenviDor.GraphicsDesigner.Binders.ProjectViewBinderBase<FenviDor.Components.Parts.RecipePart.RecipeDisplayInfo, FenviDor.GraphicsDesigner.Presentation.Shapes.RecipeDisplay>
	{
		/// <summary>
		/// The returned object is the RecipeDisplayBinder class in the global RecipeDisplayBinders
		/// namespace, not this class. The design item and project are not used.
		/// </summary>
		protected override object CreateViewModel(DesignItem designItem, RecipeDisplay value, RecipeDisplayInfo Info, FsProject project)
		{
			return new global::RecipeDisplayBinders.RecipeDisplayBinder(value, Info);
		}
	}
}
