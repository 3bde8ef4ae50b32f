/*
 * Moves a group of design items as one unit. Start records the union bounds of the items and
 * begins a rectangle gesture on the design context's service. MoveBy previews each offset through
 * that service. Commit ends the gesture and applies the last offset to the items through a
 * MoveItemsOperation. Abort and Dispose end the gesture without moving the items.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Designer.Controls;
using FenviDor.GraphicsDesigner;
using DesignLayout;
using Placement.Move;
using RectangleGestures;
using ResizeGestures;

namespace DesignerMoves {
	/// <summary>
	/// 表徵移動已設置屬性的控件的行為操作對象。
	/// </summary>
	class ItemMoveTransaction : IResizeGesture, IDisposable {
		readonly ICollection<DesignItem> itemsToMove;
        Rect oriRect;
        Vector oriVector;

        private DesignContext Context {
            // First() throws on an empty collection; the Count guards in the public methods keep
            // it from being reached then.
            get { return this.itemsToMove.First().Context; }
        }
        private IRectangleGesture draggingService {
            get { return ServiceContainerExtension.GetPropertyService(this.Context.Services); }
        }

		public ItemMoveTransaction(ICollection<DesignItem> itemsToMove) {
			if (itemsToMove == null)
				throw new ArgumentNullException("itemsToMove");
			this.itemsToMove = itemsToMove;
		}

		public void Start() {
			if (itemsToMove.Count <= 0)
				return;

			oriRect = LayoutExtensions.GetUnionBounds(itemsToMove);

			this.draggingService.Start(oriRect);
		}

		/// <summary>
		/// Moves the item.
		/// </summary>
		public void MoveBy(Vector offset) {
			if (itemsToMove.Count <= 0)
				return;

			// The unclamped offset is stored, and Commit later applies this value to the items.
			this.oriVector = offset;
			Rect rect = new Rect(oriRect.Location, oriRect.Size);
			rect.Offset(offset);
			// Only the preview is clamped to the top-left. For example, bounds at (10,5) moved by
			// (-30,4) give (-20,9), which is shown as (0,9).
			if (rect.X < 0)
				rect.X = 0;
			if (rect.Y < 0)
				rect.Y = 0;

			this.draggingService.ResizeBounds(rect);
		}

		void IResizeGesture.Resize(Vector offset) {
			MoveBy(offset);
		}

		public void Commit() {
			if (itemsToMove.Count <= 0)
				return;

			this.draggingService.CommitChanges();
			SetData(oriVector);
		}

		public void Abort() {
			if (itemsToMove.Count <= 0)
				return;
			// The gesture is ended, but SetData is skipped, so the items keep their positions.
			this.draggingService.CommitChanges();
		}


		/// <summary>
		/// Sets the draging data.
		/// </summary>
		void SetData(Vector offset) {
			using (MoveItemsOperation dd = new MoveItemsOperation(itemsToMove)) {
				dd.Start();
				dd.Resize(offset);
				dd.Commit();
			}
		}

		#region IDisposable Members

		public void Dispose() {
			Abort();
		}

		#endregion
	}
}
