/*
 * Moves one control point of a points graphic during a drag and keeps the item's bounds and
 * placement in step. SetStartPoint must run first: it opens a resize placement operation and
 * snapshots the bounds, transform, dragged point, top-left corner and point list. Each ApplyMove
 * rebuilds from that snapshot, not from the previous move. It then writes the point string, shifts
 * the location by the rotated top-left change and pushes the new bounds to the view, the design
 * property and the placement. OnCommit or OnAbort ends the operation.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Media;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner.Presentation.Shapes;
using FenviDor.GraphicsDesigner.Presentation.Media;
using FenviDor.GraphicsDesigner;
using DesignLayout;
using DragOperations;

namespace PointsGraphicsDesign
{
    /// <summary>
    /// Drags a single control point of a points graphic.
    /// </summary>
    internal class PointsGraphicsPlacement : DragOperation
    {
        protected readonly DesignItem designItem;
        private Matrix moveMatrix;
        /// <summary>
        /// Latest total drag vector, kept so OnAbort can apply its negation and then cleared.
        /// </summary>
        private Vector moveOffset;
        private int pointIndex;
        private PlacementOperation placementOperation;
        private Point startPoint;
        private Point startTopLeft;
        /// <summary>
        /// Working copy of the points, edited in place on every move.
        /// </summary>
        private PointCollection points;
        protected Rect originalBounds;
        private readonly PointsGraphicsBase pointsGraphics;

        public PointsGraphicsPlacement(DesignItem designItem)
        {
            this.designItem = designItem;
            this.pointsGraphics = (PointsGraphicsBase)designItem.View;
        }

        public override int GetIndex()
        {
            return this.pointsGraphics.ControlPtCount;
        }

        public override Point GetPoint(int a)
        {
            return this.pointsGraphics.GetControlPtPostion(a);
        }

        protected override void SetStartPoint(int a)
        {
            this.pointIndex = a;
            PointsGraphicsBase lineBase = this.designItem.View as PointsGraphicsBase;
            // A single-item Resize operation, which stays open until OnCommit or OnAbort.
            this.placementOperation = PlacementOperation.Start(new DesignItem[]
            {
                this.designItem
            }, PlacementType.Resize);
            this.originalBounds = this.placementOperation.PlacedItems[0].OriginalBounds;
            this.moveMatrix = DesignItemExtension.GetTransformMatrix(this.designItem);
            this.startPoint = lineBase[this.pointIndex];
            this.startTopLeft = lineBase.TopLeft;
            // A new PointCollection copies the points, so edits stay off the graphic until written
            // back as a string.
            this.points = new PointCollection(lineBase.GetPoints(false));
        }

        protected override void ApplyMove(Vector e)
        {
            this.moveOffset = e;
            PointsGraphicsBase lineBase = this.designItem.View as PointsGraphicsBase;

            Point origin = default(Point);
            // Transforming the origin yields the matrix's translation, and the original bounds
            // position is added to it.
            Point location = this.moveMatrix.Transform(origin);
            location.Offset(this.originalBounds.X, this.originalBounds.Y);

            Vector offset = DesignItemExtension.RotateVector(this.designItem, e);
            // The offset is the total since drag start, so start (10,20) and rotated offset (5,-3)
            // give (15,17) however many moves came before.
            Point newPoint = new Point(this.startPoint.X + offset.X, this.startPoint.Y + offset.Y);
            this.points[this.pointIndex] = newPoint;
            // Invariant culture keeps "." as the decimal separator, so the string does not depend
            // on the user's locale.
            lineBase.PointCollectionString = this.points.ToString(CultureInfo.InvariantCulture);

            // A moved point can shift the top-left corner, so the location moves by that shift in
            // the shape's rotated frame. For example, (-5,0) at 90° becomes (0,-5).
            Vector topLeftOffset = lineBase.TopLeft - this.startTopLeft;
            Vector rotatedOffset = this.RotateByShapeAngle(new Vector(topLeftOffset.X, topLeftOffset.Y));
            location.Offset(rotatedOffset.X, rotatedOffset.Y);

            // Clamping to MinWidth and MinHeight keeps points that line up from giving a zero
            // extent.
            double width = Math.Max(lineBase.BottomRight.X - lineBase.TopLeft.X, lineBase.MinWidth);
            double height = Math.Max(lineBase.BottomRight.Y - lineBase.TopLeft.Y, lineBase.MinHeight);
            Size size = new Size(width, height);
            // By default the size is replaced by the graphic's suggested bound.
            this.ComputeSuggestedSize(ref size);

            Rect bounds = DesignItemExtension.GetRotatedRect(this.designItem, size, origin, location);
            lineBase.ChangeBounds(bounds);
            // The string is also set through the design item, so the designer model records the
            // new points and not just the view.
            this.designItem.Properties.GetProperty(PointsGraphicsBase.PointCollectionStringProperty).SetValue(lineBase.PointCollectionString);
            LayoutExtensions.SetPlacementPositions(this.placementOperation, new Rect[] { bounds }, false);
        }

        protected override void OnCommit()
        {
            // The null check makes a second commit, or a commit before SetStartPoint, do nothing.
            if (this.placementOperation != null)
            {
                this.placementOperation.Commit();
                this.placementOperation = null;
            }
        }

        protected override void OnAbort()
        {
            if (this.placementOperation != null)
            {
                this.placementOperation.Abort();
                this.placementOperation = null;
            }
            // Negates the last drag vector, maps it through the start transform and passes it to
            // SetPoint for the dragged index.
            Vector offset = this.moveMatrix.Transform(-this.moveOffset);
            PointsGraphicsBase lineBase = this.designItem.View as PointsGraphicsBase;
            if (lineBase != null)
            {
                lineBase.SetPoint(offset, this.pointIndex);
            }
            this.moveOffset = default(Vector);
        }

        private Vector RotateByShapeAngle(Vector vector)
        {
            // Degrees become radians for the standard 2D rotation formula below.
            double angle = ShapeRotate.GetAngle(this.designItem.View) * Math.PI / 180d;
            double cos = Math.Cos(angle);
            double sin = Math.Sin(angle);
            double x = vector.X * cos - vector.Y * sin;
            double y = vector.X * sin + vector.Y * cos;
            return new Vector(x, y);
        }

        protected virtual void ComputeSuggestedSize(ref Size size)
        {
            PointsGraphicsBase lineBase = this.designItem.View as PointsGraphicsBase;
            if (lineBase == null)
            {
                return;
            }
            // The suggestion is built at the current top-left, but only its width and height are
            // kept.
            Rect suggestBounds = lineBase.GetGraphicSuggestBound(new Rect(lineBase.TopLeft, size));
            size.Width = suggestBounds.Width;
            size.Height = suggestBounds.Height;
        }
    }
}
