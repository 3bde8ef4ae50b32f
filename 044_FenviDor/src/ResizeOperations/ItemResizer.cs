/*
 * Resizes a design item whose view is a GroupCanvas by turning a drag vector into new bounds.
 * Start stores the alignment and the result of OxHWpfkvSo as the original bounds. Each Resize
 * recomputes from those original bounds, not from the previous step, and passes the result to
 * VtWW5p0xvb. Abort, or Dispose without Commit, passes the original bounds back.
 */
using System;
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using FenviDor.GraphicsDesigner.Presentation.Media;

namespace ResizeOperations
{
    internal class ItemResizer : IResizeOperation, IDisposable
    {
        readonly object item;
        PlacementAlignment alignment;
        Rect originalBounds;
        Rect newBounds;
        bool committed;
        public ItemResizer(DesignItem itemToResize)
        {
            if (itemToResize == null)
            {
                throw new ArgumentNullException("itemToResize");
            }

            // Only items whose View is a GroupCanvas are accepted; any other view throws
            // ArgumentException.
            if (!(itemToResize.View is GroupCanvas)) {
                throw new ArgumentException("itemToResize");
            }
            this.item = itemToResize;
        }

        public void Start(PlacementAlignment alignment)
        {
            this.alignment = alignment;
            // Start must run before Resize, because every delta is measured against these original
            // bounds.
            this.originalBounds = GeometryHelpers.BoundsAccessor.OxHWpfkvSo(item);
        }

        public void Resize(Vector delta)
        {
            Rect bounds = ComputeBounds(delta);
            this.newBounds = GeometryHelpers.BoundsAccessor.VtWW5p0xvb(item, bounds);
        }

        Rect ComputeBounds(Vector delta)
        {
            double zoomX = ZoomSettingInfo.Instance.CurrentZoom;
            double zoomY = ZoomSettingInfo.Instance.CurrentZoom;
            // The drag is divided by the zoom to get unzoomed units, so at zoom 2 a drag of 10
            // becomes 5.
            Vector offset = ProjectDelta(delta.X / zoomX, delta.Y / zoomY);
            // Width and height are clamped to at least 2: with width 10 and offset -20, the offset
            // becomes -8 and the width 2.
            if (originalBounds.Width + offset.X < 2)
            {
                offset.X = 2 - originalBounds.Width;
            }
            if (originalBounds.Height + offset.Y < 2)
            {
                offset.Y = 2 - originalBounds.Height;
            }
            var topLeft = originalBounds.TopLeft;
            // For a left handle the left edge moves by the offset and the right edge stays put: X
            // 0 with width 100 and offset 10 gives X -10 with width 110.
            if (this.alignment.Horizontal == HorizontalAlignment.Left)
            {
                topLeft.X -= offset.X;
            }
            if (this.alignment.Vertical == VerticalAlignment.Top)
            {
                topLeft.Y -= offset.Y;
            }
            double width = originalBounds.Width + offset.X;
            double height = originalBounds.Height + offset.Y;
            return new Rect(topLeft, new Size(width, height));
        }

        public void Commit(){ committed = true; }

        public void Abort()
        {
            GeometryHelpers.BoundsAccessor.VtWW5p0xvb(item, originalBounds);
        }

        Vector ProjectDelta(double dx, double dy)
        {
            // The angle is in degrees and is converted to radians. Left and top handles negate the
            // result, so dragging outward grows the item. With a center alignment that axis stays
            // 0.
            double angle = ShapeRotate.GetAngle(((DesignItem)item).View) * Math.PI / 180;
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            double x = 0, y = 0;
            if (this.alignment.Horizontal == HorizontalAlignment.Left)
            {
                x = -dx * cos - dy * sin;
            }
            else if (this.alignment.Horizontal == HorizontalAlignment.Right)
            {
                x = dx * cos + dy * sin;
            }
            if (this.alignment.Vertical == VerticalAlignment.Top)
            {
                y = -dy * cos + dx * sin;
            }
            else if (this.alignment.Vertical == VerticalAlignment.Bottom)
            {
                y = dy * cos - dx * sin;
            }
            
            return new Vector(x, y);
        }

        public void Dispose()
        {
            // Disposing writes the original bounds back unless the resize was committed.
            if (!committed)
            {
                Abort();
            }
        }
    }
}
