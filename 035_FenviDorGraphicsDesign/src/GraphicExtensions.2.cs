/*
 * Walks a graphic's container tree to collect its descendants keyed by UniqueId, and computes a
 * graphic's effective width and height from its position, applying min and max limits when the
 * graphic implements IHasPosition.
 */
using System;
using System.Collections.Generic;

using Torvoto.Annotations;
using FenviDor.Hmi.Components;

namespace FenviDor.GraphicsDesign
{
    public static class GraphicExtensions
    {
        public static IDictionary<Guid, IGraphic> GetDescendantsAndSelf([NotNull] this IGraphic graphic)
        {
            if (graphic == null) throw new ArgumentNullException("graphic");
            var result = GetDescendants(graphic);
            // The graphic itself is added after its descendants, so this throws too if a
            // descendant already uses the same UniqueId.
            result.Add(graphic.UniqueId, graphic);
            return result;
        }

        public static IDictionary<Guid, IGraphic> GetDescendants([NotNull] this IGraphic graphic)
        {
            if (graphic == null) throw new ArgumentNullException("graphic");
            var result = new Dictionary<Guid, IGraphic>();

            var container = graphic as IGraphicContainer;
            // A graphic that is not a container yields an empty map.
            if (container == null)
                return result;

            // Depth-first: each child is added, then its own descendants recursively, so the map
            // holds every level below the graphic.
            foreach (var child in container.Graphicses)
            {
                // Dictionary.Add throws ArgumentException if two graphics in the tree share a
                // UniqueId.
                result.Add(child.UniqueId, child);
                foreach (var descendant in child.GetDescendants())
                    result.Add(descendant.Key, descendant.Value);
            }

            return result;
        }

        public static double GetActualWidth([NotNull] this IGraphic graphic)
        {
            if (graphic == null) throw new ArgumentNullException("graphic");
            var iHasPosition = graphic as IHasPosition;
            if (iHasPosition == null)
                return graphic.Position.Width;

            // The cast assumes GetPosition returns an IReadonlyGraphicPosition; anything else
            // throws InvalidCastException.
            var iReadonlyGraphicPosition = (IReadonlyGraphicPosition)iHasPosition.GetPosition();

            // The width is passed through ConstrainToRange with MinWidth and MaxWidth.
            return iReadonlyGraphicPosition.Width.ConstrainToRange(iReadonlyGraphicPosition.MinWidth, iReadonlyGraphicPosition.MaxWidth);
        }

        public static double GetActualHeight([NotNull] this IGraphic graphic)
        {
            if (graphic == null) throw new ArgumentNullException("graphic");
            var iHasPosition = graphic as IHasPosition;
            if (iHasPosition == null)
                return graphic.Position.Height;

            var iReadonlyGraphicPosition = (IReadonlyGraphicPosition)iHasPosition.GetPosition();

            // Same approach as the width: raw Height passed through ConstrainToRange with
            // MinHeight and MaxHeight.
            return iReadonlyGraphicPosition.Height.ConstrainToRange(iReadonlyGraphicPosition.MinHeight, iReadonlyGraphicPosition.MaxHeight);
        }
    }
}
