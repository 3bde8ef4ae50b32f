/*
 * Lets the user drag one vertex of a points-based shape while keeping the design item's placement
 * and stored point list in step. BeginOperation starts a resize placement operation and takes
 * snapshots of the dragged point, the top-left corner, the point list and the transform. ApplyDrag
 * rebuilds the points from those snapshots on each move, so deltas count from the drag start.
 * FinishPlacement commits the operation and AbortPlacement aborts it; both then clear it, so a
 * repeat call skips that step.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using BoundsHelpers;
using DesignerContracts;
using FenviDor.GraphicsDesigner;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using ICSharpCode.WpfDesign;

namespace PointsEditing
{
    internal class PointsDragBehavior : ObraFenerOperation
    {
        protected readonly object designItem;
        private Matrix transform;
        /// <summary>
        /// Last delta given to ApplyDrag, kept for AbortPlacement and reset to zero after an abort.
        /// </summary>
        private Vector dragDelta;
        private int pointIndex;
        private PlacementOperation operation;
        private Point originalPoint;
        private Point originalTopLeft;
        /// <summary>
        /// Copy of the shape's points taken at drag start; during a drag only the entry at
        /// pointIndex is replaced.
        /// </summary>
        private PointCollection points;
        protected Rect placedBounds;
        private readonly object graphic;

        public override int ControlPointCount()
        {
            return ((PointsGraphicsBase)graphic).ControlPtCount;
        }

        public override Point GetControlPoint(int index)
        {
            return ((PointsGraphicsBase)graphic).GetControlPtPostion(index);
        }

        protected override void BeginOperation(int index)
        {
            pointIndex = index;
            PointsGraphicsBase shape = ((DesignItem)designItem).View as PointsGraphicsBase;
            operation = PlacementOperation.Start(new DesignItem[] { (DesignItem)designItem }, PlacementType.Resize);
            placedBounds = operation.PlacedItems[0].OriginalBounds;
            transform = DesignItemExtension.GetTransformMatrix(designItem);
            originalPoint = shape[pointIndex];
            originalTopLeft = shape.TopLeft;
            points = new PointCollection((IEnumerable<Point>)shape.GetPoints(false));
        }

        protected override void ApplyDrag(Vector delta)
        {
            dragDelta = delta;
            PointsGraphicsBase shape = ((DesignItem)designItem).View as PointsGraphicsBase;
            Point origin = default(Point);
            // Transforming the origin gives the transform's translation, and the offset adds the
            // original bounds' position: a translation of (5,0) with bounds at (10,20) gives
            // (15,20).
            Point location = transform.Transform(origin);
            location.Offset(placedBounds.X, placedBounds.Y);

            Vector designDelta = DesignItemExtension.RotateAndScaleVector(designItem, delta);
            // Each move offsets from the starting point, not the last position: an original point
            // of (10,10) and a converted delta of (3,-2) give (13,8).
            Point newPoint = new Point(originalPoint.X + designDelta.X, originalPoint.Y + designDelta.Y);
            points[pointIndex] = newPoint;
            // The invariant culture keeps the decimal separator fixed whatever the current culture
            // is.
            shape.PointCollectionString = points.ToString(CultureInfo.InvariantCulture);

            // Dragging a vertex past the others can shift the shape's top-left, so the location
            // follows that shift after it is rotated into the shape's angle.
            Vector topLeftShift = shape.TopLeft - originalTopLeft;
            Vector rotatedShift = RotateByShapeAngle(new Vector(topLeftShift.X, topLeftShift.Y));
            location.Offset(rotatedShift.X, rotatedShift.Y);

            // Width and height never drop below MinWidth and MinHeight; for example, points that
            // all lie on one horizontal line get a height of MinHeight.
            double width = Math.Max(shape.BottomRight.X - shape.TopLeft.X, shape.MinWidth);
            double height = Math.Max(shape.BottomRight.Y - shape.TopLeft.Y, shape.MinHeight);
            Size size = new Size(width, height);
            ComputeSize(ref size);

            Rect bounds = DesignItemExtension.CalculateBounds(designItem, size, origin, location);
            shape.ChangeBounds(bounds);
            ((DesignItem)designItem).Properties.GetProperty(PointsGraphicsBase.PointCollectionStringProperty).SetValue(shape.PointCollectionString);
            BoundsCalculator.toV3j9C1J4(operation, new Rect[] { bounds }, false);
        }

        protected override void FinishPlacement()
        {
            if (operation != null)
            {
                operation.Commit();
                operation = null;
            }
        }

        protected override void AbortPlacement()
        {
            if (operation != null)
            {
                operation.Abort();
                operation = null;
            }
            // Negates the last delta and maps it through the item's transform before passing it to
            // the shape.
            Vector reverse = transform.Transform(-dragDelta);
            PointsGraphicsBase shape = ((DesignItem)designItem).View as PointsGraphicsBase;
            if (shape != null)
            {
                shape.SetPoint(reverse, pointIndex);
            }
            dragDelta = default(Vector);
        }

        private Vector RotateByShapeAngle(Vector vector)
        {
            // The angle is converted from degrees to radians, so 90 degrees becomes pi/2.
            double radians = ShapeRotate.GetAngle((DependencyObject)((DesignItem)designItem).View) * Math.PI / 180.0;
            double cosine = Math.Cos(radians);
            double sine = Math.Sin(radians);
            // This is the standard 2D rotation: at 90 degrees, (1,0) becomes (0,1).
            double x = vector.X * cosine - vector.Y * sine;
            double y = vector.X * sine + vector.Y * cosine;
            return new Vector(x, y);
        }

        /// <summary>
        /// Replaces the size with the width and height of the shape's suggested bound at its
        /// current top-left; if the view is not a points shape, the size is left unchanged.
        /// </summary>
        protected virtual void ComputeSize(ref Size size)
        {
            PointsGraphicsBase shape = ((DesignItem)designItem).View as PointsGraphicsBase;
            if (shape == null)
            {
                return;
            }
            Rect suggested = shape.GetGraphicSuggestBound(new Rect(shape.TopLeft, size));
            size.Width = suggested.Width;
            size.Height = suggested.Height;
        }
    }
}
