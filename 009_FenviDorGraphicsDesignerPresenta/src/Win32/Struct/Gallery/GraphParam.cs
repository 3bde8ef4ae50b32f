/*
 * Base for objects that own unmanaged copies of native drawing structures. Subclasses fill
 * GraphItm through GetDrawParamPtr and GetStructurePtr, each of which allocates an HGlobal block
 * and marshals a structure into it. Dispose frees both of GraphItm's blocks once. GetDrawPrm adds
 * the extended shadow only when the item's draw parameters use a brush.
 */
using System;
using System.Runtime.InteropServices;
using Torvoto;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct.Gallery
{
	public abstract class GraphParam : DisposableResource
	{
		private bool _disposed;

		protected static readonly int DrawParamSize = Marshal.SizeOf(typeof(DrawPrm));

		public TGraphItm GraphItm
		{
			get;
			protected set;
		}

		protected IntPtr GetDrawParamPtr(DrawPrm drawPrm)
		{
			return GraphParam.GetStructurePtr(drawPrm, DrawParamSize);
		}

		protected static IntPtr GetStructurePtr(object structure, int size)
		{
			IntPtr intPtr = Marshal.AllocHGlobal(size);
			try
			{
				Marshal.StructureToPtr(structure, intPtr, true);
			}
			catch (Exception)
			{
				// Freeing the block here means a failed marshal leaks nothing before the exception
				// propagates.
				Marshal.FreeHGlobal(intPtr);
				throw;
			}
			return intPtr;
		}

		protected override void Dispose(bool disposing)
		{
			if (!this._disposed)
			{
				// The zero checks cover a subclass that returned before setting GraphItm, as
				// PicGraphParam does when there is no image data.
				if (this.GraphItm._prm != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(this.GraphItm._prm);
				}
				if (this.GraphItm._gPrm != IntPtr.Zero)
				{
					Marshal.FreeHGlobal(this.GraphItm._gPrm);
				}
				this._disposed = true;
			}
			base.Dispose(disposing);
		}

		protected static DrawPrm GetDrawPrm(GraphParamGeneratorBase graphItem, TShadow? extendedShadow)
		{
			if (extendedShadow.HasValue)
			{
				if (graphItem.DrawPrm.IsUseBrush())
				{
					return GraphParam.GetExtendedShadowDrawPrm(graphItem, extendedShadow.Value);
				}
			}
			return graphItem.DrawPrm;
		}

		protected static DrawPrm GetExtendedShadowDrawPrm(GraphParamGeneratorBase graphItem, TShadow extendedShadow)
		{
			DrawPrm result = graphItem.DrawPrm;
			result.UseShadow();
			result._shd = extendedShadow;
			return result;
		}
	}
}
