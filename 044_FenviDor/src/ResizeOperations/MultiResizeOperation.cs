/*
 * Resizes a group of at least two selected design items as one rectangle. Start records the drag
 * alignment and the union bounds of the items and starts a rectangle gesture on the service held
 * in _resizeManager. Each Resize turns the pointer delta into new bounds and passes them to that
 * gesture. Commit ends the gesture and scales every item into the final rectangle inside one
 * change group. Start must run before Resize or Commit, because they read _alignment and
 * _startBounds.
 */
using System.Collections.Generic;
using ICSharpCode.Core;
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using DesignLayout;
using RectangleGestures;

namespace ResizeOperations
{
    /// <summary>
    /// Represents an resize operation with multiple controls.
    /// </summary>
    internal class MultiResizeOperation : IResizeOperation, System.IDisposable
    {
        private readonly ICollection<DesignItem> _selectedItems;
        private readonly object _context;
        private PlacementAlignment _alignment;
        private System.Windows.Rect _startBounds;
        private System.Windows.Rect _newBounds;
        private readonly object _resizeManager;

        /// <summary>
        /// Creates a new MultiResizeOperation instance.
        /// </summary>
        /// <param name="selectedItems"></param>
        /// <param name="context"></param>
        public MultiResizeOperation(ICollection<DesignItem> selectedItems, DesignContext context)
        {
            // A null collection or one with fewer than two items is rejected.
            if (selectedItems == null || selectedItems.Count < 2)
            {
                throw new System.ArgumentException("selectedItems");
            }

            if (context == null)
            {
                throw new System.ArgumentException("context");
            }

            this._selectedItems = selectedItems;
            this._context = context;
            // This service is used as an IRectangleGesture in every phase of the operation.
            this._resizeManager = ServiceContainerExtension.GetPropertyService(context.Services);
        }

        public void Dispose()
        {
            Abort();
        }

        /// <summary>
        /// Starts the resize operation.
        /// </summary>
        /// <param name="alignment"></param>
        public void Start(PlacementAlignment alignment)
        {
            this._alignment = alignment;
            this._startBounds = LayoutExtensions.GetUnionBounds(this._selectedItems);
            // _newBounds starts equal to the start bounds, so a Commit with no Resize scales the
            // items to their current union.
            this._newBounds = this._startBounds;
            (_resizeManager as IRectangleGesture).Start(_startBounds);
        }

        /// <summary>
        /// Resizes all DesignItems.
        /// </summary>
        /// <param name="delta"></param>
        public void Resize(Vector delta)
        {
            this._newBounds = CalculateNewBounds(delta);
            (_resizeManager as IRectangleGesture).ResizeBounds(_newBounds);
        }

        /// <summary>
        /// Commits the resize operation.
        /// </summary>
        public void Commit()
        {
            (_resizeManager as IRectangleGesture).CommitChanges();

            // The scaling runs inside a change group that is opened for the selected items and
            // named from a resource string.
            using (ChangeGroup changeGroup = (_context as DesignContext).OpenGroup(StringParser.Parse("${res:ResizeOperation}"), this._selectedItems))
            {
                // Each item is scaled from the old union into _newBounds.
                LayoutExtensions.ScaleItemsToRect(this._selectedItems, this._newBounds, false);
                changeGroup.Commit();
            }
        }

        /// <summary>
        /// Aborts the resize operation.
        /// </summary>
        public void Abort()
        {
            (_resizeManager as IRectangleGesture).CommitChanges();
        }

        /// <summary>
        /// 计算新边界.
        /// </summary>
        /// <param name="deltaVector"></param>
        private Rect CalculateNewBounds(Vector deltaVector)
        {
            // Dividing the delta by the zoom turns screen movement into design units: at zoom 2, a
            // 10-pixel drag becomes 5 units.
            double zoomX = ZoomSettingInfo.Instance.CurrentZoom;
            double zoomY = ZoomSettingInfo.Instance.CurrentZoom;
            Vector delta = deltaVector;
            Vector variableDelta = GetDirectionalDelta(delta.X / zoomX, delta.Y / zoomY);
            // The size never drops below 2 units: with width 50 and a delta of -60, the delta is
            // clamped to -48, giving width 2.
            if (this._startBounds.Width + variableDelta.X < 2d)
            {
                variableDelta.X = 2d - this._startBounds.Width;
            }
            if (this._startBounds.Height + variableDelta.Y < 2d)
            {
                variableDelta.Y = 2d - this._startBounds.Height;
            }
            Point topLeft = this._startBounds.TopLeft;
            // When the left edge is dragged, the right edge stays fixed, so the left side moves by
            // the negated delta. For example, with X=100, width 50, and a drag right by 10, the
            // delta becomes -10, the left side moves to 110, and the width becomes 40.
            if (_alignment.Horizontal == System.Windows.HorizontalAlignment.Left)
            {
                topLeft.X -= variableDelta.X;
            }
            if (_alignment.Vertical == System.Windows.VerticalAlignment.Top)
            {
                topLeft.Y -= variableDelta.Y;
            }
            double width = _startBounds.Width + variableDelta.X;
            double height = _startBounds.Height + variableDelta.Y;
            return new Rect(topLeft, new System.Windows.Size(width, height));
        }

        /// <summary>
        /// 获取按拖动方向修正后的偏移量.
        /// </summary>
        /// <param name="horizontalDelta"></param>
        /// <param name="verticalDelta"></param>
        /// <returns></returns>
        private Vector GetDirectionalDelta(double horizontalDelta, double verticalDelta)
        {
            Vector vector = new Vector(0, 0);
            // Any other horizontal or vertical alignment leaves that component at zero, so the
            // axis keeps its size. Left and Top negate the delta so that dragging outward grows
            // the rectangle.
            switch (_alignment.Horizontal)
            {
                case System.Windows.HorizontalAlignment.Left:
                    vector.X = -horizontalDelta;
                    break;
                case System.Windows.HorizontalAlignment.Right:
                    vector.X = horizontalDelta;
                    break;
            }
            switch (_alignment.Vertical)
            {
                case System.Windows.VerticalAlignment.Top:
                    vector.Y = -verticalDelta;
                    break;
                case System.Windows.VerticalAlignment.Bottom:
                    vector.Y = verticalDelta;
                    break;
            }
            return vector;
        }
    }
}
