/*
 * Moves each placed item by an offset that a subclass supplies, keeping its size, as the bounds
 * step of the shared placement pass.
 */
namespace OffsetPlacement
{
    using DesignLayout;
    using PlacementBehaviors;
    using ICSharpCode.WpfDesign;
    using System.Collections.Generic;
    using System.Windows;

    internal abstract class OffsetPlacementBase : PlacementBase
    {
        protected OffsetPlacementBase(ICollection<DesignItem> itemsToMove) : base(itemsToMove)
        {
        }

        protected OffsetPlacementBase(DesignItem itemToMove) : base(itemToMove)
        {
        }

        protected sealed override Rect ComputeBounds(PlacementInformation info)
        {
            Vector offset = ComputeOffset(info);
            offset = OffsetFirstChild(info.Item, offset);
            var bounds = new Rect(info.Bounds.Location, info.Bounds.Size);
            // Offset shifts only the location: bounds at (20, 30) with offset (5, -10) end at (25,
            // 20).
            bounds.Offset(offset);
            return bounds;
        }

        /// <summary>
        /// Hands back the offset it receives unchanged, so the final shift equals what
        /// ComputeOffset returned.
        /// </summary>
        Vector OffsetFirstChild(DesignItem item, Vector offset)
        {
            Vector result = offset;
            LayoutExtensions.GetBounds(item).Offset(offset);
             return result;
        }

        protected abstract Vector ComputeOffset(PlacementInformation placementInformation);
    }
}
