/**
 * 多元素同时拉伸操作。仅支持元素本身尺寸拉伸（暂未实现围绕中心拉伸
 */

using System;
using System.Windows;
using System.Collections.Generic;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using FenviDor.GraphicsDesigner.Operations.Resize;

namespace MultiItemResize
{
	/// <summary>
	/// Resize multiple items
	/// </summary>
	class MultiItemResizeOperation: IResizeOperation, IDisposable
	{
		/// <summary>
		/// Never null and always at least two items, as the constructor checks; every layout call
		/// passes this same collection.
		/// </summary>
		readonly ICollection<DesignItem> _selectedItems;

		/// <summary>
		/// 构造函数
		/// </summary>
		/// <param name="selectedItems"></param>
		/// <exception cref="ArgumentException">Thrown when the selected items is null or does not contain two or more items</exception>
		public MultiItemResizeOperation(ICollection<DesignItem> selectedItems)
		{
            if (selectedItems == null || selectedItems.Count < 2) {
				throw new ArgumentException("selectedItems");
			}
			_selectedItems = selectedItems;
		}

		PlacementAlignment _alignment;
		Rect _originalBounds;
		bool _committed;

		public void Start(PlacementAlignment a)
		{
			_alignment = a;
			_committed = false;
			// Bounds of the whole selection are taken once per Start; each Resize and Abort
			// measures against them.
			_originalBounds = BoundsCalculator.GetBoundsForItems(_selectedItems);
		}

		public void Resize(Vector a)
		{
			Rect newBounds = CalcRect(a);
			// Items are laid out into the new overall bounds on every drag step, so the canvas
			// shows the live result before Commit.
			BoundsCalculator.LayoutItems(_selectedItems, newBounds, false);
		}

		/// <summary>
		/// 计算拉伸后的区域。
		/// </summary>
		/// <param name="a"></param>
		/// <returns></returns>
		Rect CalcRect(Vector a)
		{
			double width;
			double height;
			Point start;
			Vector delta;

			double zoomX = ZoomSettingInfo.Instance.CurrentZoom;
			double zoomY = ZoomSettingInfo.Instance.CurrentZoom;

			// The same zoom divides both axes, so at zoom 2 a drag of 10 pixels becomes 5 units.
			delta = GetDirectedDelta(a.X / zoomX, a.Y / zoomY);

			// Width 10 with delta -15 would give -5, so delta becomes -8 and the width stays at 2.
			if ((_originalBounds.Width + delta.X) < 2) { 
				//width size can not be thinner than 2.
				delta.X = 2d - _originalBounds.Width;
			}
			
			if ((_originalBounds.Height + delta.Y) < 2) { 
				//height size can not be thinner than 2.
				delta.Y = 2d - _originalBounds.Height;
			}

			start = _originalBounds.TopLeft;
			// Dragging a left handle moves the origin so the right edge stays put: x 100, width
			// 50, delta 10 gives x 90, width 60, right edge still 150.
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

		Vector GetDirectedDelta(double deltaW, double deltaH)
		{
			// For center or stretch alignment an axis is left at zero, so only the dragged edges
			// change size.
			Vector result = new Vector();

			if (_alignment.Horizontal == HorizontalAlignment.Left) {
				// For a left handle, moving left (negative X) must grow the width, hence the
				// negation; top handles are handled the same way.
				result.X = -deltaW;
			} else if (_alignment.Horizontal == HorizontalAlignment.Right) {
				result.X = deltaW;
			}

			if (_alignment.Vertical == VerticalAlignment.Top) {
				result.Y = -deltaH;
			} else if (_alignment.Vertical == VerticalAlignment.Bottom) {
				result.Y = deltaH;
			}
			return result;
		}

		public void Commit()
		{
			// Only the flag changes; the layout from the last Resize stays as it is.
			_committed = true;

		}

		public void Abort()
		{
			// Puts the whole selection back into the bounds captured at Start.
			BoundsCalculator.LayoutItems(_selectedItems, _originalBounds, false);
		}

		#region IDisposable implementation

		public void Dispose()
		{
			// An operation that ends without Commit is rolled back through Abort.
			if (!_committed) {
				Abort();
			}
		}

		#endregion
	}
}
