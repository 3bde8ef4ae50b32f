/*
 * Rectangle transform contract: Start with a Rect, Transform rects, then Complete.
 */
using System.Windows;

namespace RectangleTransforms
{
    internal interface IRectangleTransform
    {
        void Start(Rect rect);

        Rect Transform(Rect rect);

        void Complete();
    }
}
