/*
 * For Scale shapes, replaces the general graphics resize thumb extension: it builds the base with
 * two true flags and returns a GraphicsResizeOperation bound to the extended item as its resize
 * operation.
 */
using FenviDor.GraphicsDesigner.Extensions.Resize;
using FenviDor.GraphicsDesigner.Operations.Resize;

namespace ScaleResizeExtensions
{
	/// <summary>
	/// The scale thumb extension.
	/// </summary>
	[global::ICSharpCode.WpfDesign.Extensions.ExtensionFor(
		typeof(global::FenviDor.GraphicsDesigner.Presentation.Shapes.Scale),
		OverrideExtension = typeof(global::FenviDor.GraphicsDesigner.Extensions.Resize.GraphicsBaseResizeThumbExtension))]
	internal class ScaleResizeThumbExtension : GraphicsBaseResizeThumbExtension
	{
		public ScaleResizeThumbExtension() : base(true, true)
		{
		}

		protected override IResizeOperation CreateResizeOperation()
		{
			return new global::ResizeOperationTypes.GraphicsResizeOperation(this.ExtendedItem);
		}
	}
}
