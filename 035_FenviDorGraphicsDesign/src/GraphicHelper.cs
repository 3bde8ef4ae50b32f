/*
 * Computes the union of the bounds of all graphics nested under a container, expressed in that
 * container's coordinate space. It recurses into child containers but uses only their contents,
 * not the child container's own bounds. The public overload starts the walk with a zero offset and
 * turns an empty result into default(Rect).
 */
using System.Windows;
using Torvoto.Annotations;

namespace FenviDor.GraphicsDesign
{
    public static class GraphicHelper
    {
        public static Rect GetDescendantBoundsExcludeBorder([NotNull] IGraphicContainer graphicContainer)
        {
            var ret = GetDescendantBoundsExcludeBorder(graphicContainer, new Vector());
            // Rect.Empty has infinite coordinates and negative-infinite size. Returning
            // default(Rect) instead gives a zero-sized rectangle at the origin when no leaf
            // graphic was found.
            if (ret.IsEmpty) return default(Rect);
            return ret;
        }

        /// <summary>
        /// 返回包含所有子图元(包括子图元的子图元)的外部边界
        /// 不包括子容器的外边框
        /// </summary>
        private static Rect GetDescendantBoundsExcludeBorder(
            [NotNull] IGraphicContainer graphicContainer,
            Vector position)
        {
            if (graphicContainer == null) throw new System.ArgumentNullException("graphicContainer");

            var ret = Rect.Empty;
            
            foreach (var graphic in graphicContainer.Graphicses)
            {
                var g = graphic as IGraphicContainer;

                Rect rect;
                if (g == null)
                {
                    rect = graphic.GetBoundsRelativeToParentExcludeBorder();
                }
                else
                {
                    // A child container's contents are measured in its own space and then shifted
                    // by its X and Y. For example, a leaf at (5,5) inside a child at (100,20)
                    // comes back as (105,25), and then gets this level's offset as well.
                    rect = GetDescendantBoundsExcludeBorder(
                        g,
                        new Vector(g.Position.X, g.Position.Y));
                    // Skipping is needed because WPF's Rect.Offset throws on Rect.Empty, which a
                    // child with no leaf graphics returns.
                    if (rect.IsEmpty) continue;
                }

                rect.Offset(position);
                ret.Union(rect);
            }
            return ret;
        }
    }
}
