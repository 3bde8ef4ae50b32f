/*
 * Grows the bounds of ordinary items by an offset that a subclass supplies, during the shared
 * placement pass. Group items are set aside and resized afterwards through their own resize
 * operation. InitializeState clears the list of set-aside group items, ComputeBounds fills it and
 * ApplyPlacements drains it, so the base class must call them in that order.
 */
namespace GroupPlacement
{
    using ICSharpCode.WpfDesign;
    using System.Collections.Generic;
    using System.Windows;
    using PlacementBehaviors;
    using Torvoto.Presentation;
    using FenviDor.GraphicsDesigner;
    using FenviDor.GraphicsDesigner.Operations.Resize;

    internal abstract class GroupPlacementBase : PlacementBehaviors.PlacementBase
    {
        /// <summary>
        /// Group items seen in the current pass. It stays null until InitializeState runs, so
        /// ComputeBounds must not be called before it.
        /// </summary>
        private IList<PlacementInformation> groupItems;
        protected GroupPlacementBase(ICollection<DesignItem> itemsToMove) : base(itemsToMove)
        {
        }

        protected GroupPlacementBase(DesignItem itemToMove) : base(itemToMove)
        {
        }

        protected sealed override Rect ComputeBounds(PlacementInformation placementInformation)
        {
            Vector offset;
            Rect bounds;
            DesignItem item = placementInformation.Item;
            // Returning the bounds unchanged makes the base class skip the group item in the move
            // pass; the item is resized later in ApplyPlacements.
            if (DesignItemExtension.IsGroupItem(item))
            {
                groupItems.Add(placementInformation);
                return placementInformation.Bounds;
            }
            offset = ComputeOffset(placementInformation);
            bounds = new Rect(placementInformation.Bounds.Location, placementInformation.Bounds.Size);
            // The offset widens and heightens the rectangle while its top-left corner stays fixed,
            // e.g. a 100x50 item with offset (10, -5) becomes 110x45.
            bounds.Width += offset.X;
            bounds.Height += offset.Y;
            if (DoubleUtil.IsZero(offset))
            {
                return placementInformation.Bounds;
            }
            return bounds;
        }

        protected sealed override void InitializeState()
        {
            base.InitializeState();
            groupItems = new List<PlacementInformation>();
        }

        /// <summary>
        /// Runs only when the move pass changed nothing. Each recorded group item with a non-zero
        /// offset gets its own resize anchored at the bottom-right corner, and the result is true
        /// if any item was resized.
        /// </summary>
        protected sealed override bool ApplyPlacements()
        {
            var result = false;
            foreach (var item in groupItems)
            {
                Vector offset = ComputeOffset(item);
                if (DoubleUtil.IsZero(offset))
                {
                    continue;
                }
                result = true;
                var behavior = new SingleItemResizeOperation(item.Item);
                behavior.Start(ICSharpCode.WpfDesign.PlacementAlignment.BottomRight);
                behavior.Resize(offset);
                behavior.Commit();
            }
            return result;
        }

        protected abstract Vector ComputeOffset(PlacementInformation placementInformation);
    }
}
