/*
 * Marshals a rectangle item into two unmanaged blocks: the draw parameters with any
 * brush-dependent extended shadow, and a TRectPrm holding the rectangle. GraphItm holds both
 * pointers for freeing on disposal.
 */
using System;
using System.Runtime.InteropServices;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
	internal class RectGraphParam : GraphParam
	{
		private static readonly Int32 RectPrmSize = Marshal.SizeOf(typeof(TRectPrm));

		public RectGraphParam(RectGraphItem graphItem, TShadow? extendedShadow)
		{
			TRectPrm structure = new TRectPrm
			{
				_rt = graphItem.Rect
			};
			DrawPrm drawPrm = GraphParam.GetDrawPrm(graphItem, extendedShadow);
			base.GraphItm = new TGraphItm
			{
				_prm = this.GetDrawParamPtr(drawPrm),
				_gPrm = GraphParam.GetStructurePtr(structure, RectPrmSize)
			};
		}
	}
}
