/*
 * Spaces two or more design items evenly in the vertical direction, and gives selected items the
 * width of a primary item. Apply in the vertical spacing action collects every item from
 * NudgeOperation, skips the action if any item lacks a parent, and runs it through RunIfSucceeded.
 * ArrangeItems starts a move placement, sorts the items by top edge, keeps the topmost one fixed,
 * and stacks each following item one computed gap below the previous item's bottom. The width
 * action only supplies an offset: the primary item's effective width minus the item's current
 * width.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Extensions;
using System.Windows;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner;
using App.Placement;
using Designer.Core;
using DesignLayout;
using PrimaryItemPlacement;

namespace Torvoto.Spacing
{
    class VerticalSpacingAction : DesignOperationBase
    {
        public static void Apply()
        {
            // An item with no parent means the whole action is skipped.
            if (NudgeOperation.GetAllItems().Any(item => item.Parent == null))
                return;
            new VerticalSpacingAction(NudgeOperation.GetAllItems()).Execute4();
        }

        public VerticalSpacingAction(ICollection<DesignItem> affectedElements)
            : base(affectedElements)
        {
            // ComputeSpacing divides by Count - 1, so fewer than two items would leave no gap to
            // compute.
            if (affectedElements.Count < 2)
                throw new ArgumentException("affectedElements.Count must < 2");
        }

        public override void Execute4()
        {
            RunIfSucceeded(ArrangeItems);
        }

        private bool ArrangeItems()
        {
            bool successful = false;
            PlacementOperation operation = PlacementOperation.Start(AffectedElements2(), PlacementType.Move);
            var sorted = operation.PlacedItems.OrderBy(pi => pi.Bounds.Y).ToList();
            var spacing = ComputeSpacing(sorted);
            Rect finalBounds = Rect.Empty;
            foreach (var pi in sorted)
            {
                // The topmost item keeps its place and becomes the anchor for the next one.
                if (finalBounds.IsEmpty)
                {
                    finalBounds = pi.Bounds;
                    continue;
                }
                var rect = CalculateBounds(pi, finalBounds, spacing);
                if (pi.Bounds != rect)
                {
                    successful = true;
                    pi.Bounds = rect;
                    // The placement change is passed to the container right away, but it is kept
                    // only if Commit runs later.
                    operation.CurrentContainerBehavior.SetPosition(pi);
                }
                finalBounds = rect;
            }
            // Nothing moved means Abort, and RunIfSucceeded receives false.
            if (successful)
                operation.Commit();
            else
                operation.Abort();
            return successful;
        }

        static Rect CalculateBounds(PlacementInformation t, Rect previous, double spacing)
        {
            // Example: previous Y=10, Height=20, spacing=5, group top Y=30 gives offset 5, so the
            // item moves down by 5.
            var offset = spacing + previous.Y + previous.Height - LayoutExtensions.GetGroupItemBounds(t.Item).Y;
            if (!DoubleUtil.IsZero(offset))
            {
                var r = new Rect(t.Bounds.Location, t.Bounds.Size);
                r.Y += offset;
                return NumberConvertExtensions.Round(r);
            }
            return t.Bounds;
        }

        static double ComputeSpacing(ICollection<PlacementInformation> items)
        {
            double totalHeight = LayoutExtensions.GetUnionRenderBounds(items.Select(pi => pi.Item)).Height;
            double itemsHeight = items.Sum(pi => LayoutExtensions.GetItemRenderBounds(pi.Item).Height);
            // Example: a union height of 100 with item heights 30+30+10 across three items gives
            // (100-70)/2 = 15.
            return NumberConvertExtensions.Round((totalHeight - itemsHeight) / (items.Count - 1));
        }

        protected override string GetTitleKey()
        {
            return "${res:垂直间距相同}";
        }
    }
}

namespace Torvoto.Alignment
{
    class SameWidthAction : PrimaryItemPlacementBase
    {
        public static void Apply()
        {
            new SameWidthAction(NudgeOperation.GetSelectedItem(), NudgeOperation.GetItemsExceptPrimary()).Execute4();
        }

        public SameWidthAction(DesignItem dragSource, System.Collections.Generic.ICollection<DesignItem> affectedElements)
            : base(dragSource, affectedElements)
        {
        }

        protected override string GetTitleKey()
        {
            return "${res:设置相同宽度}";
        }

        protected override Vector ComputeOffset(PlacementInformation placement)
        {
            // Example: a primary width of 120 and an item width of 80 give (40, 0).
            return new Vector(DesignItemExtension.GetEffectiveWidth(PrimaryItem) - placement.Bounds.Width, 0);
        }
    }
}
