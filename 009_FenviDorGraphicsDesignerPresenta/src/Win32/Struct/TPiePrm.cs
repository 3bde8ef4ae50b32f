/*
 * A sixteen-byte native pie record: rectangle at offset 0, angles at 8 and scale at 12.
 */
using System.Runtime.InteropServices;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct
{
	[StructLayout(LayoutKind.Explicit, Size = 16)]
	public class TPiePrm
	{
		[FieldOffset(0)]
		public TRect _rt;

		[FieldOffset(8)]
		public TArc _arc;

		[FieldOffset(12)]
		public int _scale;
	}
}
