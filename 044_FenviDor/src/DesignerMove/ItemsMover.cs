/*
 * Moves a group of design items in two phases. During a drag only a rectangle operation from the
 * design context's services is updated, and the items are repositioned on Commit, when a
 * PlacementMover replays the last delta. Call Start first, then Drag any number of times, then
 * Commit or Abort; Dispose calls Abort. Every public method does nothing for an empty collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using ICSharpCode.WpfDesign;
using ItemMoving;
using ItemPlacement;
using RectangleOperations;

namespace DesignerMove
{
	internal class ItemsMover : IVectorOperation, IDisposable
	{
		private readonly ICollection<DesignItem> items;
		private Rect startBounds;
		private Vector lastDelta;

		private DesignContext Context
		{
			get
			{
				// Needs at least one item, which the Count checks in the public methods ensure
				// before this property is reached.
				return items.First().Context;
			}
		}

		private IRectangleOperation RectangleOperation
		{
			get
			{
				return (IRectangleOperation)FenviDor.GraphicsDesigner.ServiceContainerExtension.GrZJDY4fJV(Context.Services);
			}
		}

		public ItemsMover(ICollection<DesignItem> itemsToMove)
		{
			if (itemsToMove == null)
			{
				throw new ArgumentNullException("itemsToMove");
			}
			items = itemsToMove;
		}

		public void Start()
		{
			if (items.Count <= 0)
			{
				return;
			}
			startBounds = BoundsCalculator.DnD3BQNdpp(items);
			RectangleOperation.Start(startBounds);
		}

		public void Drag(Vector delta)
		{
			if (items.Count <= 0)
			{
				return;
			}
			lastDelta = delta;
			// Copies the start bounds and shifts them by the whole delta, clamping the corner at
			// zero: start (10,5) with delta (-30,2) gives (0,7). lastDelta keeps the unclamped
			// delta.
			Rect rect = new Rect(startBounds.Location, startBounds.Size);
			rect.Offset(delta);
			if (rect.X < 0.0)
			{
				rect.X = 0.0;
			}
			if (rect.Y < 0.0)
			{
				rect.Y = 0.0;
			}
			RectangleOperation.Transform(rect);
		}

		public void Commit()
		{
			if (items.Count <= 0)
			{
				return;
			}
			// The rectangle operation is finished before the items are actually moved.
			RectangleOperation.Finish();
			ApplyMove(lastDelta);
		}

		public void Abort()
		{
			if (items.Count <= 0)
			{
				return;
			}
			RectangleOperation.Finish();
		}

		private void ApplyMove(Vector delta)
		{
			using (PlacementMover mover = new PlacementMover(items))
			{
				mover.Start();
				mover.Drag(delta);
				mover.Commit();
			}
		}

		public void Dispose()
		{
			Abort();
		}
	}
}
