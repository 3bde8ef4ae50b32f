/*
 * Computes the union of the border-excluding bounds of every non-container graphic under a
 * container. Nested containers are recursed into, and their results are shifted by each nested
 * container's X/Y position so offsets accumulate level by level. An empty result is replaced by a
 * default zero-sized Rect.
 */
using System;
using System.Windows;

using Torvoto.Annotations;

namespace FenviDor.GraphicsDesign
{
    public static class GraphicHelper
    {
        public static Rect GetDescendantBoundsExcludeBorder([NotNull] IGraphicContainer graphicContainer)
        {
            var result = GetDescendantBoundsExcludeBorder(graphicContainer, new Vector());

            // Rect.Empty holds infinite values, so when nothing was collected a zero-sized Rect at
            // the origin is returned instead.
            if (!result.IsEmpty)
                return result;

            return new Rect();
        }

        /// <summary>
        /// enlargeVector is the position of this container within its parent; it is added to every
        /// bound collected here. Example: a leaf at (5,5) in a container at (10,20) ends up at
        /// (15,25).
        /// </summary>
        private static Rect GetDescendantBoundsExcludeBorder([NotNull] IGraphicContainer graphicContainer, Vector enlargeVector)
        {
            if (graphicContainer == null) throw new ArgumentNullException("graphicContainer");
            // ReSharper disable once ArrangeStaticMemberQualifier
            var result = Rect.Empty;

            foreach (var child in graphicContainer.Graphicses)
            {
                if (child is IGraphicContainer)
                {
                    var vector = new Vector(child.Position.X, child.Position.Y);
                    var descendantBounds = GetDescendantBoundsExcludeBorder((IGraphicContainer)child, vector);

                    // Nested containers without any leaf graphics add nothing to the union.
                    if (descendantBounds.IsEmpty)
                        continue;

                    descendantBounds.Offset(enlargeVector);
                    result.Union(descendantBounds);
                    continue;
                }

                var bounds = child.GetBoundsRelativeToParentExcludeBorder();
                bounds.Offset(enlargeVector);
                result.Union(bounds);
            }

            return result;
        }
    }
}
