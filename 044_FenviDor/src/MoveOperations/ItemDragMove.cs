/*
 * Runs a drag-move of design items: Start opens a placement session on their combined bounds,
 * ApplyOffset feeds it shifted preview bounds, and Commit stops it and moves the items by the last
 * offset in one MoveTransaction; Abort and Dispose only stop the session.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;

namespace MoveOperations
{
	class ItemDragMove : DesignOperations.OperationBase, IDisposable
	{
		readonly ICollection<DesignItem> itemsToMove;
		Rect startBounds;
		Vector offset;

		/// <summary>
		/// Takes the first item's context, so it cannot be read for an empty collection; each
		/// public method checks Count before using it.
		/// </summary>
		DesignContext Context => itemsToMove.First().Context;
		Sessions.PlacementSession Session => Context.Services.GetPlacementSession();

		public ItemDragMove(ICollection<DesignItem> itemsToMove)
		{
			if (itemsToMove == null)
			{
				throw new ArgumentNullException("itemsToMove");
			}
			this.itemsToMove = itemsToMove;
		}

		public void Start()
		{
			if (itemsToMove.Count <= 0)
			{
				return;
			}
			startBounds = SelectionBoundsSupport.BoundsCalculator.GetBounds(itemsToMove);
			this.Session.Start(startBounds);
		}

		public void ApplyOffset(Vector a)
		{
			if (itemsToMove.Count <= 0)
			{
				return;
			}
			offset = a;
			// Shifts a copy of the start bounds and clamps X and Y to zero or more; e.g. bounds at
			// (10,20) offset by (-15,5) give (-5,25), sent as (0,25).
			Rect b = new Rect(startBounds.Location, startBounds.Size);
			b.Offset(a);
			if (b.X < 0)
			{
				b.X = 0;
			}
			if (b.Y < 0)
			{
				b.Y = 0;
			}
			this.Session.ApplyOffset(b);
		}

		public void Commit()
		{
			if (itemsToMove.Count <= 0)
			{
				return;
			}
			this.Session.Stop();
			MoveItems(offset);
		}

		public void Abort()
		{
			if (itemsToMove.Count <= 0)
			{
				return;
			}
			this.Session.Stop();
		}

		void MoveItems(Vector a)
		{
			using (var transaction = new Transactions.MoveTransaction(itemsToMove))
			{
				transaction.Start();
				transaction.ApplyOffset(a);
				transaction.Commit();
			}
		}

		public void Dispose()
		{
			Abort();
		}
	}
}
