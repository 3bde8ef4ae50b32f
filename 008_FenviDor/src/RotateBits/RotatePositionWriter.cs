/*
 * Encodes a nine-way rotation anchor into a uint in place: the vertical part (top, center or
 * bottom) is written by a SetBits call with 16 and the horizontal part (left, center or right) by
 * a call with 20, each as 0, 1 or 2.
 */
using System.Runtime.CompilerServices;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace RotateBits
{
	internal static class RotatePositionWriter
	{
		/// <summary>
		/// NoInlining keeps the JIT from inlining this method into its callers.
		/// </summary>
		[MethodImpl(MethodImplOptions.NoInlining)]
		public static void WriteRotatePosition(RotatePositionType positionType, ref uint value)
		{
			// An enum value with no case here skips both calls and leaves value as passed in.
			switch (positionType)
			{
				// On each axis, center codes 0, Top and Left code 1, and Bottom and Right code 2,
				// so LeftTop writes 1 and 1.
				case RotatePositionType.LeftTop:
					Torvoto.BitHelper.SetBits(ref value, 16, 3, 1);
					Torvoto.BitHelper.SetBits(ref value, 20, 3, 1);
					break;
				case RotatePositionType.CenterTop:
					Torvoto.BitHelper.SetBits(ref value, 16, 3, 1);
					Torvoto.BitHelper.SetBits(ref value, 20, 3, 0);
					break;
				case RotatePositionType.RightTop:
					Torvoto.BitHelper.SetBits(ref value, 16, 3, 1);
					Torvoto.BitHelper.SetBits(ref value, 20, 3, 2);
					break;
				case RotatePositionType.LeftCenter:
					Torvoto.BitHelper.SetBits(ref value, 16, 3, 0);
					Torvoto.BitHelper.SetBits(ref value, 20, 3, 1);
					break;
				case RotatePositionType.Center:
					Torvoto.BitHelper.SetBits(ref value, 16, 3, 0);
					Torvoto.BitHelper.SetBits(ref value, 20, 3, 0);
					break;
				case RotatePositionType.RightCenter:
					Torvoto.BitHelper.SetBits(ref value, 16, 3, 0);
					Torvoto.BitHelper.SetBits(ref value, 20, 3, 2);
					break;
				case RotatePositionType.LeftBottom:
					Torvoto.BitHelper.SetBits(ref value, 16, 3, 2);
					Torvoto.BitHelper.SetBits(ref value, 20, 3, 1);
					break;
				case RotatePositionType.CenterBottom:
					Torvoto.BitHelper.SetBits(ref value, 16, 3, 2);
					Torvoto.BitHelper.SetBits(ref value, 20, 3, 0);
					break;
				case RotatePositionType.RightBottom:
					Torvoto.BitHelper.SetBits(ref value, 16, 3, 2);
					Torvoto.BitHelper.SetBits(ref value, 20, 3, 2);
					break;
			}
		}
	}
}
