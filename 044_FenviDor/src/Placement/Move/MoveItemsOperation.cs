/*
 * Moves a set of design items as one gesture. Start opens a Move PlacementOperation, each Resize
 * repositions every placed item relative to its original bounds, and Commit or Abort ends the
 * operation. The operation is held as object and cast back at each use. Clearing it after Commit
 * or Abort makes later calls no-ops. With an empty item list nothing starts and every call does
 * nothing.
 */
using ICSharpCode.WpfDesign;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Torvoto.Presentation;
using ResizeGestures;

namespace Placement.Move
{
    class MoveItemsOperation : IResizeGesture, IDisposable
    {
        private readonly ICollection<DesignItem> itemsToMove;
        /// <summary>
        /// Null until Start runs with at least one item, and null again after Commit or Abort.
        /// </summary>
        private object operation;

        public MoveItemsOperation(ICollection<DesignItem> itemsToMove)
        {
            if (itemsToMove == null)
                throw new ArgumentNullException("itemsToMove");

            this.itemsToMove = itemsToMove;
        }

        public void Start()
        {
            if (itemsToMove.Count > 0)
                operation = PlacementOperation.Start(itemsToMove, PlacementType.Move);
        }

        public void Resize(Vector p)
        {
            if (itemsToMove.Count <= 0)
                return;
            // A Resize before Start, or after the operation has ended, is ignored.
            if (operation == null)
                return;
            ApplyMoveToPlacements(p, operation);
        }

        public void Commit()
        {
            if (itemsToMove.Count > 0)
            {
                if (this.operation != null)
                {
                    // Apply changes
                    var placementOperation = (PlacementOperation)operation;
                    placementOperation.Commit();
                    // Clearing the field makes a second Commit, a later Abort or Dispose do
                    // nothing.
                    this.operation = null;
                }
            }
        }

        public void Abort()
        {
            if (itemsToMove.Count > 0)
            {
                if (this.operation != null)
                {
                    var placementOperation = (PlacementOperation)operation;
                    placementOperation.Abort();
                    this.operation = null;
                }
            }
        }

        #region Move selected items
        /// <summary>
        /// Change the physical position of items.
        /// </summary>
        internal static void ApplyMoveToPlacements(Vector mouseOffset, object operation)
        {
            if (operation != null)
            {
                foreach (var p in ((PlacementOperation)operation).PlacedItems)
                {
                    // The offset is added to OriginalBounds, not the current Bounds, so
                    // mouseOffset is the total since Start. On Left 10, offsets 2 then 5 give 12
                    // then 15, not 17.
                    double oldX = p.OriginalBounds.Left;
                    double oldY = p.OriginalBounds.Top;

                    Point newPoint =
                        new Point(oldX + Math.Round(mouseOffset.X, 8),
                                  oldY + Math.Round(mouseOffset.Y, 8));
                    p.Bounds = new Rect(newPoint, p.OriginalBounds.Size).Round();
                }
                // Every item's Bounds is set before any of them is passed to SetPosition.
                foreach (var p in ((PlacementOperation)operation).PlacedItems)
                {
                    ((PlacementOperation)operation).CurrentContainerBehavior.SetPosition(p);
                }
            }
            else
            {
                throw new ArgumentNullException("operation");
            }
        }
        #endregion

        public void Dispose()
        {
            // After Commit or Abort this does nothing; otherwise the open operation is aborted.
            this.Abort();
        }
    }
}
