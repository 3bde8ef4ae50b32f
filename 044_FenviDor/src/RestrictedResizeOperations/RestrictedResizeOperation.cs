/*
 * Resize operation with no shape check: every size the base ResizeOperation produces is passed
 * through GetRestrictSize with the current drag alignment and 1.0, the call the shape-specific
 * operations make only conditionally.
 */
using System.Windows;
using FenviDor.GraphicsDesigner.Algorithm;
using FenviDor.GraphicsDesigner.Operations.Resize;
using ICSharpCode.WpfDesign;
using System.Runtime.CompilerServices;

namespace RestrictedResizeOperations
{
	internal class RestrictedResizeOperation : ResizeOperation
	{
		[MethodImpl(MethodImplOptions.NoInlining)]
		public RestrictedResizeOperation(DesignItem item) : base(item)
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		protected override void ProcessNewSize(ref Size newSize)
		{
			base.ProcessNewSize(ref newSize);
			newSize = GraphicAlgorithm.GetRestrictSize(newSize, this.GraphicAlgorithm.DragAlignment, 1.0);
		}
	}
}
