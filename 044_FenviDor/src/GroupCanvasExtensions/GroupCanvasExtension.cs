using ICSharpCode.WpfDesign.Adorners;

namespace GroupCanvasExtensions
{
	/// <summary>
	/// The group canvas extension.
	/// </summary>
	[global::ICSharpCode.WpfDesign.Extensions.ExtensionFor(
		typeof(global::FenviDor.GraphicsDesigner.Presentation.Shapes.GroupCanvas),
		OverrideExtension  = typeof(global::ResizeThumbAdorners.CanvasResizeAdornerProvider))]
	internal class GroupCanvasExtension : PermanentAdornerProvider
	{
	}
}
