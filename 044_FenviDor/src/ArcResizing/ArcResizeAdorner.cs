/*
 * Drag handles for editing the start and end angles of an elliptical arc in a WPF designer. Each
 * handle sits on the ellipse inscribed in the bounds from ComputeBounds, at the angle a subclass
 * stores. A drag runs BeginResize, then ResizeBy calls, then CompleteResize or AbortResize.
 * BeginResize records the handle, its point, its angle and the bounds for the later calls to read,
 * and opens a placement operation that the closing call commits or aborts.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows;
using ICSharpCode.WpfDesign;
using FenviDor.GraphicsDesigner;
using Torvoto.Presentation;

namespace ArcResizing
{
    abstract internal class ArcResizeAdorner : AdornerBase
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override int HandleCount()
        {
            return 2;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public DesignItem GetDesignItem()
        {
            return designItem;
        }
        /// <summary>
        /// Drag state; it is valid only between BeginResize and the call that ends the drag.
        /// </summary>
        private int activeHandleIndex;
        private PlacementOperation placementOperation;
        private Point startPoint;
        private double originalAngle;
        private Rect originalBounds;
        private readonly DesignItem designItem;

        [MethodImpl(MethodImplOptions.NoInlining)]
        public sealed override Point GetHandlePoint(int index)
        {
            double angle = GetAngle(index);
            Rect bounds = ComputeBounds();
            double radiusX = bounds.Width / 2d;
            double radiusY = bounds.Height / 2d;
            // ComputeArcPoint works relative to the ellipse centre, so the radii are added to move
            // the point into bounds coordinates: for bounds 100x50 at angle 0 the point (50,0)
            // becomes (100,25).
            Point point = ComputeArcPoint(radiusX, radiusY, angle);
            point.Offset(radiusX, radiusY);
            return point;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected sealed override void BeginResize(int index)
        {
            activeHandleIndex = index;
            startPoint = GetHandlePoint(activeHandleIndex);
            originalAngle = GetAngle(activeHandleIndex);
            originalBounds = ComputeBounds();
            placementOperation = PlacementOperation.Start(new DesignItem[] { GetDesignItem() }, PlacementType.Resize);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected sealed override void ResizeBy(Vector delta)
        {
            Vector offset = DesignItemExtension.zkJZePReG(GetDesignItem(), delta);
            Point point = startPoint + offset;
            // The point is shifted back to centre-relative using the bounds captured at the start
            // of the drag.
            point.Offset(-originalBounds.Width / 2d, -originalBounds.Height / 2d);
            // Atan only covers -90 to 90 degrees, so the branches below bring the result into 0 to
            // 360. For (-1,-1), 45 becomes 225. For (1,-1), -45 becomes 315.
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

            SetAngle(activeHandleIndex, NumberConvertExtensions.Round(angle));
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected sealed override void CompleteResize()
        {
            // The null check makes a repeated call, or a call with no BeginResize first, do
            // nothing.
            if (placementOperation != null)
            {
                placementOperation.Commit();
                placementOperation = null;
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        protected sealed override void AbortResize()
        {
            if (placementOperation != null)
            {
                placementOperation.Abort();
                placementOperation = null;
            }

            // The angle is restored even when no placement operation was open.
            SetAngle(activeHandleIndex, originalAngle);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private void SetAngle(int index, double angle)
        {
            // Index 0 is the start angle and index 1 is the end angle, matching HandleCount; any
            // other index throws.
            switch (index)
            {
            case 0:
                StartAngle = angle;
                break;
            case 1:
                EndAngle = angle;
                break;
            default:
                throw new IndexOutOfRangeException("index");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        private double GetAngle(int index)
        {
            switch (index)
            {
            case 0:
                return StartAngle;
            case 1:
                return EndAngle;
            default:
                throw new IndexOutOfRangeException("index");
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        internal static Point ComputeArcPoint(double radiusX, double radiusY, double angle)
        {
            // Only angles of 360 or more are wrapped; negative angles pass through unchanged.
            if (angle >= 360d)
            {
                angle %= 360d;
            }

            Point point = default(Point);
            // The tangent is unbounded near 90 and 270, so those two angles are answered directly.
            // WPF's Y axis points down, so 90 lies below the centre.
            if (DoubleUtil.AreClose(angle, 90d))
            {
                point.Y = radiusY;
                return point;
            }

            if (DoubleUtil.AreClose(angle, 270d))
            {
                point.Y = -radiusY;
                return point;
            }

            double tangent = Math.Tan(angle * Math.PI / 180d);
            double radiusXSquared = radiusX * radiusX;
            double radiusYSquared = radiusY * radiusY;
            // This solves x²/a² + y²/b² = 1 with y = x·tan(angle) for a non-negative x.
            point.X = Math.Sqrt(radiusXSquared * radiusYSquared / (radiusYSquared + tangent * tangent * radiusXSquared));
            // In the left half the sign of x is flipped, and y = x·tan then gets its sign. With
            // radii 2 and 1 at 180 degrees, x = -2 and y = 0.
            if (angle > 90d && angle < 270d)
            {
                point.X = -point.X;
            }

            point.Y = point.X * tangent;
            return point;
        }

        abstract protected System.Windows.Rect ComputeBounds();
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
    }
}
