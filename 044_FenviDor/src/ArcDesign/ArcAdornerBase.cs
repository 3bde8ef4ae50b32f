/*
 * Handles dragging of the four handles of an elliptical arc: the start angle, the end angle, the
 * inner radius and the outer radius. GetPoint places each handle from the subclass's bounds,
 * angles and Scale. SetStartPoint snapshots the chosen handle, its point, the scale and the
 * bounds, and opens a resize PlacementOperation. ApplyMove then turns each drag delta into a point
 * relative to the ellipse centre and rewrites either an angle or Scale. OnCommit closes the
 * operation, and OnAbort aborts it and restores the snapshotted angle and scale.
 */
using System;
using System.Windows;
using ArcHandleCore;
using DragOperations;
using Torvoto.Presentation;
using FenviDor.GraphicsDesigner;
using ICSharpCode.WpfDesign;

namespace ArcDesign
{
    internal abstract partial class ArcAdornerBase : DragOperation
    {
        private readonly DesignItem designItem;
        /// <summary>
        /// Whether the active drag edits an angle or the radius Scale; SetStartPoint sets it from
        /// the handle index.
        /// </summary>
        private AdornerTarget target;
        /// <summary>
        /// Handle index of the active drag, 0 to 3, as mapped by ToHandle.
        /// </summary>
        private int index;
        /// <summary>
        /// Open resize operation between SetStartPoint and commit or abort; null otherwise, so a
        /// second commit or abort skips it.
        /// </summary>
        private PlacementOperation operation;
        private Point startPoint;
        /// <summary>
        /// Angle before the drag, which OnAbort puts back; it is set only for angle handles.
        /// </summary>
        private double originalAngle;
        private int startScale;
        /// <summary>
        /// Bounds at drag start; ApplyMove and ResizeRadius measure against these rather than the
        /// live bounds.
        /// </summary>
        private Rect startBounds;

        protected ArcAdornerBase(DesignItem designItem)
        {
            this.designItem = designItem;
        }

        protected abstract Rect ComputeBounds();

        protected abstract double StartAngle
        {
            get;
            set;
        }

        protected abstract double EndAngle
        {
            get;
            set;
        }

        /// <summary>
        /// Inner radius as a percentage of the outer radius; GetPoint multiplies the radii by Scale
        /// / 100 for the inner handle.
        /// </summary>
        protected abstract int Scale
        {
            get;
            set;
        }

        public override int GetIndex()
        {
            // 3 is the last index ToHandle accepts, the outer radius handle.
            return 3;
        }

        public override Point GetPoint(int index)
        {
            ResizeHandle handle = ToHandle(index);
            double scale = 0.01 * Scale;
            Rect bounds = ComputeBounds();
            double radiusX = bounds.Width / 2d;
            double radiusY = bounds.Height / 2d;
            double startAngle = StartAngle;
            double endAngle = EndAngle;
            double angle = 0d;

            switch (handle)
            {
                case ResizeHandle.StartAngle:
                    // Angle handles sit midway between the inner and outer edges; with Scale 40
                    // the factor is (0.4 + 1) / 2 = 0.7 of the outer radius.
                    radiusX = radiusX * (scale + 1d) / 2d;
                    radiusY = radiusY * (scale + 1d) / 2d;
                    angle = startAngle;
                    break;
                case ResizeHandle.EndAngle:
                    radiusX = radiusX * (scale + 1d) / 2d;
                    radiusY = radiusY * (scale + 1d) / 2d;
                    angle = endAngle;
                    break;
                case ResizeHandle.InnerRadius:
                    radiusX *= scale;
                    radiusY *= scale;
                    angle = (startAngle + endAngle) / 2d;
                    // A start above the end means the arc wraps through 0 degrees, so the plain
                    // mean falls outside it; for 300 and 60 the mean 180 becomes 0, which lies
                    // inside the arc.
                    if (startAngle > endAngle)
                    {
                        angle -= 180d;
                    }
                    break;
                case ResizeHandle.OuterRadius:
                    angle = (startAngle + endAngle) / 2d;
                    if (startAngle > endAngle)
                    {
                        angle -= 180d;
                    }
                    break;
            }

            // The point is computed about the origin and then moved to the centre of the bounds.
            Point point = ArcHandleBase.ComputeEllipsePoint(radiusX, radiusY, angle);
            point.Offset(bounds.Left + bounds.Width / 2d, bounds.Top + bounds.Height / 2d);
            return point;
        }

