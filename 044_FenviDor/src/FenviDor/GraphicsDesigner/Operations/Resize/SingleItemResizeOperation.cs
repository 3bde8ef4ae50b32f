/*
 * Resizes a single group item while taking the group's rotation into account. Start records the
 * dragged handle and the group's bounds. Each Resize call scales the zoomed drag, projects it onto
 * the item's rotated axes, keeps the size at a minimum of 2, anchors the opposite edge, and
 * arranges the item in the resulting rectangle. Commit keeps that result, while Abort, or
 * disposing without a commit, arranges the item back into the recorded bounds.
 */
using FenviDor.GraphicsDesigner.Presentation;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using FenviDor.GraphicsDesigner.Presentation.Media;
using DesignLayout;
using ICSharpCode.WpfDesign;
using System;
using System.Windows;

namespace FenviDor.GraphicsDesigner.Operations.Resize
{
    internal class SingleItemResizeOperation : IResizeOperation, IDisposable
    {     
        /// <summary>
        /// Stored as object and cast back to DesignItem at each use; the constructor only stores a
        /// DesignItem whose view is a GroupCanvas.
        /// </summary>
        private readonly object originalSubject;
        private PlacementAlignment dragAlignment;
        private Rect originalBounds;
        private Rect newBounds;
        private bool committed;

        public SingleItemResizeOperation(DesignItem itemToResize)
        {
            if (itemToResize == null)
                throw new ArgumentNullException("itemToResize");

            // Only group canvases can be resized here, so any other view throws ArgumentException.
            if (itemToResize.View is GroupCanvas)
            {
                originalSubject = itemToResize;
                return;
            }
                

            throw new ArgumentException("itemToResize");
        }

        /// <summary>
        /// 初始化缩放状态
        /// </summary>
        /// <param name="dragAlignment"></param>
        public void Start(PlacementAlignment dragAlignment) { 
            this.dragAlignment = dragAlignment;
            // Captured once, because Resize treats change as the total drag since Start and
            // measures it against these bounds.
            originalBounds = LayoutExtensions.GetGroupItemBounds((DesignItem)originalSubject);
        }

        public void Resize(Vector change)
        {
            Rect newBounds = ProcessPosition(change);
            // The local newBounds hides the field, so this. is needed to store the rectangle that
            // ArrangeItemInRect returns.
            this.newBounds = LayoutExtensions.ArrangeItemInRect((DesignItem)originalSubject, newBounds);
        }

        private Rect ProcessPosition(Vector change)
        {
            Vector changeInWorldCoordinates;

            //缩放比
            var zoomX = ZoomSettingInfo.Instance.CurrentZoom;
            var zoomY = ZoomSettingInfo.Instance.CurrentZoom;
            var dragChange = change;
            var changeX = dragChange.X;
            var changeY = dragChange.Y;

            //计算出要缩放的方向和距离
            changeInWorldCoordinates = ProcessChange(changeX / zoomX, changeY / zoomY);

            // Keeps the item at least 2 units wide, so a width of 10 with a change of -15 ends up
            // at width 2.
            if (originalBounds.Width + changeInWorldCoordinates.X < 2.0)
            {
                changeInWorldCoordinates.X = 2.0 - originalBounds.Width;
            }

            if (originalBounds.Height + changeInWorldCoordinates.Y < 2.0)
            {
                changeInWorldCoordinates.Y = 2.0 - originalBounds.Height;
            }

            var point = originalBounds.TopLeft;
            // For left or top handles, the top-left corner shifts by the growth on that axis so
            // that the opposite edge stays fixed.
            if (dragAlignment.Horizontal == HorizontalAlignment.Left)
                point.X -= changeInWorldCoordinates.X;

            if (dragAlignment.Vertical == VerticalAlignment.Top)
                point.Y -= changeInWorldCoordinates.Y;

            var newWidth = originalBounds.Width + changeInWorldCoordinates.X;
            var newHeight = originalBounds.Height + changeInWorldCoordinates.Y;
         
            return new Rect(point, new Size(newWidth, newHeight));
        }

        private Vector ProcessChange(double deltaWidth, double deltaHeight)
        {
            // The rotation angle is read in degrees and converted to radians for Math.Cos and
            // Math.Sin.
            var rotateAngle = ShapeRotate.GetAngle(((DesignItem)originalSubject).View) * Math.PI / 180.0;
            var cos = Math.Cos(rotateAngle);
            var sin = Math.Sin(rotateAngle);
            var dx = 0.0;
            var dy = 0.0;

            if (dragAlignment.Horizontal == HorizontalAlignment.Left)
            {
                // Projects the screen drag onto the item's local axes. At 0° this reduces to
                // ±deltaWidth; at 90°, cos is 0 and sin is 1, so a right handle dragged 10 down
                // grows the width by 10.
                dx = -deltaWidth * cos - deltaHeight * sin;
            }
            else if (dragAlignment.Horizontal == HorizontalAlignment.Right)
            {
                dx = deltaWidth * cos + deltaHeight * sin;
            }

            if (dragAlignment.Vertical == VerticalAlignment.Top)
            {
                // On the top side the local vertical component is negated, so dragging outward
                // grows the height.
                dy = -deltaHeight * cos + deltaWidth * sin;
            }
            else if (dragAlignment.Vertical == VerticalAlignment.Bottom)
            {
                dy = deltaHeight * cos - deltaWidth * sin;
            }

            return new Vector(dx, dy);
        }

        /// <summary>
        /// 计算缩放后的参照点
        /// </summary>
        private Point GetReferencePoint()
        {
            // Gives the corner opposite the dragged handle, relative to the item's top-left. For a
            // 100×50 item dragged by its top-left handle this is (100, 50), and by its
            // bottom-right handle it is (0, 0).
            var point = new Point(0.0, 0.0);
            if (dragAlignment.Horizontal == HorizontalAlignment.Left)
                point.X = originalBounds.Width;

            if (dragAlignment.Vertical == VerticalAlignment.Top)
                point.Y = originalBounds.Height;

            return point;
        }

        public void Commit()
        {
            // The item already sits in the last arranged rectangle, so setting the flag is enough
            // to keep it.
            committed = true;
            
        }

        /// <summary>
        /// 放弃
        /// </summary>
        public void Abort()
        {
            // Rearranges the group into the bounds recorded by Start.
            LayoutExtensions.ArrangeItemInRect((DesignItem)originalSubject, originalBounds);
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Dispose aborts only an uncommitted resize, putting the item back at its original
            // bounds.
            if (!committed)
                this.Abort();
        }
    }
}
