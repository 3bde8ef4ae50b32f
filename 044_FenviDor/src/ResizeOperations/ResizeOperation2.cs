/*
 * Resizes a design item whose view is a GroupCanvas by dragging a handle. Start records the item's
 * group bounds and the handle alignment. Each Resize scales the drag by the current zoom, turns it
 * into new bounds and hands them to the gesture. Commit finishes the gesture, arranges the item
 * into those bounds, then shifts the result so the point opposite the handle stays fixed. Start
 * must run before Resize or Commit, since both read the state it sets.
 */
using ICSharpCode.WpfDesign;
using DesignLayout;
using RectangleGestures;
using FenviDor.GraphicsDesigner;
using System;
using System.Windows;
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using System.Windows.Controls;
using FenviDor.GraphicsDesigner.Operations.Resize;
using FenviDor.GraphicsDesigner.Presentation.Shapes;

namespace ResizeOperations
{
    class ResizeOperation2 : IResizeOperation, IDisposable
    {
        readonly DesignItem item;
        PlacementAlignment alignment;
        /// <summary>
        /// Bounds captured by Start; every Resize measures its change from these, not from the
        /// previous step.
        /// </summary>
        Rect originalBounds;
        readonly IRectangleGesture gesture;
        /// <summary>
        /// Bounds from the latest Resize, equal to originalBounds until the first drag.
        /// </summary>
        Rect newBounds;

        public ResizeOperation2(DesignItem itemToResize)
        {
            if (itemToResize == null)
                throw new ArgumentNullException("itemToResize");

            if (!(itemToResize.View is GroupCanvas))
                throw new ArgumentException("itemToResize");

            item = itemToResize;

            gesture = item.Services.GetPropertyService();
        }

        public void Start(PlacementAlignment alignment)
        {
            this.alignment = alignment;
            originalBounds = LayoutExtensions.GetGroupItemBounds(item);
            newBounds = originalBounds;
            gesture.Start(originalBounds);
        }

        public void Resize(Vector delta)
        {
            newBounds = CalculateNewBounds(delta);
            gesture.ResizeBounds(newBounds);
        }

        public void Commit()
        {
            System.Windows.Rect a;
            Point b;
            Point c;
            gesture.CommitChanges();
            // Arranging may yield a rect different from newBounds, so the anchor is measured on
            // the arranged rect rather than on newBounds.
            a = LayoutExtensions.ArrangeItemInRect(item, newBounds);
            b = GetAnchorPoint(originalBounds);
            c = GetAnchorPoint(a);
            // Moves the arranged rect so its anchor matches the original one; with a Left handle,
            // an original right edge of 100 and an arranged right edge of 90, the offset is +10.
            a.Offset(b - c);
            LayoutExtensions.MoveItems(new DesignItem[] { item }, new Rect[] { a });
        }

        public void Abort()
        {
            gesture.CommitChanges();
        }

        private Rect CalculateNewBounds(Vector delta)
        {
            const double MinimumSize = 2d;

            // Divides the screen delta by the zoom; at zoom 2 a 10 pixel drag becomes 5 units.
            Vector i = GetSizeChange(delta.X / ZoomSettingInfo.Instance.CurrentZoom, delta.Y / ZoomSettingInfo.Instance.CurrentZoom);

            // Clamps the size at 2; a width of 10 with a change of -15 becomes a change of -8.
            if (originalBounds.Width + i.X < MinimumSize)
            {
                i.X = MinimumSize - originalBounds.Width;
            }

            if (originalBounds.Height + i.Y < MinimumSize)
            {
                i.Y = MinimumSize - originalBounds.Height;
            }

            Point k = originalBounds.TopLeft;
            // A Left handle grows leftward, so X drops by the width change; X 50 and +10 give X
            // 40, keeping the right edge fixed.
            if (alignment.Horizontal == System.Windows.HorizontalAlignment.Left)
            {
                k.X -= i.X;
            }

            if (alignment.Vertical == System.Windows.VerticalAlignment.Top)
            {
                k.Y -= i.Y;
            }
            double l = originalBounds.Width + i.X;
            double m = originalBounds.Height + i.Y;
            return new Rect(k, new Size(l, m));
        }

        /// <summary>
        /// Dragging left or up on a Left or Top handle grows the size, hence the sign flip; Center
        /// and other alignments give 0 on that axis.
        /// </summary>
        private Vector GetSizeChange(double dx, double dy)
        {
            double c = 0d;
            double d = 0d;
            if (alignment.Horizontal == System.Windows.HorizontalAlignment.Left)
            {
                c = -dx;
            }
            else if (alignment.Horizontal == System.Windows.HorizontalAlignment.Right)
            {
                c = dx;
            }

            if (alignment.Vertical == System.Windows.VerticalAlignment.Top)
            {
                d = -dy;
            }
            else if (alignment.Vertical == System.Windows.VerticalAlignment.Bottom)
            {
                d = dy;
            }
            return new Vector(c, d);
        }

        /// <summary>
        /// Returns the point that should not move: the right or bottom edge for Left or Top
        /// handles, the midpoint for Center, otherwise the top-left coordinate.
        /// </summary>
        private Point GetAnchorPoint(Rect a)
        {
            Point b = a.TopLeft;
            if (alignment.Horizontal == System.Windows.HorizontalAlignment.Left)
            {
                b.X = a.Right;
            }
            else if (alignment.Horizontal == System.Windows.HorizontalAlignment.Center)
            {
                b.X = (a.Right + a.Left) / 2d;
            }

            if (alignment.Vertical == System.Windows.VerticalAlignment.Top)
            {
                b.Y = a.Bottom;
            }
            else if (alignment.Vertical == System.Windows.VerticalAlignment.Center)
            {
                b.Y = (a.Bottom + a.Top) / 2d;
            }
            return b;
        }

        public void Dispose()
        {
            this.Abort();
        }
    }
}
