/*
 * Resizes one grouped item whose view is a GroupCanvas, turning the handle drag into the item's
 * own axes by its rotation angle. Start captures the item's bounds and the handle alignment. Each
 * Resize call works out new bounds from those original bounds, not from the last step: it divides
 * the drag by the zoom, rotates it, keeps both sides at least 2 units, and lays the item out.
 * Commit keeps the last layout. Dispose without Commit calls Abort, which restores the bounds
 * captured at Start.
 */
using System;
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace SingleItemResize
{
	/// <summary>
	/// 组合元素拉伸操作，拖动量按元素的旋转角度换算
	/// </summary>
	class ItemResizeOperation: IResizeOperation, IDisposable
	{
		/// <summary>
		/// Held as object but always a DesignItem, which GetRestrictSize casts back to reach the
		/// view's angle.
		/// </summary>
		readonly object _theItem;
		
		public ItemResizeOperation(DesignItem itemToResize)
		{
			if (itemToResize == null) {
				throw new ArgumentNullException("itemToResize");
			}
			
			// Any other view type is rejected with ArgumentException.
			if (itemToResize.View is GroupCanvas) {
				_theItem = itemToResize;
			} else {
				throw new ArgumentException("itemToResize");
			}
		}
		
		PlacementAlignment _alignment;
		Rect _originalBounds;
		Rect _previous;
		bool _committed;
		
		#region IResizeOperation 成员

        public void Start(PlacementAlignment a)
		{
			_alignment = a;
			_committed = false;
			_originalBounds = BoundsCalculator.GetBoundsForItem(_theItem);
		}
		
		public void Resize(Vector a)
		{
			Rect newBounds = CalcRect(a);
			_previous = BoundsCalculator.LayoutItem(_theItem, newBounds);
		}
		
		private Rect CalcRect(Vector a)
		{
			double zoomX, zoomY;
			double width, height;
			Vector delta;
			
			Point start;
			
			zoomX = ZoomSettingInfo.Instance.CurrentZoom;
			zoomY = ZoomSettingInfo.Instance.CurrentZoom;
			
			// Screen drag becomes document units through the shared zoom factor, then is projected
			// onto the item's rotated width and height axes.
			delta = GetRestrictSize(a.X / zoomX, a.Y / zoomY);

			// Same 2-unit minimum as the multi-item resize: width 10 with delta -15 becomes delta
			// -8.
			if ((_originalBounds.Width + delta.X) < 2) {
				delta.X = 2d - _originalBounds.Width;
			}
			
			if ((_originalBounds.Height + delta.Y) < 2) {
				delta.Y = 2d - _originalBounds.Height;
			}
			
			// A left or top handle keeps the opposite edge fixed, so the origin moves back by the
			// growth.
			start = _originalBounds.TopLeft;
			if (_alignment.Horizontal == HorizontalAlignment.Left) {
				start.X -= delta.X;
			}
			if (_alignment.Vertical == VerticalAlignment.Top) {
				start.Y -= delta.Y;
			}
			width = _originalBounds.Width + delta.X;
			height = _originalBounds.Height + delta.Y;
			return new Rect(start, new Size(width, height));
		} 
		
		public void Commit()
		{
			_committed = true;
			
		}
		
		public void Abort()
		{
			BoundsCalculator.LayoutItem(_theItem, _originalBounds);
		}

		Vector GetRestrictSize(double deltaW, double deltaH)
		{
			Vector result = new Vector();
			// ShapeRotate gives degrees, which are turned into radians; flipX and flipY are the
			// cosine and sine used to rotate the drag.
			double realAngle = ShapeRotate.GetAngle(((DesignItem)_theItem).View) * Math.PI / 180d;
			double flipX = Math.Cos(realAngle);
			double flipY = Math.Sin(realAngle);
			
			if (_alignment.Horizontal == HorizontalAlignment.Left) {
				// At 90 degrees cos is 0 and sin is 1, so with a right handle a downward drag of
				// 10 (deltaH 10, deltaW 0) widens the item by 10. At 0 degrees the drag passes
				// through unchanged.
				result.X = -deltaW * flipX - deltaH * flipY;
			} else if (_alignment.Horizontal == HorizontalAlignment.Right) {
				result.X = deltaW * flipX + deltaH * flipY;
			}
			
			// The vertical part uses the perpendicular combination, so at 90 degrees a leftward
			// screen drag of 10 grows the height of a bottom-handled item by 10.
			if (_alignment.Vertical == VerticalAlignment.Top) {
				result.Y = -deltaH * flipX + deltaW * flipY;
			} else if (_alignment.Vertical == VerticalAlignment.Bottom) {
				result.Y = deltaH * flipX - deltaW * flipY;
			}
			return result;
		}
		
		/// <summary>
		/// Gives the offset, inside the original bounds, of the edge that stays fixed: the full
		/// width for a left handle and the full height for a top handle, otherwise zero.
		/// </summary>
		Point GetPointForAlignment()
		{
			Point result = new Point(0, 0);
			if (_alignment.Horizontal == HorizontalAlignment.Left) {
				result.X = _originalBounds.Width;
			}
			if (_alignment.Vertical == VerticalAlignment.Top) {
				result.Y = _originalBounds.Height;
			}
			
			return result;
		}
		
		#endregion
		
		#region IDisposable implementation
		
		public void Dispose()
		{
			// Disposing without a commit lays the item back into the bounds captured at Start.
			if (!_committed) {
				Abort();
			}
		}
		
		#endregion
	}
}
