using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using FenviDor.GraphicsDesigner.Operations.Resize;
using ICSharpCode.WpfDesign;
using ICSharpCode.WpfDesign.Extensions;
using ContinuousLinq;
using FenviDor.GraphicsDesigner.Extensions;
using DesignBounds;

namespace ResizeOperations
{
	/// <summary>
	/// Resizes several selected elements together as one block.
	/// </summary>
	internal class ResizeSelection : IResizeOperation
	{
		readonly ICollection<DesignItem> _selectedItems;
		PlacementAlignment _resizeDirection;
		Rect _originalRect;
		bool _committed;

		/// <summary>
		/// Creates a new ResizeSelection instance.
		/// </summary>
		/// <param name="selectedItems">The elements being resized.</param>
		public ResizeSelection(ICollection<DesignItem> selectedItems)
		{
			// A block resize needs at least two items.
			if (selectedItems == null || selectedItems.Count < 2)
			{
				throw new ArgumentException("selectedItems");
			}
			_selectedItems = selectedItems;
		}

		/// <summary>
		/// Start the resize.
		/// </summary>
		/// <param name="side">The direction of the resize</param>
		public void Start(PlacementAlignment side)
		{
			_resizeDirection = side;
			// The union bounds are captured once, because every Resize call is measured from this
			// rect and Abort restores it.
			_originalRect = PlacementBounds.GetUnionDescendantBounds(_selectedItems);
		}

		/// <summary>
		/// Resize the element.
		/// </summary>
		/// <param name="delta">Distance that the element is resized.</param>
		/// <remarks><paramref name="delta"/> is relative to the <b>starting size</b> of the element and
		/// is <b>not</b> relative to the previous element size.</remarks>
		public void Resize(Vector delta)
		{
			Rect newBounds = ResizeHelper(delta);
			PlacementBounds.ResizeItemsToBounds(_selectedItems, newBounds, false);
		}

		/// <summary>
		/// Keeps the resized bounds.
		/// </summary>
		public void Commit()
		{
			_committed = true;
		}

		/// <summary>
		/// Restores the original bounds.
		/// </summary>
		public void Abort()
		{
			PlacementBounds.ResizeItemsToBounds(_selectedItems, _originalRect, false);
		}

		/// <summary>
		/// Calls <see cref="Abort"/> unless the resize was committed.
		/// </summary>
		public void Dispose()
		{
			// Disposing without Commit reverts the resize. Commit records that the resize is kept, so
			// this runs only when the operation is abandoned.
			if (!_committed)
				this.Abort();
		}

		/// <summary>
		/// Maps the drag onto growth for the dragged handle. A left or top handle grows when
		/// dragged toward negative coordinates. A centre handle ignores that axis.
		/// </summary>
		private Vector GetPointDeltaEx(double xPointOffset, double yPointOffset)
		{
			double xOffset;
			double yOffset;
			if (_resizeDirection.Horizontal == HorizontalAlignment.Left)
			{
				xOffset = -xPointOffset;
			}
			else if (_resizeDirection.Horizontal == HorizontalAlignment.Right)
			{
				xOffset = xPointOffset;
			}
			else
			{
				xOffset = 0;
			}

			if (_resizeDirection.Vertical == VerticalAlignment.Top)
			{
				yOffset = -yPointOffset;
			}
			else if (_resizeDirection.Vertical == VerticalAlignment.Bottom)
			{
				yOffset = yPointOffset;
			}
			else
			{
				yOffset = 0;	
			}
			return new Vector(xOffset, yOffset); //拖动的距离结果
		}

        /// <summary>
        /// Delta is in screen pixels; dividing by the zoom turns it into design units. At zoom 2, a
        /// drag of 40 widens the block by 20.
        /// </summary>
        private Rect ResizeHelper(Vector resizeDelta)
        {
            double xOffset = resizeDelta.X;
            double xPer = ZoomSettingInfo.Instance.CurrentZoom;

            double yOffset = resizeDelta.Y;
            double yPer = ZoomSettingInfo.Instance.CurrentZoom;

            Vector newOffset = GetPointDeltaEx(xOffset / xPer, yOffset / yPer);
            double newWidth = _originalRect.Width + newOffset.X;
            double newHeight = _originalRect.Height + newOffset.Y;

            // Neither side may shrink below 2 units. The offset is recomputed so the result is
            // exactly 2 (original width 50 gives an offset of -48), whatever the drag.
            if (newWidth < 2 && newHeight < 2)
            {
                newOffset.X = 2 - _originalRect.Width;
                newOffset.Y = 2 - _originalRect.Height;
            }
            else if (newWidth < 2)
            {
                newOffset.X = 2 - _originalRect.Width;
            }
            else if (newHeight < 2)
            {
                newOffset.Y = 2 - _originalRect.Height;
            }
            Point topLeft = _originalRect.TopLeft;
            // When dragging the left or top edge, the origin moves by the growth so the opposite
            // edge stays fixed.
            if (_resizeDirection.Horizontal == HorizontalAlignment.Left)
            {
                topLeft.X -= newOffset.X;
            }
            if (_resizeDirection.Vertical == VerticalAlignment.Top)
            {
                topLeft.Y -= newOffset.Y;
            }

            // Recomputed after clamping so the size matches the adjusted offset.
            newWidth = _originalRect.Width + newOffset.X;
            newHeight = _originalRect.Height + newOffset.Y;

            return new Rect(topLeft, new Size(newWidth, newHeight));
        }
	}
}
