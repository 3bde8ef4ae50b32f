/*
 * Resizes a selection of two or more design items as one block. Start records which handle is
 * being dragged and the union bounds of all the items. Each Resize call turns the on-screen drag
 * into a new bounding rectangle, measured from those starting bounds, and scales every item into
 * it. Commit only marks the result as kept, while Abort, or disposing without a commit, scales the
 * items back into the starting union.
 */
using System;
using System.Windows;
using System.Collections.Generic;
using DesignLayout;
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using ICSharpCode.WpfDesign;

namespace FenviDor.GraphicsDesigner.Operations.Resize
{
    internal class MultiItemResizeOperation : IResizeOperation, IDisposable
    {
        /// <summary>
        /// The caller's collection is held by reference, so items added to it or removed from it
        /// later take part in the scaling.
        /// </summary>
        private readonly ICollection<DesignItem> _selectedItems;
        private PlacementAlignment dragAlignment;
        private Rect originalBounds;
        private bool committed;

        public MultiItemResizeOperation(ICollection<DesignItem> selectedItems)
        {
            // A null selection or one with fewer than two items is rejected.
            if (selectedItems == null || selectedItems.Count < 2)
                throw new ArgumentException("selectedItems");

            this._selectedItems = selectedItems;
        }

        public void Start(PlacementAlignment dragAlignment)
        {
            this.dragAlignment = dragAlignment;
            // Captured once per drag, because every Resize measures the drag against these bounds,
            // so change is the total offset since Start rather than a step.
            originalBounds = LayoutExtensions.GetUnionBounds(_selectedItems);
        }

        public void Resize(Vector change)
        {
            Rect newBounds = ProcessPosition(change);
            LayoutExtensions.ScaleItemsToRect(_selectedItems, newBounds, false);
        }

        private Rect ProcessPosition(Vector change)
        {
            Vector changeInWorldCoordinates;

            // Dividing by the zoom turns screen pixels into world units, so a 40 px drag at zoom 2
            // moves the edge by 20.
            var zoomX = ZoomSettingInfo.Instance.CurrentZoom;
            var zoomY = ZoomSettingInfo.Instance.CurrentZoom;
            var changeX = change.X;
            var changeY = change.Y;
            changeInWorldCoordinates = ProcessChange(changeX / zoomX, changeY / zoomY);

            // Keeps the block at least 2 units wide; for a width of 10 and a change of -15, the
            // change becomes -8 and the width 2.
            if (originalBounds.Width + changeInWorldCoordinates.X < 2)
            {
                changeInWorldCoordinates.X = 2 - originalBounds.Width;
            }

            if (originalBounds.Height + changeInWorldCoordinates.Y < 2)
            {
                changeInWorldCoordinates.Y = 2 - originalBounds.Height;
            }

            var point = originalBounds.TopLeft;

            // A left handle moves the left edge by the growth so the right edge stays put: X 50
            // and width 100 grown by 20 gives X 30 and width 120, with the right edge still at
            // 150.
            if (dragAlignment.Horizontal == HorizontalAlignment.Left)
                point.X -= changeInWorldCoordinates.X;

            if (dragAlignment.Vertical == VerticalAlignment.Top)
                point.Y -= changeInWorldCoordinates.Y;

            var newWidth = originalBounds.Width + changeInWorldCoordinates.X;
            var newHeight = originalBounds.Height + changeInWorldCoordinates.Y;

            return new Rect(point, new Size(newWidth, newHeight));
        }

        /// <summary>
        /// Turns the drag into width and height growth; on the left or top side, dragging outward
        /// is negative, so the sign is flipped. A handle aligned Center or Stretch on an axis
        /// leaves that axis at 0.
        /// </summary>
        private Vector ProcessChange(double deltaWidth, double deltaHeight)
        {
            var dx = 0.0;
            var dy = 0.0;
         
            if (dragAlignment.Horizontal == HorizontalAlignment.Left)
            {
                dx = -deltaWidth;
            }
            else if (dragAlignment.Horizontal == HorizontalAlignment.Right)
            {
                dx = deltaWidth;
            }

            if (dragAlignment.Vertical == VerticalAlignment.Top)
            {
                dy = -deltaHeight;
            }
            else if (dragAlignment.Vertical == VerticalAlignment.Bottom)
            {
                dy = deltaHeight;
            }

            return new Vector(dx, dy);
        }

        /// <summary>
        /// The items already hold the last Resize result, so this only stops Dispose from undoing
        /// it.
        /// </summary>
        public void Commit()
        {
            committed = true;
        }

        /// <summary>
        /// 放弃
        /// </summary>
        public void Abort()
        {
            // Puts every item back by scaling the selection into the union bounds recorded by
            // Start.
            LayoutExtensions.ScaleItemsToRect(_selectedItems, originalBounds, false);
        }

        /// <summary>
        /// 释放
        /// </summary>
        public void Dispose()
        {
            // Dispose calls Abort only when no commit was made, so a committed resize stays.
            if (!committed)
                this.Abort();
        }
    }
}
