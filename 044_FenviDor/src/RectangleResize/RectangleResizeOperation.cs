/*
 * Enforces a 1:1 size for rectangle items whose RectangleType is not plain Rectangle, applied
 * after the base class has worked out the new size.
 */
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Operations.Resize;

namespace RectangleResize
{
	/// <summary>
	/// 矩形拉伸操作：非普通矩形时按1:1比例限制尺寸
	/// </summary>
	class RectangleResizeOperation : ResizeOperation
	{
		public RectangleResizeOperation(DesignItem itemToResize) 
			: base(itemToResize)
		{
		}
		
		protected override void ProcessNewSize(ref Size newSize)
		{
			base.ProcessNewSize(ref newSize);
			
			// The base adjustment runs first, so the ratio limit sees the already-processed size
			// and uses the current drag alignment.
			if ((ItemToResize.View as Rectangle).RectangleType != RectangleType.Rectangle) {
				newSize = GraphicAlgorithm.GetRestrictSize(newSize, GraphicAlgorithm.DragAlignment, 1.0d);
			}
		}

	}
}
