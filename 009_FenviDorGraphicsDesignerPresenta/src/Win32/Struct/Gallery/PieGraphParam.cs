/*
 * Copies a pie item's draw parameters, with any brush-dependent extended shadow, and a TPiePrm of
 * rectangle, angles and scale into two unmanaged blocks. Their pointers form GraphItm, and
 * disposal frees them.
 */
using System;
using System.Runtime.InteropServices;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
	internal class PieGraphParam : GraphParam
	{
		private static readonly Int32 PiePrmSize = Marshal.SizeOf(typeof(TPiePrm));

		public PieGraphParam(PieGraphItem graphItem, TShadow? extendedShadow)
		{
			DrawPrm drawPrm = GraphParam.GetDrawPrm(graphItem, extendedShadow);
			TPiePrm structure = new TPiePrm
			{
				_rt = graphItem.Rect,
				_arc = graphItem.Arc,
				_scale = graphItem.Scale
			};
			base.GraphItm = new TGraphItm
			{
				_prm = this.GetDrawParamPtr(drawPrm),
				_gPrm = GraphParam.GetStructurePtr(structure, PiePrmSize)
			};
		}
	}
}