        protected override void SetStartPoint(int index)
        {
            this.index = index;
            ResizeHandle handle = ToHandle(index);
            if (handle == ResizeHandle.StartAngle || handle == ResizeHandle.EndAngle)
            {
                target = AdornerTarget.Angle;
                originalAngle = GetAngle(this.index);
            }
            else
            {
                target = AdornerTarget.Rect;
            }

            startPoint = GetPoint(this.index);
            startScale = Scale;
            startBounds = ComputeBounds();
            // Every ApplyMove until commit or abort runs inside this resize operation on the one
            // design item.
            operation = PlacementOperation.Start(new[] { designItem }, PlacementType.Resize);
        }

        protected override void ApplyMove(Vector delta)
        {
            // The delta passes through RotateVector for the design item, is added to the handle's
            // start point, and the result is then shifted so the centre of startBounds is the
            // origin.
            Vector offset = DesignItemExtension.RotateVector(designItem, delta);
            Point point = startPoint + offset;
            point.Offset(-startBounds.Left - startBounds.Width / 2d, -startBounds.Top - startBounds.Height / 2d);
            if (target == AdornerTarget.Angle)
            {
                UpdateAngle(point);
            }
            else
            {
                ResizeRadius(point);
            }
        }

        protected override void OnCommit()
        {
            if (operation != null)
            {
                operation.Commit();
                operation = null;
            }
        }

        protected override void OnAbort()
        {
            if (operation != null)
            {
                operation.Abort();
                operation = null;
            }

            if (target == AdornerTarget.Angle)
            {
                SetAngle(index, originalAngle);
            }

            // Scale is restored for either target, because radius drags change only Scale here.
            Scale = startScale;
        }

        private void UpdateAngle(Point point)
        {
            // Atan gives -90 to 90 degrees. X below zero adds 180, and remaining negatives add
            // 360, so (-1, -1) gives 225 and (1, -1) gives 315. X of zero yields an infinite ratio
            // and so 90 or 270.
            double angle = Math.Atan(point.Y / point.X);
            angle = angle * 180d / Math.PI;
            if (point.X < 0d)
            {
                angle += 180d;
            }
            else if (angle < 0d)
            {
                angle += 360d;
            }

            SetAngle(index, NumberConvertExtensions.Round(angle));
        }

        private void ResizeRadius(Point point)
        {
            double radiusX = startBounds.Width / 2d;
            radiusX *= radiusX;
            double radiusY = startBounds.Height / 2d;
            radiusY *= radiusY;
            // Normalized elliptic distance from the centre times 100, truncated; a point on the
            // start ellipse gives 100, and one halfway out along an axis gives 50.
            int ratio = (int)(Math.Sqrt(point.X * point.X / radiusX + point.Y * point.Y / radiusY) * 100d);

            ResizeHandle handle = ToHandle(index);
            if (handle == ResizeHandle.InnerRadius)
            {
                // Ratios of 100 and above are ignored, so the inner radius stays inside the outer
                // one.
                if (ratio <= 99)
                {
                    Scale = ratio;
                }
            }
            else if (handle == ResizeHandle.OuterRadius)
            {
                // Scale becomes startScale * 100 / ratio; startScale 50 and ratio 125 give 5000 /
                // 125 = 40 by integer division. The guard keeps the result below startScale and
                // excludes a zero ratio.
                if (ratio > startScale + 1)
                {
                    Scale = startScale * 100 / ratio;
                }
            }
        }

        private double GetAngle(int index)
        {
            ResizeHandle handle = ToHandle(index);
            if (handle == ResizeHandle.StartAngle)
            {
                return StartAngle;
            }

            if (handle == ResizeHandle.EndAngle)
            {
                return EndAngle;
            }

            // Only angle handles have an angle; the radius indices throw.
            throw new IndexOutOfRangeException("index");
        }

        private void SetAngle(int index, double value)
        {
            ResizeHandle handle = ToHandle(index);
            if (handle == ResizeHandle.StartAngle)
            {
                StartAngle = value;
            }
            else if (handle == ResizeHandle.EndAngle)
            {
                EndAngle = value;
            }
            else
            {
                throw new IndexOutOfRangeException("index");
            }
        }

        private static ResizeHandle ToHandle(int index)
        {
            // Indices 0 to 3 map in enum order, and any other index throws.
            switch (index)
            {
                case 0:
                    return ResizeHandle.StartAngle;
                case 1:
                    return ResizeHandle.EndAngle;
                case 2:
                    return ResizeHandle.InnerRadius;
                case 3:
                    return ResizeHandle.OuterRadius;
                default:
                    throw new IndexOutOfRangeException("index");
            }
        }

        private enum ResizeHandle
        {
            StartAngle,
            EndAngle,
            InnerRadius,
            OuterRadius
        }

        private enum AdornerTarget
        {
            Angle = 0,
            Rect = 1
        }
    }
}
