/*
 * Packs a RotatePositionType into a caller-owned uint by calling BitHelper.SetBits twice, once
 * with arguments 16 and 3 and once with 20 and 3.
 */
using System.Runtime.CompilerServices;
using Torvoto;
using FenviDor.GraphicsDesigner.Presentation.Media;
namespace RotationBitEncoding
{
  internal static class RotatePositionWriter
  {
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void EncodeRotatePosition(RotatePositionType position, ref uint bits)
    {
      // The first call takes the horizontal part (0 left, 1 center, 2 right) and the second the
      // vertical part (0 top, 1 center, 2 bottom), so RightBottom writes 2 and 2 and LeftCenter
      // writes 0 and 1. A value with no case falls through with no default, leaving bits
      // unchanged.
      switch (position)
      {
        case RotatePositionType.LeftTop:
          BitHelper.SetBits(ref bits, 16, 3, 0);
          BitHelper.SetBits(ref bits, 20, 3, 0);
          break;
        case RotatePositionType.CenterTop:
          BitHelper.SetBits(ref bits, 16, 3, 1);
          BitHelper.SetBits(ref bits, 20, 3, 0);
          break;
        case RotatePositionType.RightTop:
          BitHelper.SetBits(ref bits, 16, 3, 2);
          BitHelper.SetBits(ref bits, 20, 3, 0);
          break;
        case RotatePositionType.RightCenter:
          BitHelper.SetBits(ref bits, 16, 3, 2);
          BitHelper.SetBits(ref bits, 20, 3, 1);
          break;
        case RotatePositionType.RightBottom:
          BitHelper.SetBits(ref bits, 16, 3, 2);
          BitHelper.SetBits(ref bits, 20, 3, 2);
          break;
        case RotatePositionType.CenterBottom:
          BitHelper.SetBits(ref bits, 16, 3, 1);
          BitHelper.SetBits(ref bits, 20, 3, 2);
          break;
        case RotatePositionType.LeftBottom:
          BitHelper.SetBits(ref bits, 16, 3, 0);
          BitHelper.SetBits(ref bits, 20, 3, 2);
          break;
        case RotatePositionType.LeftCenter:
          BitHelper.SetBits(ref bits, 16, 3, 0);
          BitHelper.SetBits(ref bits, 20, 3, 1);
          break;
        case RotatePositionType.Center:
          BitHelper.SetBits(ref bits, 16, 3, 1);
          BitHelper.SetBits(ref bits, 20, 3, 1);
          break;
      }
    }
  }
}
