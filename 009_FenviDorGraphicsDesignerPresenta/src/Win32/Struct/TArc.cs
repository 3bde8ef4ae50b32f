/*
 * A four-byte native arc record of two 16-bit angles. The constructor rounds half to even and
 * throws outside the short range.
 */
using System;
using System.Runtime.InteropServices;
namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct
{
	[StructLayout(LayoutKind.Explicit, Pack = 2, Size = 4)]
	public struct TArc
	{
		[FieldOffset(0)]
		public short _ang1;

		[FieldOffset(2)]
		public short _ang2;

		public TArc(double ang1, double ang2)
		{
			_ang1 = Convert.ToInt16(ang1);
			_ang2 = Convert.ToInt16(ang2);
		}
	}
}
