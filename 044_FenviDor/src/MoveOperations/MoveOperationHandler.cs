using System;
using System.Collections.Generic;
using System.Windows;

using Torvoto.Presentation;

using ICSharpCode.WpfDesign;

namespace MoveOperations
{
    /// <summary>
    /// Placement operation that moves design items by a relative offset.
    /// </summary>
    internal class MoveOperationHandler : IMoveOperation, IDisposable
    {
        private readonly ICollection<DesignItem> itemsToMove;

        private PlacementOperation placementOperation;

        /// <summary>
        /// Initializes a new instance of the <see cref="MoveOperationHandler"/> class.
        /// </summary>
        /// <param name="itemsToMove">DesignItems to be moved.</param>
        public MoveOperationHandler(ICollection<DesignItem> itemsToMove)
        {
            if (itemsToMove == null)
            {
                throw new ArgumentNullException("itemsToMove");
            }
            this.itemsToMove = itemsToMove;
        }

        /// <summary>
        /// Starts the operation.
        /// </summary>
        public void Start()
        {
            if (itemsToMove.Count > 0)
            {
                // With no items the operation stays null, so Move, Commit and Abort do nothing.
                placementOperation = PlacementOperation.Start(itemsToMove, PlacementType.Move);
            }
        }

        /// <summary>
        /// Changes the position of the elements by vector.
        /// </summary>
        /// <param name="relativeMove">Amount of X and Y to change.</param>
        public void Move(Vector relativeMove)
        {
            var operationTobeExecuted = this.placementOperation;

            if (itemsToMove.Count <= 0 || operationTobeExecuted == null)
                return;

            ApplyOffsetToPlacements(relativeMove, operationTobeExecuted);
        }

        /// <summary>
        /// Moves every placed item of the operation by the rounded offset from its original bounds
        /// and lets the container apply the new positions.
        /// </summary>
        /// <param name="relativeMove">Amount of X and Y to change.</param>
        /// <param name="operation">The running placement operation.</param>
        internal static void ApplyOffsetToPlacements(Vector relativeMove, PlacementOperation operation)
        {
            if (operation == null)
            {
                throw new ArgumentNullException("operation");
            }

            foreach (PlacementInformation deltaBounds in operation.PlacedItems)
            {
                // The offset is applied to the original bounds, not the current ones. relativeMove
                // is the total offset since Start, and repeated calls do not add up. Moving by
                // (5,0) and then by (8,0) leaves items 8 pixels from their start.
                var originRect = deltaBounds.OriginalBounds;
                var left = originRect.Left;
                var top = originRect.Top;

                // Rounding to 8 decimals drops floating-point noise, for example
                // 0.30000000000000004 becomes 0.3.
                var rPoint = new Point(left + Math.Round(relativeMove.X, 8),
                 top + Math.Round(relativeMove.Y, 8));

                deltaBounds.Bounds = new Rect(rPoint, deltaBounds.OriginalBounds.Size).Round();
            }

            // Every item gets its new bounds before the container is asked to position any of
            // them.
            foreach (PlacementInformation deltaBounds in operation.PlacedItems)
            {
                operation.CurrentContainerBehavior.SetPosition(deltaBounds);
            }
        }

        /// <summary>
        /// Finishes the operation.
        /// </summary>
        public void Commit()
        {
            if (itemsToMove.Count > 0 && placementOperation != null)
            {
                placementOperation.Commit();
                // Clearing the field makes a later Abort or Dispose do nothing after a commit.
                placementOperation = null;
            }
        }

        /// <summary>
        /// Aborts the operation.
        /// </summary>
        public void Abort()
        {
            if (itemsToMove.Count > 0 && placementOperation != null)
            {
                placementOperation.Abort();
                placementOperation = null;
            }
        }

        /// <summary>
        /// Disposes the object.
        /// </summary>
        public void Dispose()
        {
            // Disposing without Commit aborts the running operation.
            Abort();
        }
    }
}
