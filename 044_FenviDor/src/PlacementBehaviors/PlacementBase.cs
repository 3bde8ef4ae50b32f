/*
 * Runs a placement as one move operation. A subclass supplies new bounds for each affected item,
 * changed bounds are applied and committed together, and when nothing changed a subclass fallback
 * may act instead. MoveItems calls InitializeState, then ComputeBounds for each item, then
 * ApplyPlacements, in that order.
 */
namespace PlacementBehaviors
{
    using App.Placement;
    using Designer.Core;
    using ICSharpCode.WpfDesign;
    using System;
    using System.Collections.Generic;
    using System.Windows;

    internal abstract class PlacementBase : DesignOperationBase
    {
        protected PlacementBase(ICollection<DesignItem> itemsToMove) : base(itemsToMove)
        {
        }

        protected PlacementBase(DesignItem itemToMove) : base(itemToMove)
        {
        }

        public sealed override void Execute4()
        {
            // If any item has no parent, the whole placement is skipped.
            foreach (var item in NudgeOperation.GetAllItems()) 
            {
                if (item.Parent == null)
                {
                    return;
                }
            }
             
            RunIfSucceeded(new Func<bool>(MoveItems));
        }

        private bool MoveItems()
        {
            InitializeState();
            bool result = false;
            PlacementOperation op = PlacementOperation.Start(AffectedElements2(), PlacementType.Move);
            foreach (var placementInformation in op.PlacedItems)
            {
                Rect bounds = ComputeBounds(placementInformation);
                // Exact equality skips unchanged items, so a subclass signals that an item should
                // be left alone by returning the input bounds.
                if (placementInformation.Bounds == bounds)
                {
                    continue;
                }
                result = true;
                placementInformation.Bounds = bounds;
                op.CurrentContainerBehavior.SetPosition(placementInformation);
            }
            // Commits only if some item's bounds changed; otherwise the operation is aborted.
            if (result)
            {
                op.Commit();
            }
            else
            {
                op.Abort();
            }
            if (result)
            {
                return true;
            }
            // ApplyPlacements runs only after a pass that changed nothing, so its work and the
            // move never happen in the same call.
            return ApplyPlacements();
        }

        protected abstract Rect ComputeBounds(PlacementInformation placementInformation);

        protected virtual void InitializeState()
        {
        }

        protected virtual bool ApplyPlacements()
        {
            return false;
        }
    }
}
