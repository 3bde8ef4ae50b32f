/*
 * Makes the horizontal gaps between two or more design items equal. StartSpacingOperation gathers
 * all items, stops if any lacks a parent, and runs the operation. ChangeSize starts a move
 * placement, sorts the items by left edge and works out one common gap. It then shifts each item
 * after the first so that its group bounds start one gap after the previous item's bounds. The
 * placement is committed only if some item's bounds changed, and aborted otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using App.Placement;
using DesignLayout;
using Designer.Core;
using Torvoto.Presentation;
using FenviDor;
using FenviDor.Services;
using ICSharpCode.WpfDesign;

namespace HorizontalSpacing
{
    /// <summary>
    /// Provides support for distribute width of multiple designed items.
    /// </summary>
    internal class HorizontalSpacingOperation : DesignOperationBase
    {
        #region Constructor

        /// <summary>
        /// Initialize instance of <see cref="HorizontalSpacingOperation" />.
        /// </summary>
        /// <param name="affectedElements">The selected items.</param>
        public HorizontalSpacingOperation(ICollection<DesignItem> affectedElements) :
            base(affectedElements)
        {
            // At least two items are needed because GetSpacing divides by the item count minus
            // one.
            if (affectedElements.Count < 2)
            {
                throw new ArgumentException("affectedElements.Count must < 2");
            }
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Distributes all items horizontally when every item has a parent.
        /// </summary>
        public static void StartSpacingOperation()
        {
            // A single item without a parent cancels the whole operation before any placement
            // starts.
            foreach (var item in NudgeOperation.GetAllItems())
            {
                if (item.Parent == null)
                {
                    return;
                }
            }

            new HorizontalSpacingOperation(NudgeOperation.GetAllItems()).Execute4();
        }

        #endregion

        #region Protected Methods/Private method

        /// <summary>
        /// Returns the friendly name of undo command.
        /// </summary>
        /// <returns>The friendly name of undo command.</returns>
        protected override string GetTitleKey()
        {
            return "${res:水平间距相同}";
        }

        /// <summary>
        /// Change geometry size of placed items.
        /// </summary>
        public override void Execute4()
        {
            RunIfSucceeded(ChangeSize);
        }

        private bool ChangeSize()
        {
            var success = false;
            var operation = PlacementOperation.Start(AffectedElements2(),
                PlacementType.Move);

            // Sorting by left edge keeps the items in their on-screen order and makes the leftmost
            // item the fixed anchor.
            var placedOperations = operation.PlacedItems.OrderBy(
                    e => e.Bounds.X)
                .ToList();
            var space = GetSpacing(placedOperations);

            Fs.LoggingService.Debug("spacing:" + space);

            // Rect.Empty means no anchor has been seen yet, so the first item keeps its place.
            var newBounds = Rect.Empty;

            foreach (var t in placedOperations)
            {
                if (newBounds.IsEmpty)
                {
                    newBounds = t.Bounds;
                    continue;
                }

                var bounds = ComputeNewBounds(t, newBounds, space);

                // Only items whose bounds change are repositioned, and success records whether
                // anything moved at all.
                if (bounds != t.Bounds)
                {
                    success = true;
                    t.Bounds = bounds;
                    operation.CurrentContainerBehavior.SetPosition(t);
                }

                // Each item's new bounds become the reference for the next one, so the gaps build
                // up from left to right.
                newBounds = bounds;
            }

            if (success)
            {
                operation.Commit();
            }
            else
            {
                operation.Abort();
            }

            return success;
        }

        private static Rect ComputeNewBounds(PlacementInformation item,
            Rect previousBounds, double space)
        {
            // For example, with a gap of 10, previous bounds at X 0 and width 50, and a group X of
            // 70, the offset is -10, so the item moves 10 to the left.
            var physicsOffSet =
                space + previousBounds.X + previousBounds.Width -
                LayoutExtensions.GetGroupItemBounds(item.Item).X;

            // A zero offset returns the same bounds, so ChangeSize treats the item as unchanged.
            if (DoubleUtil.IsZero(physicsOffSet))
            {
                return item.Bounds;
            }

            var newBounds = new Rect(item.Bounds.Location, item.Bounds.Size);

            newBounds.X += physicsOffSet;

            return NumberConvertExtensions.Round(newBounds);
        }

        private static double GetSpacing(ICollection<PlacementInformation> items)
        {
            // For example, a union width of 300 and item widths 50, 80 and 70 (sum 200) across
            // three items give (300 - 200) / 2 = 50.
            return NumberConvertExtensions.Round(
                (LayoutExtensions.GetUnionRenderBounds(items.Select(e => e.Item)).Width -
                 items.Sum(e => LayoutExtensions.GetGroupItemBounds(e.Item).Width)) /
                (items.Count - 1));
        }

        #endregion
    }
}
