/*
 * Computes the area covered by all leaf descendants of a graphic, shifting each one into the top
 * graphic's coordinates by the X and Y of every container it sits in.
 */
using System;
using System.Linq;
using System.Windows;
using Torvoto.Annotations;

namespace FenviDor.GraphicAdapters
{
    internal static class GraphicUtils
    {
        public static Rect GetChildrenBoundsExcludeBorder([NotNull] IGraphicGeometry graphic)
        {
            var rect = GetDescendantBoundsExcludeBorderCore(graphic, new Vector());
            // A graphic with no children yields Rect.Empty, which is turned into a zero-size Rect
            // at the origin, so callers never receive Rect.Empty.
            if (!rect.IsEmpty)
            {
                return rect;
            }

            return new Rect();
        }

        private static Rect GetDescendantBoundsExcludeBorderCore([NotNull] IGraphicGeometry graphic, Vector offset)
        {
            if (graphic == null)
            {
                throw new ArgumentNullException("graphic");
            }

            var bounds = Rect.Empty;
            // Example: a group at (10,20) holding a leaf with relative bounds (5,5,30,40) is
            // recursed with offset (10,20), which gives (15,25,30,40), and the result is then
            // shifted again by this level's offset. A container's own size is not counted. A
            // container with no children is measured as a leaf. The IsEmpty check avoids calling
            // Offset on an empty Rect, which throws.
            foreach (var childGraphic in graphic.Children)
            {
                if (childGraphic.Children.Any())
                {
                    var newOffset = new Vector(childGraphic.X, childGraphic.Y);
                    var descendantBoundsDto = GetDescendantBoundsExcludeBorderCore(childGraphic, newOffset);
                    if (!descendantBoundsDto.IsEmpty)
                    {
                        descendantBoundsDto.Offset(offset);
                        bounds.Union(descendantBoundsDto);
                    }
                }
                else
                {
                    var boundsRelativeToParentExcludeBorder = childGraphic.GetBoundsRelativeToParentExcludeBorder();
                    boundsRelativeToParentExcludeBorder.Offset(offset);
                    bounds.Union(boundsRelativeToParentExcludeBorder);
                }
            }

            return bounds;
        }
    }
}
