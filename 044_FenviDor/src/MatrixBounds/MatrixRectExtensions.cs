/*
 * Computes the axis-aligned rectangle that encloses a rectangle after a matrix transform, by
 * mapping its four corners and taking their extremes.
 */
using System.Windows;
using System.Windows.Media;
using ICSharpCode.WpfDesign.Adorners;
using ICSharpCode.WpfDesign.Designer.Controls;

namespace MatrixBounds
{
    static class MatrixRectExtensions
    {
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static Rect TransformBounds(this Matrix matrix, Rect rect)
        {
            // All four corners are needed because rotation or skew can move any corner to an edge
            // of the result.
            Point[] p = new Point[4];
            p[0] = matrix.Transform(rect.TopLeft);
            p[1] = matrix.Transform(rect.TopRight);
            p[2] = matrix.Transform(rect.BottomRight);
            p[3] = matrix.Transform(rect.BottomLeft);
            double left = p[0].X;
            double top = p[0].Y;
            double right = p[0].X;
            double bottom = p[0].Y;
            // The corners start the bounds at the first one and widen it from the other three.
            for(int i = 1; i < 4; i++) {
                if(p[i].X < left)
                    left = p[i].X;
                if(p[i].Y < top)
                    top = p[i].Y;
                if(p[i].X > right)
                    right = p[i].X;
                if(p[i].Y > bottom)
                    bottom = p[i].Y;
            }
            // For example, a 90° rotation (M12=1, M21=-1) maps (0,0,2,1) to corners spanning x
            // -1..0 and y 0..2, giving (-1,0,1,2).
            return new Rect(left, top, right - left, bottom - top);
        }
    }
}
