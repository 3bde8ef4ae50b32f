/*
 * Extension methods that gather a graphic's nested children into a dictionary keyed by UniqueId,
 * and that read a graphic's effective width and height. Descendants are collected by recursing
 * through IGraphicContainer, and GetDescendantsAndSelf adds the graphic itself to that result.
 * When the graphic implements IHasPosition, sizes come from that position passed through
 * ConstrainToRange with its min and max. Otherwise they come from the graphic's Position directly.
 */
using System;
using System.Collections.Generic;
using Torvoto;
using Torvoto.Annotations;
using FenviDor.Hmi.Graphic;

namespace FenviDor.GraphicsDesign
{
    public static class GraphicExtensions
    {
        public static IDictionary<Guid, IGraphic> GetDescendantsAndSelf([NotNull] this IGraphic graphic)
        {
            if (graphic == null) throw new ArgumentNullException("graphic");

            var ret = graphic.GetDescendants();
            // The graphic is added after its descendants, so Add throws if any descendant has the
            // same UniqueId as the graphic itself.
            ret.Add(graphic.UniqueId, graphic);
            return ret;
        }

        public static IDictionary<Guid, IGraphic> GetDescendants([NotNull] this IGraphic graphic)
        {
            if (graphic == null) throw new ArgumentNullException("graphic");

            var ret = new Dictionary<Guid, IGraphic>();
            var graphicContainer = graphic as IGraphicContainer;
            // A graphic that is not a container has no descendants and yields an empty dictionary.
            if (graphicContainer == null) return ret;

            foreach (var item in graphicContainer.Graphicses)
            {
                ret.Add(item.UniqueId, item);
                // Recursion walks the whole tree depth-first. Because every entry goes through
                // Add, a UniqueId repeated anywhere in the tree makes this throw.
                foreach (var subItem in item.GetDescendants())
                {
                    ret.Add(subItem.Key, subItem.Value);
                }
            }
            return ret;
        }

        public static double GetActualWidth([NotNull] this IGraphic graphic)
        {
            if (graphic == null) throw new ArgumentNullException("graphic");

            var pos = graphic as IHasPosition;

            if (pos == null)
            {
                return graphic.Position.Width;
            }
            var position = pos.GetPosition();
            return position.Width.ConstrainToRange(position.MinWidth, position.MaxWidth);
        }

        public static double GetActualHeight([NotNull] this IGraphic graphic)
        {
            if (graphic == null) throw new ArgumentNullException("graphic");

            var pos = graphic as IHasPosition;

            if (pos == null)
            {
                return graphic.Position.Height;
            }
            var position = pos.GetPosition();
            return position.Height.ConstrainToRange(position.MinHeight, position.MaxHeight);
        }
    }
}
