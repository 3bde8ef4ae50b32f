/*
 * Adjusts ellipse resizing in the designer: after the base operation computes the size, any
 * ellipse whose EllipseType is not EllipseType.Ellipse has that size passed through
 * GetRestrictSize with the drag alignment, while plain ellipses keep the base result.
 */
using System.Windows;
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using System.Runtime.CompilerServices;

namespace EllipseResizeOperations
{
	internal class EllipseResizeOperation : ResizeOperation
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public EllipseResizeOperation(DesignItem item) : base(item)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ProcessNewSize(ref Size newSize)
		{
			base.ProcessNewSize(ref newSize);
			if ((this.ItemToResize.View as Ellipse).EllipseType != EllipseType.Ellipse)
			{
				newSize = GraphicAlgorithm.GetRestrictSize(newSize, this.GraphicAlgorithm.DragAlignment, 1.0);
			}
		}
	}
}
