/*
 * Resizes a design item whose view is a GroupCanvas by dragging one side or corner. Start stores
 * the resize side and the item's canvas bounds, then starts the rectangle gesture. Each Resize
 * call turns the mouse delta into new bounds and hands them to the gesture as a preview. Commit
 * ends the gesture, adjusts the last bounds for the item, shifts them so the undragged side keeps
 * its place, and moves the item. Start must run before Resize and Commit, because both read the
 * side and bounds it stores.
 */
using System;
using System.Windows;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;
using RectangleGestures;

namespace ResizeOperations
{
    internal class CanvasResizeOperation: IResizeOperation, IDisposable
    {
        private readonly DesignItem _designItemToResize;
        private PlacementAlignment _resizeSide;
        private Rect _elementBounds;
        private readonly IRectangleGesture _designerResizeHelper;
        /// <summary>
        /// Holds the bounds from the most recent Resize call; Commit applies this value.
        /// </summary>
        private Rect _desiredBounds;

        public CanvasResizeOperation(DesignItem designItemToResize)
        {
            if (designItemToResize == null)
                throw new ArgumentNullException("itemToResize");
            // Any view other than a GroupCanvas is rejected here, so every later step can assume
            // canvas placement.
            if (designItemToResize.View is GroupCanvas == false)
                throw new ArgumentException("itemToResize");

            _designItemToResize = designItemToResize;
            _designerResizeHelper = _designItemToResize.Services.GetPropertyService();
        }

        public void Start(PlacementAlignment resizingSide)
        {
            _resizeSide = resizingSide;
            _elementBounds = DesignBounds.PlacementBounds.GetCanvasItemBounds(_designItemToResize);
            _designerResizeHelper.Start(_elementBounds);
        }

        public void Resize(Vector mouseResizeDelta)
        {
            _desiredBounds = GetElementsDesiredBoundsRegardingResizableSide(mouseResizeDelta);
            _designerResizeHelper.ResizeBounds(_desiredBounds);
        }

        public void Commit()
        {
            _designerResizeHelper.CommitChanges();
            var beforeBounds = DesignBounds.PlacementBounds.AdjustBoundsForItem(_designItemToResize, _desiredBounds);
            // Adjustment can change the position or size, so the bounds are shifted to put their
            // stable point back where the original one was. For example, dragging the left side
            // with an original right edge of 100 and an adjusted right edge of 98 gives an offset
            // of +2.
            beforeBounds.Offset(GetStableOrigin(_elementBounds) - GetStableOrigin(beforeBounds));
            DesignBounds.PlacementBounds.MoveItems(new[] { _designItemToResize }, new[] { beforeBounds });
        }

        public void Abort()
        {
            // Ends the gesture without moving the item.
            _designerResizeHelper.CommitChanges();
        }

        private Rect GetElementsDesiredBoundsRegardingResizableSide(Vector mouseResizeDelta)
        {
            var zoomX = ZoomSettingInfo.Instance.CurrentZoom;
            var zoomY = ZoomSettingInfo.Instance.CurrentZoom;
            var mouseDelta = mouseResizeDelta;
            // The mouse delta is divided by the zoom to get design units. With zoom 2, a delta of
            // (10, -6) and the top-left corner dragged, this gives (-5, 3): the width shrinks by 5
            // and the height grows by 3.
            var mouseResizeRequiredSize = GetSizingFactor(mouseDelta.X / zoomX, mouseDelta.Y / zoomY);

            // With a width of 10 and a change of -12, the change becomes -8, so the width ends at
            // 2.
            if (_elementBounds.Width + mouseResizeRequiredSize.X < 2.0) // Can not resize below 2.0 pixel
                mouseResizeRequiredSize.X = 2.0 - _elementBounds.Width;
            if (_elementBounds.Height + mouseResizeRequiredSize.Y < 2.0)
                mouseResizeRequiredSize.Y = 2.0 - _elementBounds.Height;

            // For a left or top drag, the position moves by the size change, which keeps the right
            // or bottom edge fixed.
            var newPosition = _elementBounds.TopLeft;
            if (_resizeSide.Horizontal == HorizontalAlignment.Left)
                newPosition.X -= mouseResizeRequiredSize.X;
            if (_resizeSide.Vertical == VerticalAlignment.Top)
                newPosition.Y -= mouseResizeRequiredSize.Y;
            var newWidth = _elementBounds.Width + mouseResizeRequiredSize.X;
            var newHeight = _elementBounds.Height + mouseResizeRequiredSize.Y;

            return new Rect(newPosition, new Size(newWidth, newHeight));
        }

        /// <summary>
        /// Dragging left or up enlarges the item, so those deltas are negated. A Center or Stretch
        /// side leaves its axis unchanged.
        /// </summary>
        private Vector GetSizingFactor(double deltaX, double deltaY)
        {
            double factorX = 0.0;
            double factorY = 0.0;
            switch (_resizeSide.Horizontal)
            {
                case HorizontalAlignment.Left:
                    factorX = -deltaX;
                    break;
                case HorizontalAlignment.Right:
                    factorX = deltaX;
                    break;
                default:
                    break;
            }
            switch (_resizeSide.Vertical)
            {
                case VerticalAlignment.Top:
                    factorY = -deltaY;
                    break;
                case VerticalAlignment.Bottom:
                    factorY = deltaY;
                    break;
                default:
                    break;
            }
            return new Vector(factorX, factorY);
        }

        /// <summary>
        /// Gets the stable origin of the given bounds.
        /// The stable origin is the location that is exactly at the center of the stable side of the element.
        /// </summary>
        private Point GetStableOrigin(Rect bounds)
        {
            // Dragging Right or Stretch keeps the left edge, dragging Left keeps the right edge,
            // and dragging Center uses the midpoint. The vertical axis follows the same rule.
            var result = bounds.TopLeft;
            if (_resizeSide.Horizontal == HorizontalAlignment.Left)
                result.X = bounds.Right;
            else if (_resizeSide.Horizontal == HorizontalAlignment.Center)
                result.X = (bounds.Right + bounds.Left)/2.0;

            if (_resizeSide.Vertical == VerticalAlignment.Top)
                result.Y = bounds.Bottom;
            else if (_resizeSide.Vertical == VerticalAlignment.Center)
                result.Y = (bounds.Bottom + bounds.Top)/2.0;

            return result;
        }

        public void Dispose()
        {
            // Disposing without Commit still ends the gesture, through Abort.
            Abort();
        }
    }
}
