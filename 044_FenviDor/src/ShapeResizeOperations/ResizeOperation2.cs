/*
 * Runs an interactive resize of one group canvas item. Start records the item's bounds and the
 * dragged handle. Each Resize turns a mouse delta into a preview rectangle and sends it to the
 * placement session. Commit ends the preview and writes the final bounds. Resize and Commit read
 * the handle and original bounds that Start sets, so Start must run first. On commit the rectangle
 * is shifted so the edge or centre opposite the dragged handle stays where it was, even if
 * adjusting changed the size.
 */
using System;
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Operations.Resize;

namespace ShapeResizeOperations
{
    internal partial class ResizeOperation2 : IResizeOperation, IDisposable
    {
        /// <summary>
        /// The DesignItem passed in, cast back to DesignItem when the final bounds are written.
        /// </summary>
        readonly object owner;
        PlacementAlignment resizeThumb;
        Rect originalBounds;
        /// <summary>
        /// Placement service for the item, used through IResizeSession for every preview call.
        /// </summary>
        readonly object transaction;
        /// <summary>
        /// Latest preview rectangle; it equals originalBounds until the first Resize, so a commit
        /// without any drag reapplies the original bounds.
        /// </summary>
        Rect newBounds;


        #region Constructor
        public ResizeOperation2(DesignItem itemToResize)
        {
            InitializeBase(this);

            if (itemToResize == null)
            {
                throw new ArgumentNullException("itemToResize");
            }

            // Only items whose view is a GroupCanvas are accepted; anything else throws
            // ArgumentException.
            if (!(itemToResize.View is GroupCanvas))
            {
                throw new ArgumentException("itemToResize");
            }

            owner = itemToResize;
            transaction = ServiceContainerExtension.GetPlacementService(itemToResize.Services);
        }
#endregion

        #region Implement Interface
        public void Start(PlacementAlignment direction)
        {
            resizeThumb = direction;
            //record old bounds
            originalBounds = BoundsAccessor.GetBounds(owner);
            newBounds = originalBounds;
            //  start visual positioning
            ((IResizeSession)transaction).Start(originalBounds);
        }

        public void Resize(Vector change)
        {
            newBounds = CorrectNegativeResult(change);
            ((IResizeSession)transaction).ChangeBounds(newBounds);
        }

        public void Commit()
        {
            ((IResizeSession)transaction).Abort();
            // The preview is ended before the real bounds are set, and AdjustBounds may change the
            // size, so the result is re-anchored below.
            var bounds = BoundsAccessor.AdjustBounds(owner, newBounds);

            var a = PutPointToLee(originalBounds);

            var b = PutPointToLee(bounds);

            // Moving by the difference of the anchors pins them together; with a Left handle, the
            // new right edge lands on the old right edge.
            bounds.Offset(a - b);
            BoundsAccessor.SetBounds(new DesignItem[] { (DesignItem) owner }, new Rect[] { bounds });
        }

        public void Abort()
        {
            ((IResizeSession)transaction).Abort();
        }

        #endregion
        #region Private method 修改大小的时候的最大化最小化
        /// <summary>
        /// 修正最小化和最大化的制品的增量
        /// </summary>
        /// <param name="change"></param>
        /// <returns></returns>
        private Rect CorrectNegativeResult(Vector change)
        {
            // The delta is divided by the zoom to get design units, so at zoom 2 a 40 pixel drag
            // becomes 20.
            var currentZoom = ZoomSettingInfo.Instance.CurrentZoom;
            var newChange = TestForResizeNorthWestOrWest(change.X / currentZoom, change.Y / currentZoom);
            // Keeps width and height at least 2: width 100 with newChange.X of -150 gives -50, so
            // newChange.X becomes -98 and width 2.
            if (originalBounds.Width + newChange.X < 2)
            {
                newChange.X = 2 - originalBounds.Width;
            }
            if (originalBounds.Height + newChange.Y < 2)
            {
                newChange.Y = 2 - originalBounds.Height;
            }
            var newPoint = originalBounds.TopLeft;
            // A Left or Top handle moves the origin by the growth; a Left drag of -20 on X 10,
            // width 100 gives X -10, width 120.
            if (resizeThumb.Horizontal == System.Windows.HorizontalAlignment.Left)
            {
                newPoint.X -= newChange.X;
            }
            if (resizeThumb.Vertical == System.Windows.VerticalAlignment.Top)
            {
                newPoint.Y -= newChange.Y;
            }
            var width = originalBounds.Width + newChange.X;
            var height = originalBounds.Height + newChange.Y;
            return new Rect(newPoint, new Size(width, height));
        }
        /// <summary>
        /// 获取新的增量
        /// </summary>
        /// <param name="vecX"></param>
        /// <param name="vecY"></param>
        /// <returns></returns>
        private Vector TestForResizeNorthWestOrWest(double vecX, double vecY)
        {
            // Center or Stretch leave a component at 0, so side handles change only one dimension.
            var newX = 0d;
            var newY = 0d;

            switch (resizeThumb.Horizontal)
            {
                case HorizontalAlignment.Left:
                    // Dragging a left handle leftward, a negative X, must grow the width, hence
                    // the sign flip; the same holds for Top.
                    newX = -vecX;
                    break;

                case HorizontalAlignment.Right:
                    newX = vecX;
                    break;

            }
            switch (resizeThumb.Vertical)
            {
                case VerticalAlignment.Top:
                    newY = -vecY;
                    break;

                case VerticalAlignment.Bottom:
                    newY = vecY;
                    break;
            }


            return new Vector(newX, newY);
        }
        /// <summary>
        /// Returns the point that must stay fixed for the current handle: the right edge for Left,
        /// the midpoint for Center, otherwise the left or top edge.
        /// </summary>
        private Point PutPointToLee(Rect resizeRect)
        {
            var newPoint = resizeRect.TopLeft;
            switch (resizeThumb.Horizontal)
            {
                case System.Windows.HorizontalAlignment.Left:
                    newPoint.X = resizeRect.Right;
                    break;
                case System.Windows.HorizontalAlignment.Center:
                    newPoint.X = (resizeRect.Right + resizeRect.Left) / 2;
                    break;
            }
            switch (resizeThumb.Vertical)
            {
                case System.Windows.VerticalAlignment.Top:
                    newPoint.Y = resizeRect.Bottom;
                    break;
                case System.Windows.VerticalAlignment.Center:
                    newPoint.Y = (resizeRect.Bottom + resizeRect.Top) / 2;
                    break;
            }

            return newPoint;
        }
        #endregion

        /// <summary>
        /// Disposing only cancels the preview session; it never commits.
        /// </summary>
        public void Dispose()
        {
            Abort();
        }
    }
}
