/*
 * Maps a rotation position onto two small fields of a caller-owned flags word by calling
 * BitHelper.SetBits twice, once with 16 and once with 20 as its second argument. The nine listed
 * positions each get a distinct pair of values drawn from 0, 1 and 2, so together the two fields
 * identify the position.
 */
using System.Runtime.CompilerServices;
using Torvoto;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace RotationEncoding;

internal static class RotationBitEncoder
{
    /// <summary>
    /// The attribute keeps the JIT from inlining this method into its callers.
    /// </summary>
    [MethodImpl(MethodImplOptions.NoInlining)]
    public static void EncodeRotation(
    RotatePositionType rotatePosition,
    ref uint flags)
    {
        // A position not listed below matches no case, so flags is returned unchanged.
        switch (rotatePosition)
        {
            // Each case writes both fields, so values from an earlier encoding are overwritten
            // rather than merged.
            case RotatePositionType.ToRightTop:
                BitHelper.SetBits(ref flags, 16, 3, 1);
                BitHelper.SetBits(ref flags, 20, 3, 1);
                break;
            case RotatePositionType.ToVertical:
                BitHelper.SetBits(ref flags, 16, 3, 1);
                BitHelper.SetBits(ref flags, 20, 3, 0);
                break;
            case RotatePositionType.ToLeftTop:
                BitHelper.SetBits(ref flags, 16, 3, 1);
                BitHelper.SetBits(ref flags, 20, 3, 2);
                break;
            case RotatePositionType.FromLeftBottom:
                BitHelper.SetBits(ref flags, 16, 3, 0);
                BitHelper.SetBits(ref flags, 20, 3, 0);
                break;
            case RotatePositionType.FromRightTop:
                BitHelper.SetBits(ref flags, 16, 3, 0);
                BitHelper.SetBits(ref flags, 20, 3, 1);
                break;
            case RotatePositionType.ToRightBottom:
                BitHelper.SetBits(ref flags, 16, 3, 0);
                BitHelper.SetBits(ref flags, 20, 3, 2);
                break;
            case RotatePositionType.FromLeftTop:
                BitHelper.SetBits(ref flags, 16, 3, 2);
                BitHelper.SetBits(ref flags, 20, 3, 0);
                break;
            case RotatePositionType.ToLeftBottom:
                BitHelper.SetBits(ref flags, 16, 3, 2);
                BitHelper.SetBits(ref flags, 20, 3, 1);
                break;
            case RotatePositionType.ToHorizontal:
                BitHelper.SetBits(ref flags, 16, 3, 2);
                BitHelper.SetBits(ref flags, 20, 3, 2);
                break;
        }
    }
}
