/*
 * Constrains resizing of a Bar shape in the designer: the base ResizeOperation computes the new
 * size first, then this override passes it through GetRestrictSize with the current drag alignment
 * unless the bar is clavate.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;

namespace BarResizeOperations
{
	internal class BarResizeOperation : ResizeOperation
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public BarResizeOperation(DesignItem item) : base(item)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ProcessNewSize(ref Size newSize)
		{
			base.ProcessNewSize(ref newSize);
			// A view that is not a Bar, or is null, makes the cast yield null, and the resize
			// fails with ArgumentNullException.
			Bar bar = this.ItemToResize.View as Bar;
			if (bar == null)
			{
				throw new ArgumentNullException("graphic");
			}
			// Clavate bars stretch freely; every other bar shape keeps its proportions.
			if (bar.BarShape != BarShape.Clavate)
			{
				newSize = GraphicAlgorithm.GetRestrictSize(newSize, this.GraphicAlgorithm.DragAlignment, 1.0);
			}
		}
	}
}
