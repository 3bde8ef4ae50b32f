/*
 * Finds the axis-aligned rectangle that encloses a rectangle after a matrix transform by mapping
 * its four corners and keeping their extreme coordinates.
 */
using System.Windows;
using System.Windows.Media;

internal static class RectTransformExtensions
{
    public static Rect TransformBounds(this Matrix a, Rect b)
    {
        Point[] array = new Point[4];
        // All four corners are needed because rotation or skew can move any corner to an edge.
        array[0] = a.Transform(b.TopLeft);
        array[1] = a.Transform(b.TopRight);
        array[2] = a.Transform(b.BottomRight);
        array[3] = a.Transform(b.BottomLeft);

        double left = array[0].X;
        double right = array[0].X;
        double top = array[0].Y;
        double bottom = array[0].Y;

        for (int i = 1; i < 4; i++)
        {
            if (array[i].X < left)
            {
                left = array[i].X;
            }
            if (array[i].X > right)
            {
                right = array[i].X;
            }
            if (array[i].Y < top)
            {
                top = array[i].Y;
            }
            if (array[i].Y > bottom)
            {
                bottom = array[i].Y;
            }
        }

        // Under a 90° rotation, (0,0,2,1) maps to corners (0,0), (0,2), (-1,2) and (-1,0), which
        // gives (-1,0,1,2).
        return new Rect(left, top, right - left, bottom - top);
    }
}
