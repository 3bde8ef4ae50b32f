/*
 * Moves a set of design items as one placement operation of type Move, taking an offset vector
 * from a drag gesture. Start opens the operation, each Drag places every item at its original
 * bounds plus the offset, and Commit, Abort or Dispose ends it. The operation field links these
 * calls: it is set only when Start sees items, and cleared when the operation ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ICSharpCode.WpfDesign;
using Torvoto.Presentation;
using ItemMoving;

namespace ItemPlacement
{
    class PlacementMover : IVectorOperation, IDisposable
    {
        /// <summary>
        /// Kept by reference and its Count is tested on every call, so items added or removed after
        /// construction change whether Start, Drag, Commit and Abort do anything.
        /// </summary>
        private readonly ICollection<DesignItem> _itemsToMove;

        /// <summary>
        /// Null before Start, when Start saw an empty collection, and after Commit or Abort; Drag,
        /// Commit and Abort test it, so calls out of order do nothing.
        /// </summary>
        PlacementOperation _moveOperation;

        /// <summary>Creates a new PlacementMover instance.</summary>
        public PlacementMover(ICollection<DesignItem> itemsToMove)
        {
            if (itemsToMove == null)
            {
                throw new ArgumentNullException("itemsToMove");
            }
            this._itemsToMove = itemsToMove;
        }

        /// <summary>Starts the placement operation for the items to move.</summary>
        public void Start()
        {
            if (_itemsToMove.Count <= 0)
            {
                return;
            }
            _moveOperation = PlacementOperation.Start(_itemsToMove, PlacementType.Move);
        }

        /// <summary>
        /// The vector is the total offset since Start, not a step, because Move always measures
        /// from OriginalBounds; repeated drags therefore do not add up.
        /// </summary>
        public void Drag(Vector v)
        {
            if (_itemsToMove.Count > 0 && _moveOperation != null)
            {
                Move(v, _moveOperation);
            }
        }

        public void Commit()
        {
            if (_itemsToMove.Count > 0 && _moveOperation != null)
            {
                _moveOperation.Commit();
                // Clearing the field turns a later Commit, Abort or Dispose into a no-op.
                _moveOperation = null;
            }
        }

        public void Abort()
        {
            if (_itemsToMove.Count > 0 && _moveOperation != null)
            {
                _moveOperation.Abort();
                _moveOperation = null;
            }
        }

        /// <summary>
        /// Sets every item's bounds first and only then asks the container behavior to apply the
        /// positions.
        /// </summary>
        private static void Move(Vector v, PlacementOperation operation)
        {
            if (operation == null)
                throw new ArgumentNullException("operation");

            foreach (PlacementInformation item in operation.PlacedItems)
            {
                Rect originalBounds = item.OriginalBounds;
                // With OriginalBounds at (10, 20) and v = (3.5, -2), the new location is (13.5,
                // 18) before the Rect is rounded; the offset is first rounded to 8 decimal places.
                Point location = new Point(originalBounds.Left + Math.Round(v.X, 8), originalBounds.Top + Math.Round(v.Y, 8));
                item.Bounds = new Rect(location, originalBounds.Size).Round();
            }
            foreach (PlacementInformation info in operation.PlacedItems)
            {
                operation.CurrentContainerBehavior.SetPosition(info);
            }
        }

        #region IDisposable Members

        /// <summary>Aborts the operation.</summary>
        public void Dispose()
        {
            // After Commit the field is null, so this does nothing; before Commit it aborts the
            // open operation.
            Abort();
        }

        #endregion
    }
}
