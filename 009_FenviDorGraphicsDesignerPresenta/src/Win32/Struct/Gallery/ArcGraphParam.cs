/*
 * Copies an arc item's draw parameters, with any extended shadow applied by GetDrawPrm, and a
 * TArcPrm of rectangle and angles into two new unmanaged blocks. GraphItm holds both.
 */
using System;
using System.Runtime.InteropServices;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
	internal class ArcGraphParam : GraphParam
	{
		private static readonly Int32 ArcPrmSize = Marshal.SizeOf(typeof(TArcPrm));

		public ArcGraphParam(ArcGraphItem graphItem, TShadow? extendedShadow)
		{
			DrawPrm drawPrm = GraphParam.GetDrawPrm(graphItem, extendedShadow);
			TArcPrm structure = new TArcPrm
			{
				_rt = graphItem.Rect,
				_arc = graphItem.Arc
			};
			base.GraphItm = new TGraphItm
			{
				_prm = this.GetDrawParamPtr(drawPrm),
				_gPrm = GraphParam.GetStructurePtr(structure, ArcPrmSize)
			};
		}
	}
}
