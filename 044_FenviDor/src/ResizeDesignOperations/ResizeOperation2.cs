/*
 * Resizes a selection of two or more design items as one group, based on their common bounding
 * rectangle. Start records the dragged handle's alignment and the combined bounds, then starts a
 * placement preview. Each Resize call recomputes a rectangle from the original bounds and pushes
 * it to the preview. Commit ends the preview and writes the final rectangle to the items inside
 * one undoable change group, while Abort and Dispose only end the preview. Start must run before
 * Resize or Commit, because it sets the alignment and the rectangles.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Extensions.Zoom;
using FenviDor.GraphicsDesigner.Operations.Resize;
using ICSharpCode.Core;
using ICSharpCode.WpfDesign;
using RectangleOperations;

#endregion

namespace ResizeDesignOperations
{
    internal class ResizeOperation2 : IResizeOperation, IDisposable
    {
        public ResizeOperation2(ICollection<DesignItem> selectedItems, DesignContext context)
        {

            // A single item is rejected as well as null, so this operation only handles
            // multi-selections.
            if (selectedItems == null || selectedItems.Count < 2)
                throw new ArgumentException("selectedItems");

            if (context == null)
                throw new ArgumentException("context");

            _selectedItems = selectedItems;
            _context = context;
            _placementOperation = context.Services.ResizePlacementOperation();
        }

        public void Dispose()
        {
            // Disposing ends the preview the same way as Abort and writes no item changes.
            Abort();
        }

        #region Implementation of IResizeOperation

        public void Start(PlacementAlignment align)
        {
            _alignment = align;
            _originalRectangle = BoundsCalculator.GetCommonBounds(_selectedItems);
            _modifiedRectangle = _originalRectangle;

            _placementOperation.Start(_originalRectangle);
        }

        public void Resize(Vector delta)
        {

            // The new rectangle is always built from the original bounds, so each delta is treated
            // as the total offset since Start, not as a step from the last call.
            _modifiedRectangle = RectangleModification(delta);

            _placementOperation.Transform(_modifiedRectangle);
        }

        public void Commit()
        {
            _placementOperation.Finish();

            using (ChangeGroup changeGroup = _context.OpenGroup(StringParser.Parse("${res:ResizeOperation}"), _selectedItems))
            {
                // The final rectangle is written inside the group so one undo reverts the change
                // on every selected item.
                BoundsCalculator.SetLength(_selectedItems, _modifiedRectangle, false);

                changeGroup.Commit();
            }
        }

        public void Abort()
        {
            _placementOperation.Finish();
        }

        private Rect RectangleModification(Vector delta)
        {
            // Screen movement is converted to design units, for example a delta X of 20 at zoom 2
            // becomes 10.
            Vector shiftPoint = VectorByAlignment(delta.X / ZoomSettingInfo.Instance.CurrentZoom, delta.Y / ZoomSettingInfo.Instance.CurrentZoom);

            double newHeight;
            double newWidth;
            Point newPoint;

            // Width is clamped to at least 2: for an original width of 50 and a shift of -60, the
            // shift becomes -48 and the width becomes 2.
            if (_originalRectangle.Width + shiftPoint.X < MinimumWidthLimit)
                shiftPoint.X = MinimumWidthLimit - _originalRectangle.Width;

            if (_originalRectangle.Height + shiftPoint.Y < MinimumHeightLimit)
                shiftPoint.Y = MinimumHeightLimit - _originalRectangle.Height;

            newPoint = _originalRectangle.TopLeft;

            // For a left or top handle the size grows by the shift, so the corner moves back by
            // the same amount and the opposite edge stays put.
            if (_alignment.Horizontal == HorizontalAlignment.Left)
                newPoint.X -= shiftPoint.X;

            if (_alignment.Vertical == VerticalAlignment.Top)
                newPoint.Y -= shiftPoint.Y;

            newWidth = _originalRectangle.Width + shiftPoint.X;

            newHeight = _originalRectangle.Height + shiftPoint.Y;

            return new Rect(newPoint, new Size(newWidth, newHeight));

        }

        /// <summary>
        /// Converts the drag into growth per axis: moving a left or top handle in the negative
        /// direction grows the rectangle. Any other alignment on an axis yields 0, so that
        /// dimension stays unchanged.
        /// </summary>
        private Vector VectorByAlignment(double deltaX, double deltaY)
        {
            double x;
            double y;

            if (_alignment.Horizontal == HorizontalAlignment.Left)
                x = -deltaX;
            else if (_alignment.Horizontal == HorizontalAlignment.Right)
                x = deltaX;
            else
                x = 0;

            if (_alignment.Vertical == VerticalAlignment.Top)
                y = -deltaY;
            else if (_alignment.Vertical == VerticalAlignment.Bottom)
                y = deltaY;
            else
                y = 0;

            Vector vector = new Vector(x, y);

            return vector;
        }

        #endregion

        #region Fields and Properties

        /// <summary>
        /// These minimum sizes are in design units, the units that remain after dividing by zoom.
        /// </summary>
        private const double MinimumWidthLimit = 2d;
        private const double MinimumHeightLimit = 2d;

        private readonly ICollection<DesignItem> _selectedItems;
        private readonly DesignContext _context;
        private PlacementAlignment _alignment;
        private Rect _originalRectangle;
        private Rect _modifiedRectangle;
        private readonly IRectangleOperation _placementOperation;

        #endregion
    }
}
