/*
 * Lays the polygon's vertices back to back in one unmanaged block and points a TPolygPrm at it,
 * then marshals that and the draw parameters as the other items do. This class owns the vertex
 * block and frees it in Dispose before the base frees GraphItm's two blocks.
 */
using System;
using System.Runtime.InteropServices;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
	internal class PolygonGraphParam : GraphParam
	{
		private bool _disposed;

		private readonly IntPtr _hGlobal;

		private static readonly Int32 PointSize = Marshal.SizeOf(typeof(TPoint));

		private static readonly Int32 PolygPrmSize = Marshal.SizeOf(typeof(TPolygPrm));

		public PolygonGraphParam(PolygonGraphItem graphItem, TShadow? extendedShadow)
		{
			DrawPrm drawPrm = GraphParam.GetDrawPrm(graphItem, extendedShadow);
			int count = graphItem.Points.Count;
			// The size is PointSize times the count, so five points take 5 × PointSize bytes.
			this._hGlobal = Marshal.AllocHGlobal(PolygonGraphParam.PointSize * count);
			IntPtr hGlobal = this._hGlobal;
			foreach (TPoint current in graphItem.Points)
			{
				// false is passed because the destination is fresh memory holding nothing to free.
				Marshal.StructureToPtr(current, hGlobal, false);
				// IntPtr addition counts bytes, so each step moves exactly one point forward.
				hGlobal += PolygonGraphParam.PointSize;
			}
			TPolygPrm structure = new TPolygPrm
			{
				_rt = graphItem.Rect,
				_nPts = count,
				_pts = this._hGlobal
			};
			base.GraphItm = new TGraphItm
			{
				_prm = this.GetDrawParamPtr(drawPrm),
				_gPrm = GraphParam.GetStructurePtr(structure, PolygonGraphParam.PolygPrmSize)
			};
		}

		protected override void Dispose(bool disposing)
		{
			if (!this._disposed)
			{
				if (this._hGlobal != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(this._hGlobal);
				}
				this._disposed = true;
			}
			base.Dispose(disposing);
		}
	}
}
