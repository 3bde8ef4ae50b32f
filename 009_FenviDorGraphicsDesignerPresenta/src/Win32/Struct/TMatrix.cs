/*
 * A single-precision native copy of a 2D affine matrix. The A fields hold M11, M12, M21 and M22,
 * and the B fields hold the offsets. Convert narrows to float, so ReConvert may not return the
 * exact original values.
 */
using System;
using System.Windows.Media;
using Torvoto.Presentation;

namespace FenviDor.GraphicsDesigner.Presentation.Win32.Struct
{
	public struct TMatrix
	{
		public Single _mA00;

		public Single _mA01;

		public Single _mA10;

		public Single _mA11;

		public Single _mB0;

		public Single _mB1;

		public Matrix ReConvert()
		{
			return new Matrix((Double)this._mA00, (Double)this._mA01, (Double)this._mA10, (Double)this._mA11, (Double)this._mB0, (Double)this._mB1);
		}

		public static TMatrix Convert(Matrix matrix)
		{
			return new TMatrix
			{
				_mA00 = (Single)matrix.M11,
				_mA01 = (Single)matrix.M12,
				_mA10 = (Single)matrix.M21,
				_mA11 = (Single)matrix.M22,
				_mB0 = (Single)matrix.OffsetX,
				_mB1 = (Single)matrix.OffsetY
			};
		}
	}
}
